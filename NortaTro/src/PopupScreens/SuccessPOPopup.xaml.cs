/*
 * Shows a confirmation popup with a resource message and the view model's POID. On Done it closes
 * itself and passes the view model's VendorName to its DropDownListSelTapped. Errors in either
 * step are logged rather than thrown.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessPOPopup : PopupPage
    {
        /// <summary>
        /// Kept from the constructor so the Done handler calls back into the same view model.
        /// </summary>
        AdvancedSupplierOrderEntryViewModel advancedsupplierOrderEntryViewModel;

        public SuccessPOPopup(bool IsOrderLevelApproval, AdvancedSupplierOrderEntryViewModel vm)
        {
            try
            {
                InitializeComponent();

                AcceptContentLabel.Text = AppResources.RequestPOPopup + " ";
                POLabel.Text = vm.POID;

                advancedsupplierOrderEntryViewModel = vm;

                BindingContext = advancedsupplierOrderEntryViewModel;
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so construction still returns a page with whatever was set
                // before the error.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Not awaited, so the call below runs while the popup is still closing.
                PopupNavigation.Instance.PopAsync(true);

                advancedsupplierOrderEntryViewModel.DropDownListSelTapped(advancedsupplierOrderEntryViewModel.VendorName);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
