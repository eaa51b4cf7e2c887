/*
 * Lets the user choose between supplier pickup and ship-to, then writes that choice onto the
 * shared home page view model and into the stored preference IspickupSupplier before closing. The
 * constructor binds to the passed view model and resets it to ship-to, so Apply reads back the
 * PickupSupplier value edited through bindings. Cancel clears both flags and stores the close
 * state.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickupSupplierPopup : Popup
    {
        /// <summary>
        /// Both handlers read this field; if the constructor threw before assigning it, they throw
        /// on null and the exception is logged.
        /// </summary>
        NortaTro.ViewModels.HomePageViewModel homePageViewModel = null;
        public PickupSupplierPopup(NortaTro.ViewModels.HomePageViewModel obj)
        {
            try
            {
                InitializeComponent();
                homePageViewModel = obj;
                BindingContext = homePageViewModel;
                homePageViewModel.IsShipto = true;
                homePageViewModel.PickupSupplier = false;
            }
            catch (Exception ex)
            {
                NortaTro.Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void ApplyClicked(object sender, EventArgs e)
        {
            try
            {
                // In both branches the supplier section stays visible; only the pickup-only filter
                // and the stored state differ.
                if (homePageViewModel.PickupSupplier)
                {
                    homePageViewModel.PickupSupplierVisible = true;
                    homePageViewModel.PickupSuppliersOnly = true;
                    Preferences.Set("IspickupSupplier", NortaTro.BOs.PreferenceState.Pickup.ToString());
                    Preferences.Get("IspickupSupplier", NortaTro.BOs.PreferenceState.NotSelected.ToString());
                }
                else
                {
                    homePageViewModel.PickupSuppliersOnly = false;
                    homePageViewModel.PickupSupplierVisible = true;
                    Preferences.Set("IspickupSupplier", NortaTro.BOs.PreferenceState.ShipTo.ToString());
                }
                Dismiss("");
            }
            catch (Exception ex)
            {
                NortaTro.Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Unlike Apply, this hides the supplier section entirely.
        /// </summary>
        private void CancelClicked(object sender, EventArgs e)
        {
            try
            {
                homePageViewModel.PickupSuppliersOnly = false;
                homePageViewModel.PickupSupplierVisible = false;
                Preferences.Set("IspickupSupplier", NortaTro.BOs.PreferenceState.close.ToString());
                Dismiss("");
            }
            catch (Exception ex)
            {
                NortaTro.Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
