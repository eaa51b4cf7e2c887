/*
 * Code-behind for a profile editing page. The constructor creates the view model, binds it, and
 * collects its ship-to values into a set. After the XAML loads, it exposes named controls through
 * public fields and sets up the picker and both dropdown templates. OnAppearing reloads the
 * view-model data and the favourite state, and OnDisappearing reloads the language. Text handlers
 * filter that one set into two suggestion lists, home store and default ship-to; selecting an item
 * copies it back and hides its list. The remaining handlers raise or clear validation flags on the
 * view model for names, email, phone and passwords, and pass switch toggles to biometric
 * enrollment.
 */
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using NortaTro.ViewModels;
using Permissions = Xamarin.Essentials.Permissions;
using NortaTro.Common;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileScreen : ContentPage
    {
        UserProfileViewModel VMObj;
        /// <summary>
        /// Distinct ship-to values, copied once at construction, are searched by both the home
        /// store and the ship-to filters, so values added to ShipToCollection later are not
        /// suggested.
        /// </summary>
        public HashSet<string> hashSet;
		/// <summary>
		/// Public handles to named XAML elements; they stay null until the constructor assigns them
		/// after InitializeComponent.
		/// </summary>
		public ScrollView scrollView;
        public Frame ContactFrame;
        public Frame _FirstName;
		public Frame _LastName;
		public Frame _Email;
        public Frame _Shipto;
        public UserProfileScreen(bool Tabbarvisible)
        {
            // BindingContext is set before InitializeComponent, so XAML bindings resolve against
            // this view model as soon as they are created.
            VMObj = viewModel = new UserProfileViewModel(this);
            VMObj.TabbarVisible = Tabbarvisible;
            BindingContext = VMObj;
            hashSet = new HashSet<string>(VMObj.ShipToCollection.Values);
            InitializeComponent();
			// These assignments must follow InitializeComponent, because the named elements do not
			// exist until the XAML has loaded.
			scrollView = UsrProfileScrollView;
            ContactFrame = ContactEntry;
			_FirstName = FirstName;
            _LastName = LastName;
            _Email = Email;
            _Shipto = Shipto;
            LangPicker.ItemsSource = LanguageList();
            // Each list gets its own template instance from the same factory, so both dropdowns
            // render items alike.
            homestoreListView.ItemTemplate = CreateDropdownItemTemplate();
            shiptolistview.ItemTemplate = CreateDropdownItemTemplate();
        }
        protected override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;
                base.OnAppearing();
                // Data is reloaded every time the page is shown, not only when it is first
                // constructed.
                VMObj.loaddata();
                VMObj.IsFavPage = App.Database.IsFavPage("UserProfileScreen");
                // The favourite lookup is keyed by the literal page name, and its result selects
                // which heart icon name to show.
                VMObj.HeartIcon = ((VMObj.IsFavPage == true) ? "filled_heart" : "empty_heart");
                // Both messages use the sender string "TitleView" and ask subscribers to refresh
                // the cart count and the unread notification count.
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

                if (VMObj.SelectedLanguage == null)
                {
                    // An index of -1 clears the picker display when the view model holds no
                    // language.
                    LangPicker.SelectedIndex = -1;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }

        private void homestoreListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Only string items are handled; the null selection raised when the selection is
                // cleared below fails this test and does nothing.
                if (e.SelectedItem is string store)
                {
                    if (!string.IsNullOrWhiteSpace(store))
                    {
                        VMObj.HomeStore = store;
                        VMObj.HomeStoreListVisible = false;
                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void shiptolistview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is string store)
                {
                    if (!string.IsNullOrWhiteSpace(store))
                    {
                        VMObj.DefaultShipTo = store;
                        VMObj.ShipToSuggestionListVisible = false;
                        // A picked suggestion is an exact known name, so the ship-to option can be
                        // enabled without comparing the text.
                        VMObj.IsShiptoEnabled = true;
                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Serves both the home store and the default ship-to entries, which are told apart by
        /// AutomationId.
        /// </summary>
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The if/else below runs only when IsPageLoad is false; a call made while it is
                // true skips filtering and just clears the flag at the end.
                if(!VMObj.IsPageLoad)
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    // Blank text in either entry hides both lists and unchecks and disables the
                    // default ship-to option.
                    VMObj.HomeStoreListVisible = false;
                    VMObj.ShipToSuggestionListVisible = false;
                    VMObj.IsDefaultShipto = false;
                    VMObj.IsShiptoEnabled = false;
                }
                else
                {
                    BorderlessEntry entry = (BorderlessEntry)sender;
                    switch (entry.AutomationId)
                    {
                        case "HomeStoreEntry":
                            // Case-insensitive substring match: typing "ma" matches "Main St" and
                            // "Omaha".
                            IEnumerable<string> hStore = hashSet.Where((arg) => arg.ToLower().Contains(e.NewTextValue.ToLower()));

                            if (hStore.Count() > 0)
                            {
                                // Each row is allotted 27 units and the total is capped at 300: 5
                                // matches give 135, and 12 matches give 324, which is capped to
                                // 300.
                                VMObj.HomeStoreListHeight = hStore.Count() * 27 <= 300 ? hStore.Count() * 27 : 300;
                                homestoreListView.ItemsSource = hStore;
                                VMObj.HomeStoreListVisible = true;
                            }
                            else
                            {
                                VMObj.HomeStoreListVisible = false;
                            }
                            break;
                        case "DefaultShipToEntry":
                            IEnumerable<string> result = hashSet.Where((arg) => arg.ToLower().Contains(e.NewTextValue.ToLower()));
                            // The option is enabled only on a whole-name match, ignoring case;
                            // partial text still shows suggestions but unchecks the default.
                            VMObj.IsShiptoEnabled = hashSet.Count(x => x.ToLower() == e.NewTextValue.ToLower()) > 0;
                            if (!VMObj.IsShiptoEnabled)
                            {
                                VMObj.IsDefaultShipto = false;
                            }
                            if (result.Count() > 0)
                            {
                                // Same height rule as the home store list.
                                VMObj.ShiptoSuggestionListHeight = result.Count() * 27 <= 300 ? result.Count() * 27 : 300;
                                shiptolistview.ItemsSource = result;
                                VMObj.ShipToSuggestionListVisible = true;
                            }
                            else
                            {
                                VMObj.ShipToSuggestionListVisible = false;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Both lists are hidden after a failure so that no stale suggestions stay visible.
                VMObj.HomeStoreListVisible = false;
                VMObj.ShipToSuggestionListVisible = false;
            }
            // This sits outside the try, so the load flag is cleared even when filtering throws.
            VMObj.IsPageLoad = false;
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Checking the default box is undone when no ship-to text has been entered.
            if (string.IsNullOrWhiteSpace(VMObj.DefaultShipTo))
            {
                VMObj.IsDefaultShipto = false;
            }
        }

        private void PasswordErrorMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The empty-password error is re-evaluated on every keystroke as well as on
                // unfocus.
                VMObj.PasswordEmptyError(); //Showing Empty Error
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void PasswordErrorVisibility_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                VMObj.PasswordEmptyError(); //Showing Empty Error
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #region Showing password empty or not after unfocused

        private void ConfirmPasswordVisibility_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                VMObj.ConfirmPassEmptyError();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void CnfmPwdChanged(object sender, TextChangedEventArgs e)
        {
            // No comparison is made here: clearing the confirmation hides the mismatch message,
            // and any other text shows the PwdMatchError value that was last set.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                VMObj.MatchErrVis = false;
            }
            else
            {
                VMObj.MatchErrVis = VMObj.PwdMatchError;
            }
        }

        private void PwdTxtChanged(object sender, TextChangedEventArgs e)
        {
            // A mismatch is computed only once a confirmation exists. For example, with ConfirmPwd
            // "abc", typing "ab" sets the error and typing "abc" clears it.
            if (!string.IsNullOrEmpty(VMObj.ConfirmPwd))
            {
                VMObj.PwdMatchError = e.NewTextValue != VMObj.ConfirmPwd;
                VMObj.MatchErrVis = VMObj.PwdMatchError;
            }
        }
        public void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Toggles that happen before the view model reports its biometric check as complete do
            // not start enrollment.
            if (VMObj.BiometricAuthCheckComplete)
            {
                VMObj.EnrollBiometricAuth(e.Value);
            }
        }
        #endregion
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The language is reloaded on every exit from the page.
            VMObj.LoadLanguage();
        }

        #region hide suggestions when focus changed to another entry
        private void BorderlessEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Only the ship-to list is hidden here; the visibility of the home store list is
                // left unchanged.
                VMObj.ShipToSuggestionListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion

        private void BorderlessEntry_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Fields are identified by ClassId, unlike the suggestion handler, which uses
                // AutomationId.
                string ele = ((BorderlessEntry)sender).ClassId;
                if (ele == "FirstNameTxt")
                {
                    // A blank name raises its error; otherwise leading spaces are stripped by
                    // writing the trimmed value back to the view model.
                    if (string.IsNullOrWhiteSpace(VMObj.FirstName))
                    {
                        VMObj.IsFirstNameValid = true;
                        VMObj.FNError = true;
                    }
                    else
                    {
                        VMObj.FirstName = VMObj.FirstName.TrimStart();
                        VMObj.FNError = false;
                    }
                }
                else if (ele == "LastNameTxt")
                {
                    if (string.IsNullOrWhiteSpace(VMObj.LastName))
                    {
                        VMObj.IsLastNameValid = true;
                        VMObj.LNError = true;
                    }
                    else
                    {
                        VMObj.LastName = VMObj.LastName.TrimStart();
                        VMObj.LNError = false;
                    }
                }
                else if (ele == "EmailTxt")
                {
                    // The empty error and the format error are kept mutually exclusive, so only
                    // one email message shows at a time.
                    if (string.IsNullOrWhiteSpace(VMObj.EmailAddress))
                    {
                        VMObj.EmailEmptyError = true;
                        VMObj.EmailError = false;
                    }
                    else if (VMObj.EPatternError)
                    {
                        VMObj.EmailError = true;
                        VMObj.EmailEmptyError = false;
                    }
                    else
                    {
                        VMObj.EmailAddress = VMObj.EmailAddress.TrimStart();
                        VMObj.EmailError = false;
                    }
                }
                else if (ele == "PhoneTxt")
                {
                    if (string.IsNullOrWhiteSpace(VMObj.PhoneNumber))
                    {
                        VMObj.PhoneEmptyError = true;
                        VMObj.PhNoError = false;
                    }
                    else if (VMObj.IsPhNoValid)
                    {
                        VMObj.PhNoError = true;
                        VMObj.PhoneEmptyError = false;
                    }
                    else
                    {
                        VMObj.PhoneEmptyError = false;
                        VMObj.PhNoError = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation failures are logged and leave the error flags as they were before the
                // exception.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
