using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Resources;
using NortaTro.Services;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileScreen : ContentPage
    {
        UserProfileViewModel viewModel;

        public UserProfileScreen()
        {
            InitializeComponent();
            SetLanguage();
            BindingContext = new UserProfileViewModel(Navigation);
            // The typed reference avoids casting BindingContext in every handler.
            viewModel = BindingContext as UserProfileViewModel;
            LangPicker.ItemsSource = new List<Language>
            {
            new Language{ Name=AppResources.EngLang, code="en-GB" },
            new Language{ Name=AppResources.SpanishLang, code="es-ES"},
            new Language{ Name=AppResources.GermanLang, code="de-DE"},
            new Language{ Name=AppResources.FrenchLang, code="fr-FR"},
            new Language{ Name=AppResources.PortuguesLang,code="pt-PT"},
            new Language{ Name=AppResources.FinnLang, code="fi-FI"},
            new Language{ Name=AppResources.DutchLang, code="nl-NL"},
            new Language{ Name=AppResources.SwedishLang, code="sv-SE"},
            new Language{ Name=AppResources.ItalianLang, code="it-IT"},
            new Language{ Name=AppResources.RussianLang, code="ru-RU"},
            new Language{ Name=AppResources.GreekLang, code="gr-GR"},
            new Language{ Name=AppResources.IcelandicLang, code="ic-IC"},
            new Language{ Name=AppResources.NorwayLang, code="no-NO"},
            };
            DependencyService.Get<IStatusBarColor>().SetStatusBarColor(Color.FromHex("#073266"));

        }

        protected override void OnAppearing()
        {
            InvalidateMeasure();
            // These three subscriptions are removed in OnDisappearing, so each appearance
            // registers them once. Any new subscription here needs a matching Unsubscribe there.
            MessagingCenter.Subscribe<PopUpPageViewModel, bool>(this, "change", (obj, isOnline) =>
            {
                // Coming back from the popup clears the open flag, so a later back press does not
                // try to pop a popup that is already gone.
                viewModel.IsPopPageOpen = false;
                if (isOnline)
                {
                    viewModel.HomeStoreListVisible = true;
                    // The waiting popup is pushed before the store list request starts.
                    // HomeStoreGetApi is not awaited, so NoHSText is cleared while the request may
                    // still be running.
                    PopupNavigation.Instance.PushAsync(new WaitingPage());
                    viewModel.HomeStoreGetApi();
                    viewModel.NoHSText = string.Empty;
                }
                else
                    viewModel.HomeStoreListVisible = false;
            });

            MessagingCenter.Subscribe<PopUpPageViewModel, SearchData>(this, AppConstants.SHIPTO, (obj, item) =>
            {
                Debug.WriteLine("item1: " + item.ShipToCode);
                viewModel.IsPopPageOpen = false;

                // The background is reset to default once the popup returns a ship-to choice. The
                // back-button and disappearing paths do the same.
                ParentPage.BackgroundColor = Color.Default;
                viewModel.ShipToSuggestionListVisible = false;
                viewModel.DefaultShipTo = item.ShipToCode;
                viewModel.IsDefaultShipto = false;
                viewModel.IsShiptoEnabled = true;
            });
            MessagingCenter.Subscribe<UserProfileViewModel>(this, AppConstants.HS_UPDATE, obj =>
            {
                // Clearing ItemsSource first makes the list rebind even when the view model hands
                // back the same collection instance.
                homestoreListView.ItemsSource = null;
                homestoreListView.ItemsSource = viewModel.AuthCodeHomeStoreList;
                shiptolistview.ItemsSource = null;
                shiptolistview.ItemsSource = viewModel.editShipToList;

            });

            base.OnAppearing();
        }

        private void SetLanguage()
        {
            LangPicker.SelectedIndex = Utils.GetSelectedLanguageIndex(App.LanguageCode);
        }

        protected override bool OnBackButtonPressed()
        {

            if (App.ScannerPageUI == true)
            {
                base.OnBackButtonPressed();

                App.IsFavNav = false;
                App.IsHomeNav = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Popups are cleared before the alert so the dialog is not shown under them.
                    await PopupNavigation.Instance.PopAllAsync();
                    bool confirm = await DisplayAlert(AppResources.Upload, AppResources.UploadScanFail, AppResources.OkLbl, AppResources.CancelLbl);

                    if (confirm)
                    {
                        // There is a short pause after the alert closes before the page is popped.
                        await Task.Delay(200);
                        await Navigation.PopAsync();
                    }
                });
            }

            if (viewModel.IsPopPageOpen)
            {
                viewModel.IsPopPageOpen = false;
                ParentPage.BackgroundColor = Color.Default;
                PopupNavigation.Instance.PopAsync();
            }
            if (viewModel.ShipToSuggestionListVisible)
                viewModel.ShipToSuggestionListVisible = false;

            // Returning true always consumes the hardware back press. The page leaves only through
            // the PopAsync in the scanner branch, after the user confirms.
            return true;
        }

        protected override void OnDisappearing()
        {
            // Unsubscribe only matches when the sender type, argument type and message name are
            // the same as in the Subscribe call.
            MessagingCenter.Unsubscribe<UserProfileViewModel>(this, AppConstants.HS_UPDATE);
            MessagingCenter.Unsubscribe<PopUpPageViewModel, bool>(this, "change");
            MessagingCenter.Unsubscribe<PopUpPageViewModel, SearchData>(this, AppConstants.SHIPTO);
            viewModel.IsPopPageOpen = false;
            if (viewModel.HomeStoreListVisible)
                viewModel.HomeStoreListVisible = false;
            LangPicker.Title = AppResources.ChooseLanguage;
            ParentPage.BackgroundColor = Color.Default;
            base.OnDisappearing();
        }    

        private void ShipToSuggestionListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The scroll view is sized to the full allocated page height.
            UsrProfileScrollView.HeightRequest = height;
            // Each field leaves 20 units of the page width unused, so a 360-wide page gives
            // 340-wide fields.
            ContactEntry.WidthRequest = width - 20;
            FirstName.WidthRequest = width - 20;
            LastName.WidthRequest = width - 20;
            Email.WidthRequest = width - 20;
            Shipto.WidthRequest = width - 20;

        }
    }
}
