/*
 * A popup that asks for a work-order number and passes it to whichever view model opened it. Each
 * constructor stores one caller view model, clears the entry and sets an app-wide "WO_Popup_Shown"
 * flag. Submit rejects blank input, then dismisses the popup, writes the number into the first
 * non-null view model and calls that model's check method. Cancel dismisses the popup and, for
 * some callers, navigates back to the home page.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WO_Popup : Popup
    {
        /// <summary>
        /// Each constructor sets only one of these six properties and leaves the rest null.
        /// Submit_Tapped and Cancel_Tapped choose their action by which one is non-null.
        /// </summary>
        public SupplierOrderEntryViewModel supplierOrderEntryViewModel { get; set; }
        public NonCatReqViewModel noncatvm { get; set; }
        public InSourceNonCatVM newnoncatvm { get; set; }
        public SearchResultViewModel srvm { get; set; }
        public AdvancedSupplierOrderEntryViewModel adsoevm { get; set; }
        public HomePageViewModel HPvm { get; set; }

        public WO_Popup(SupplierOrderEntryViewModel supplierOrder)
        {
            InitializeComponent();
            supplierOrderEntryViewModel = supplierOrder;
            OnAppearing();
            // The flag is stored as the string "true" or "false" in
            // Application.Current.Properties, where other code can read it. Both Submit and Cancel
            // set it back to "false".
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        public WO_Popup(SearchResultViewModel vm)
        {
            InitializeComponent();
            srvm = vm;
            OnAppearing();
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        public WO_Popup(AdvancedSupplierOrderEntryViewModel asovm)
        {
            InitializeComponent();
            adsoevm = asovm;
            OnAppearing();
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        public WO_Popup(NonCatReqViewModel ncvm)
        {
            InitializeComponent();
            noncatvm = ncvm;
            OnAppearing();
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        public WO_Popup(InSourceNonCatVM newncvm)
        {
            InitializeComponent();
            newnoncatvm = newncvm;
            OnAppearing();
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        public WO_Popup(HomePageViewModel VM)
        {
            InitializeComponent();
            // Only the home-page caller sets the header text from resources here; the other
            // callers keep the header defined in the XAML.
            WO_Header_Text.Text = AppResources.WO_Popup;
            HPvm = VM;
            OnAppearing();
            Application.Current.Properties["WO_Popup_Shown"] = "true";
        }

        /// <summary>
        /// This runs after InitializeComponent in every constructor, because the entry and alert
        /// controls exist only once that call has built them.
        /// </summary>
        public void OnAppearing()
        {
            WO_Text.Text = string.Empty;
            AlertText.IsVisible = false;
        }
        async void Cancel_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The flag is cleared before Dismiss, so it reads "false" whenever this popup is
                // closed.
                Application.Current.Properties["WO_Popup_Shown"] = "false";
                Dismiss("Close");
                // Only the supplier-order, advanced supplier-order and non-catalogue callers
                // return to the home page. The "///" prefix makes HomePageScreen an absolute Shell
                // route.
                if (supplierOrderEntryViewModel != null || adsoevm != null)
                {
                    await Shell.Current.GoToAsync("///HomePageScreen", true);
                }
                if(noncatvm != null)
                {
                    await Shell.Current.GoToAsync("///HomePageScreen", true);
                }
            }
            catch (Exception ex)
            {
                // Any failure in dismissing or navigating is logged rather than escaping this
                // async void handler.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        void Submit_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Input of only spaces, such as "   ", fails here. The popup then stays open,
                // shows the alert and leaves the flag unchanged.
                if (string.IsNullOrWhiteSpace(WO_Text.Text) || string.IsNullOrEmpty(WO_Text.Text))
                {
                    AlertText.IsVisible = true;
                    return;
                }

                Application.Current.Properties["WO_Popup_Shown"] = "false";
                Dismiss("Close");
                // The order of these branches sets the priority, so the first non-null view model
                // wins. The final else uses adsoevm when none of the others is set.
                if (supplierOrderEntryViewModel != null)
                {
                    supplierOrderEntryViewModel.WO = WO_Text.Text;

                    supplierOrderEntryViewModel.CheckWorkOrder();
                }
                else if (srvm != null)
                {
                    srvm.WO = WO_Text.Text;

                    srvm.CheckWorkOrderNumber();
                }
                else if (HPvm != null)
                {
                    HPvm.WO = WO_Text.Text;

                    HPvm.OnTechVaultClicked();
                }
                else if (noncatvm != null)
                {
                    noncatvm.WO = WO_Text.Text;

                    // This view model's check takes the number as an argument, while the other
                    // callers read their WO property.
                    noncatvm.CheckWorkOrderNumber(noncatvm.WO);
                }
                else if (newnoncatvm != null)
                {
                    newnoncatvm.WO = WO_Text.Text;

                    newnoncatvm.CheckWorkOrderNumber();
                }
                else
                {
                    adsoevm.WO = WO_Text.Text;

                    adsoevm.CheckWorkOrder();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void WO_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit hides the alert, so it shows only until the user starts typing again.
            AlertText.IsVisible = false;
        }
    }
}
