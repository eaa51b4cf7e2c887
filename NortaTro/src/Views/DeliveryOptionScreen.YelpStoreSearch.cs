/*
 * Shows a store picker bound to a DeliveryOptionViewModel, with an HTML attribution logo and a
 * holiday request started on creation. Each keystroke filters the shared list of first-displayed
 * stores by name or address. When suppliers are many and nothing matches, the typed text goes to
 * OpenBrowser. Shared application state keeps the last matching text, which gates that browser
 * step.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Helpers;
using NortaTro.Models;
using NortaTro.Services;
using NortaTro.ViewModels;
using NortaTro.ViewModels.BaseViewModels;
namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryOptionScreen : ContentPage
    {
        public DeliveryOptionScreen(DeliveryOptionViewModel deliveryOption)
        {
            InitializeComponent();
            // The filter handler casts BindingContext back to DeliveryOptionViewModel, so this
            // assignment must stay.
            BindingContext = deliveryOption;

            LoadHTMlFormDetailsFromYelp();

            // The holiday request is not awaited, so the constructor returns before it finishes.
            LoadGooglePublicHoliday();
        }

        // specify the display of html image
        private void LoadHTMlFormDetailsFromYelp()
        {
            var html = "<html><body>Powered by <a href=https://www.yelp.com.au><img src=https://www.yelp.com.au/factsheet-assets/yelp_trademark_inverted_rgb.jpg height=25 width=80 /></a></body></html>";
            yelpLogo.Source = html;
        }

        private async Task LoadGooglePublicHoliday()
        {
            var result = await new CheckoutServices().GetGoogleHolidayResult();
        }

        private void FilterEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ZenrilinApplication.OtherSupplierCount > 25)
            {
                int displayStoreCountAfterSearch = ZenrilinApplication.firstDispalyedAllStoreLocation.Where(x => x.StoreAddress.ToLower().Contains(filterEntry.Text.ToLower())
                 || x.StoreName.ToLower().Contains(filterEntry.Text.ToLower())).Count();

                // Example: with stored text "ab" (length 2), typing "abxyz" (length 5) with no
                // match opens the browser and stores "abxyz", so the next attempt needs eight
                // characters.
                if ((displayStoreCountAfterSearch == 0) && (filterEntry.Text.Length >= ZenrilinApplication.searchedAddressOrStoreName.Length + 3))
                {
                    OpenBrowser(filterEntry.Text);
                    ZenrilinApplication.searchedAddressOrStoreName = filterEntry.Text;
                }
            }

            var popupViewModel = BindingContext as DeliveryOptionViewModel;

            var text = filterEntry.Text.Trim().ToLower();

            // The match is a case-insensitive substring test on trimmed text, while the check
            // above uses untrimmed text, and a new collection replaces the old one.
            popupViewModel.AllStoreLocations = new ObservableCollection<StoreList>(ZenrilinApplication.firstDispalyedAllStoreLocation.Where(x => x.StoreAddress.ToLower().Contains(text) || x.StoreName.ToLower().Contains(text)));

            // Stored only while the filter has matches, so later keystrokes measure their length against the last matching text.
            if (popupViewModel.AllStoreLocations.Count > 0)
                ZenrilinApplication.searchedAddressOrStoreName = filterEntry.Text;
        }
    }
}
