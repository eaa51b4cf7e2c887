/*
 * Shows a Xamarin Community Toolkit popup whose bound views read from a view model filled with the
 * given DataTable, and closes with the result "close" when its close control is tapped.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MfgDetailsPopup : Popup
    {
        MfgDetailsPopupViewModel mfgDetailsVm;

        public MfgDetailsPopup(DataTable MfgTable)
        {
            try
            {
                InitializeComponent();
                mfgDetailsVm = new MfgDetailsPopupViewModel();
                BindingContext = mfgDetailsVm;
                // The table is passed in only after the view model becomes the BindingContext, so
                // the views and this call share one instance.
                mfgDetailsVm.BindData(MfgTable);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the popup is still created, possibly
                // without data.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        void CloseButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // "close" becomes the result returned to any code awaiting this popup.
                this.Dismiss("close");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
