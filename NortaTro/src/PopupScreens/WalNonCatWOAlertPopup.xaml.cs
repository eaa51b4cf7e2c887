/*
 * A Community Toolkit popup whose two tap handlers act on view models handed to it. Cancel clears
 * the WO_Popup_Shown application property, dismisses with the result "Close" and then may navigate
 * home, while Submit asks the shopping-cart view model to remove its non-catalog items. Both
 * handlers log any exception instead of letting it escape.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using NortaTro.ViewModels;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WalNonCatWOAlertPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        /// <summary>
        /// Nothing in this class assigns it, so Cancel navigates home only when a caller has set
        /// it.
        /// </summary>
        public NonCatReqViewModel noncatvm { get; set; }
        public ShoppingCartViewModel shpvm { get; set; }
        public WalNonCatWOAlertPopup ()
        {
            InitializeComponent ();
        }

        public WalNonCatWOAlertPopup(ShoppingCartViewModel shoppingCartViewModel)
        {
            InitializeComponent();
            shpvm = shoppingCartViewModel;
        }

        private async void Cancel_Tapped(object sender, EventArgs e)
        {
                try
                {
                    // The flag is stored as the string "false", not a bool, so readers of this
                    // property must compare strings.
                    Application.Current.Properties["WO_Popup_Shown"] = "false";
                    Dismiss("Close");

                    if (noncatvm != null)
                    {
                        await Shell.Current.GoToAsync("///HomePageScreen");
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
        }

        private void Submit_Tapped(object sender, EventArgs e)
        {
                try
                {
                    shpvm.RemoveNonCatalogItems();
                }
                catch(Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
        }

    }
}
