/*
 * Builds a popup page bound to a view model created for one work order, logging any failure during
 * construction instead of rethrowing it.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class WOPartsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        WOPartsPopupViewModel WoPartsPopupViewModel;
        public WOPartsPopup(string WorkOrder)
        {
            try
            {
                InitializeComponent();
                // The view model receives the work order string unchanged and becomes the page's
                // binding context.
                WoPartsPopupViewModel = new WOPartsPopupViewModel(WorkOrder);
                BindingContext = WoPartsPopupViewModel;
            }
            catch (Exception e)
            {
                // The constructor still completes after an error, so the popup can exist without
                // its view model or binding context.
                ExceptionHandling.writeExceptionData(e.ToString(),false);
            }
        }
    }
}
