/*
 * A search and filter page that shares the caller's home page view model, writing search text,
 * selections and the pickup-only flag into it. The constructor blanks the search and selection
 * texts and sizes the frame corners for each platform. SetStyles decides which of the category and
 * supplier filter rows stay enabled, based on the database and the selected category text. Apply
 * and Clear report back through the ApplyPreference event: Apply passes the pickup-only flag, and
 * Clear first empties the BOM and preferences and then restyles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NortaTro.Common;
using NortaTro.Tables;
using NortaTro.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.BreachDetector;
using NortaTro.BOs;
using Xamarin.Essentials;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPageScreen : ContentPage
    {
        /// <summary>
        /// Held for the page's whole life, because the handlers below read and write the same
        /// instance the caller passed in.
        /// </summary>
        HomePageViewModel Homepagevm;
        /// <summary>
        /// Carries the pickup-only flag when preferences are applied, and false after they are
        /// cleared.
        /// </summary>
        public event EventHandler<bool> ApplyPreference;
        public SearchPageScreen(HomePageViewModel homePageViewModel)
        {
            InitializeComponent();
            // The same object serves as binding context and field, so XAML bindings and
            // code-behind see the same values.
            this.BindingContext = Homepagevm = homePageViewModel;
            // Blanking these on each new page means SetStyles starts with empty SelectedCatText
            // until a selection sets it.
            Homepagevm.SearchTxt = "";
            Homepagevm.SelectedCatText = "";
            Homepagevm.SelectedManfText = "";
            Homepagevm.SelectedSuppText = "";
            if (Device.RuntimePlatform == "iOS" )
            {
                selcatframe.CornerRadius = 13;
                selmanframe.CornerRadius = 13;
                selsupframe.CornerRadius = 13;
            }
            else{
                selcatframe.CornerRadius = 25;
                selmanframe.CornerRadius = 25;
                selsupframe.CornerRadius = 25;
            }
        }
        /// <summary>
        /// There are three outcomes: both rows enabled, only categories, or only suppliers. For
        /// example, with 2 stored category preferences, no selected suppliers and empty
        /// SelectedCatText, only CategoryGrid stays enabled.
        /// </summary>
        public void SetStyles()
        {
            try
            {
                List<CategoryPreferenceTable> categoryPreferenceTables = App.Database.GetSelectedCategoryList();
                List<SupplierTable> supplierList = App.Database.GetSupplierList();
                // The outer test passes if any one holds: stored category preferences, at least
                // one selected supplier, or non-blank SelectedCatText.
                if ((categoryPreferenceTables != null && categoryPreferenceTables.Count > 0)||(supplierList != null && supplierList.Where(x=> x.IsSelected == true).Count() > 0 || !string.IsNullOrWhiteSpace(Homepagevm.SelectedCatText)))
                {
                    if ((categoryPreferenceTables != null && categoryPreferenceTables.Count > 0) || !string.IsNullOrWhiteSpace(Homepagevm.SelectedCatText))
                    {
                        SupplierGrid.IsEnabled = false;
                        CategoryGrid.IsEnabled = true;
                        Supplierimg.Source = "right_chevron";
                        Suppliertxt.TextColor = Color.LightGray;
                        Categoryimg.Source = "orange_arrow";
                        CategoryTxt.TextColor = (Color)Application.Current.Resources["TextColor"];

                    }
                    // This block runs after the category block. So with stored categories, a
                    // selected supplier and blank SelectedCatText, it overrides that block and
                    // leaves only the supplier row active.
                    if (supplierList.Where(x => x.IsSelected == true).Count() > 0 && string.IsNullOrWhiteSpace(Homepagevm.SelectedCatText))
                    {
                        SupplierGrid.IsEnabled = true;
                        CategoryGrid.IsEnabled = false;
                        Categoryimg.Source = "right_chevron";
                        Supplierimg.Source = "orange_arrow";
                        CategoryTxt.TextColor =  Color.LightGray;
                        Suppliertxt.TextColor = (Color)Application.Current.Resources["TextColor"];

                    }
                }
                else
                {
                    SupplierGrid.IsEnabled = true;
                    CategoryGrid.IsEnabled = true;
                    Categoryimg.Source = "orange_arrow";
                    Supplierimg.Source = "orange_arrow";
                    CategoryTxt.TextColor = (Color)Application.Current.Resources["TextColor"];
                    Suppliertxt.TextColor = (Color)Application.Current.Resources["TextColor"];
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the rows keep whatever styling was set
                // before the failure.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The handler reads SearchTxt from the view model, not from the event args.
                // Non-blank text asks the view model for suggestions, and blank or whitespace text
                // hides the suggestion list.
                if (!string.IsNullOrEmpty(Homepagevm.SearchTxt) && !string.IsNullOrWhiteSpace(Homepagevm.SearchTxt))
                {
                    Homepagevm.SearchTextChanged();
                }
                else
                {
                    Homepagevm.SugListVisible = false;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        private void PickupSupOnlyLabel_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flag is toggled first, then saved under "IspickupSupplier" as the
                // PreferenceState name, Pickup or ShipTo.
                Homepagevm.PickupSuppliersOnly = !Homepagevm.PickupSuppliersOnly;
                if (Homepagevm.PickupSuppliersOnly == true)
                {
                    Preferences.Set("IspickupSupplier", PreferenceState.Pickup.ToString());
                }
                else
                {
                    Preferences.Set("IspickupSupplier", PreferenceState.ShipTo.ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void Back_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void Supplier_Tapped(object sender, EventArgs e)
        {
            // One CategoryPreference page serves both suppliers and manufacturers, chosen by this
            // mode string.
            Navigation.PushAsync(new CategoryPreference("SUPPLIER"));
        }
        private void Manufacturer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CategoryPreference("MANUFACTURER"));
        }
        private void BOM_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BillOfMaterialScreen());
        }
        private void ApplyPreference_Clicked(object sender, EventArgs e)
        {
            try
            {
                // PopAsync is not awaited, so subscribers get the event while the pop may still be
                // in progress.
                Navigation.PopAsync();
                ApplyPreference?.Invoke(this, Homepagevm.PickupSuppliersOnly);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private async void ClearPreference_Clicked(object sender, EventArgs e)
        {
            // SetStyles waits until the awaited clear has finished, so it styles from the state
            // the clear leaves.
            App.Database.ClearBOM();
            await Homepagevm.ClearPreferenceTapped();
            SetStyles();
            // False is sent whatever PickupSuppliersOnly currently holds.
            ApplyPreference?.Invoke(this, false);
        }
    }
}
