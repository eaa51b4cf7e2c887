/*
 * Builds a page whose view model is chosen by a string key, handing it either an item-details
 * object or a search-list object. Any other key shows an alert and pops the page.
 */
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Views;
using NortaTro.Resources;
using Plugin.Media;
using Newtonsoft.Json.Linq;
using Plugin.Media.Abstractions;
using NortaTro.ViewModels;

namespace NortaTro.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ChaseDoorForm : ContentPage {
        /// <summary>
        /// WhichObj decides which optional argument reaches the view model; the other one is passed
        /// on as null, even if the caller supplied it.
        /// </summary>
        public ChaseDoorForm (string WhichObj, CatItemDetailsBO DetailsObj = null, SearchListBO SearchrcObj = null) {
            InitializeComponent ();
            switch (WhichObj) {
                case "SearchList":
                    this.BindingContext = new ChaseDoorViewModel ("SearchList", null, SearchrcObj);
                    break;
                case "ItemDetails":
                    this.BindingContext = new ChaseDoorViewModel ("ItemDetails", DetailsObj, null);
                    break;
                default:
                    // Neither call is awaited, so the pop starts without waiting for the alert to
                    // close, and BindingContext stays unset.
                    Shell.Current.DisplayAlert (AppResources.Alert, AppResources.Unknowninternalerroroccurred, AppResources.Ok);
                    Navigation.PopAsync ();
                    break;
            }
        }

        /// <summary>
        /// Event Methods Validations
        /// </summary>
        private void EntryValidationTapped (object sender, TextChangedEventArgs e) {
        }
    }
}
