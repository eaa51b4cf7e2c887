/*
 * Runs the user profile page. The constructor selects the current language in the picker, creates
 * the view model that the page binds to and keeps it in two fields, fills the picker with language
 * entries and sets the status bar colour. The back button closes popups, may ask whether to leave
 * after a failed scan upload, and hides the suggestion list. Size changes stretch the input fields
 * to the page width.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Resources;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class UserProfileScreen : ContentPage
    {
        UserProfileViewModel viewModel;

        public UserProfileScreen()
        {
            InitializeComponent();
            SetLanguage();
            BindingContext = new UserProfileViewModel(Navigation);
            viewModel = BindingContext as UserProfileViewModel;
            VMObj = viewModel;
            LangPicker.ItemsSource = LanguageList();
            DependencyService.Get<IStatusBarColor>().SetStatusBarColor(Color.FromHex("#073266"));

        }

        /// <summary>
        /// The languages offered by the language picker (Utils.GetSelectedLanguageIndex follows
        /// this order).
        /// </summary>
        private static List<Language> LanguageList()
        {
            // Each entry pairs a display name, read from the resource strings when the list is
            // built, with a culture code.
            return new List<Language>
            {
            new Language(AppResources.EngLang, "en-GB"),
            new Language(AppResources.SpanishLang, "es-ES"),
            new Language(AppResources.GermanLang, "de-DE"),
            new Language(AppResources.FrenchLang, "fr-FR"),
            new Language(AppResources.PortuguesLang, "pt-PT"),
            new Language(AppResources.FinnLang, "fi-FI"),
            new Language(AppResources.DutchLang, "nl-NL"),
            new Language(AppResources.SwedishLang, "sv-SE"),
            new Language(AppResources.ItalianLang, "it-IT"),
            new Language(AppResources.RussianLang, "ru-RU"),
            new Language(AppResources.GreekLang, "gr-GR"),
            new Language(AppResources.IcelandicLang, "ic-IC"),
            new Language(AppResources.NorwayLang, "no-NO"),
            };
        }

        private void SetLanguage()
        {
            // Turns the stored language code into a position in the picker.
            LangPicker.SelectedIndex = Utils.GetSelectedLanguageIndex(App.LanguageCode);
        }

        protected override bool OnBackButtonPressed()
        {

            // When this flag is set, two navigation flags are cleared, all popups are closed and
            // the user is asked to confirm. The page is popped after a 200 ms delay only if they
            // confirm.
            if (App.ScannerPageUI == true)
            {
                base.OnBackButtonPressed();

                App.IsFavNav = false;
                App.IsHomeNav = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PopupNavigation.Instance.PopAllAsync();
                    bool confirm = await DisplayAlert(AppResources.Upload, AppResources.UploadScanFail, AppResources.OkLbl, AppResources.CancelLbl);

                    if (confirm)
                    {
                        await Task.Delay(200);
                        await Navigation.PopAsync();
                    }
                });
            }

            // Clears the view model's popup flag, restores the parent page's default background
            // and removes the top popup without awaiting it.
            if (viewModel.IsPopPageOpen)
            {
                viewModel.IsPopPageOpen = false;
                ParentPage.BackgroundColor = Color.Default;
                PopupNavigation.Instance.PopAsync();
            }
            if (viewModel.ShipToSuggestionListVisible)
                viewModel.ShipToSuggestionListVisible = false;

            // Returning true marks the back press as handled, so this page leaves only through the
            // confirmed pop above.
            return true;
        }

        private void ShipToSuggestionListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Each field is 20 units narrower than the page; a width of 360 gives fields 340 wide.
            UsrProfileScrollView.HeightRequest = height;
            ContactEntry.WidthRequest = width - 20;
            FirstName.WidthRequest = width - 20;
            LastName.WidthRequest = width - 20;
            Email.WidthRequest = width - 20;
            Shipto.WidthRequest = width - 20;

        }
    }
}
