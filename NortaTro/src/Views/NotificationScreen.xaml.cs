/*
 * Displays a Xamarin.Forms page built from its XAML layout and bound to a new notification view
 * model; construction failures are logged instead of thrown.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationScreen : ContentPage
    {
        public NotificationScreen()
        {
            try
            {
                InitializeComponent();
                // Set after InitializeComponent so the XAML-declared bindings resolve against this
                // view model.
                BindingContext = new NotificationViewModel();
            }
            catch (Exception ex)
            {
                // The page is still created, possibly without its layout or binding context.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
