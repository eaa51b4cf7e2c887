using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// View model of the My Account page (UserProfileScreen) and of its change-password dialog
    /// (ChangePwdModalScreen): the user's details from the local store, the home store and
    /// default ship-to suggestions, the language, biometric sign-in and the favourite heart.
    /// </summary>
    public class UserProfileViewModel : UserProfileModel
    {
        readonly INavigation navigation;
        ProgressBarView progressBar = new ProgressBarView();

        public bool IsPopPageOpen { get; set; }
        public bool IsFavPage { get; set; }
        /// <summary>
        /// Set while loaddata fills the fields, so the page skips the text change that raises.
        /// </summary>
        public bool IsPageLoad { get; set; }
        public bool IsFirstNameValid { get; set; }
        public bool IsLastNameValid { get; set; }
        /// <summary>
        /// True when the phone number does not match the phone pattern (the page shows PhNoError).
        /// </summary>
        public bool IsPhNoValid { get; set; }
        /// <summary>
        /// False until loaddata has set the biometric switch, so that setting does not enrol.
        /// </summary>
        public bool BiometricAuthCheckComplete { get; set; }
        /// <summary>
        /// Ship-to records, customer ID to location name.
        /// </summary>
        public Dictionary<string, string> ShipToCollection { get; set; }

        public ICommand FavPageCmd { get; set; }
        public ICommand ChangePwdCmd { get; set; }
        public ICommand ConfirmChangePwd { get; set; }

        string _heartIcon;
        public string HeartIcon
        {
            get { return _heartIcon; }
            set { SetProperty(ref _heartIcon, value); }
        }

        bool _tabbarVisible = true;
        public bool TabbarVisible
        {
            get { return _tabbarVisible; }
            set { SetProperty(ref _tabbarVisible, value); }
        }

        Language _selectedLanguage;
        public Language SelectedLanguage
        {
            get { return _selectedLanguage; }
            set { SetProperty(ref _selectedLanguage, value); }
        }

        bool _isBiometricEnrolled;
        public bool IsBiometricEnrolled
        {
            get { return _isBiometricEnrolled; }
            set { SetProperty(ref _isBiometricEnrolled, value); }
        }

        string _oldPwd;
        public string OldPwd
        {
            get { return _oldPwd; }
            set { SetProperty(ref _oldPwd, value); }
        }

        bool _isPwdNotValid;
        public bool IsPwdNotValid
        {
            get { return _isPwdNotValid; }
            set { SetProperty(ref _isPwdNotValid, value); }
        }

        public UserProfileViewModel() : this(Shell.Current?.Navigation)
        {
        }

        public UserProfileViewModel(UserProfileScreen userProfileScreen) : this(userProfileScreen.Navigation)
        {
        }

        public UserProfileViewModel(INavigation navigation)
        {
            try
            {
                this.navigation = navigation;
                ShipToCollection = App.Database.GetShipToRecords("");
                FavPageCmd = new Command(OnFavPageTapped);
                ChangePwdCmd = new Command(OnChangePwdTapped);
                ConfirmChangePwd = new Command(OnConfirmChangePwdTapped);
                PropertyChanged += (sender, e) =>
                {
                    // The page's text handlers read these flags right after the text changes.
                    if (e.PropertyName == nameof(EmailAddress))
                    {
                        EPatternError = !string.IsNullOrWhiteSpace(EmailAddress) && !Regex.IsMatch(EmailAddress.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
                    }
                    else if (e.PropertyName == nameof(PhoneNumber))
                    {
                        PhonePatternError = IsPhNoValid = !string.IsNullOrWhiteSpace(PhoneNumber) && !Regex.IsMatch(PhoneNumber.Trim(), @"^\+?[0-9 ()\-]{7,20}$");
                    }
                    else if (e.PropertyName == nameof(Password))
                    {
                        IsPwdNotValid = !string.IsNullOrEmpty(Password) && !Regex.IsMatch(Password, @"^(?!.* )(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.*[^A-Za-z0-9])(?=.{10,})");
                    }
                };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fills the page from the signed-in user's record and the stored settings.
        /// </summary>
        public void loaddata()
        {
            try
            {
                IsPageLoad = true;
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                if (user != null)
                {
                    UserID = user.UserID;
                    FirstName = user.FirstName;
                    LastName = user.LastName;
                    EmailAddress = user.EmailAddress;
                    PhoneNumber = user.PhoneNo;
                    Site = user.SiteName;
                }
                HomeStore = App.Database.GetUserDictionary("HomeStore")?.Value;
                ShipToCollection = App.Database.GetShipToRecords("");

                BiometricAuthCheckComplete = false;
                IsBiometricEnrolled = App.Database.GetUserDictionary("IsBiometricAuthEnrolled")?.Value == "Yes";
                BiometricAuthCheckComplete = true;
                // The text changes loaddata raised are past; a home store that did not change raised none, and the
                // flag left set ate the user's first keystroke.
                IsPageLoad = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Applies the language chosen in the picker to the app's texts.
        /// </summary>
        public void LoadLanguage()
        {
            try
            {
                if (SelectedLanguage == null || SelectedLanguage.CI == App.LanguageCode)
                {
                    return;
                }
                App.LanguageCode = SelectedLanguage.CI;
                LangDisplay = SelectedLanguage;
                AppResources.Culture = new CultureInfo(SelectedLanguage.CI);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void PasswordEmptyError()
        {
            PwdError = string.IsNullOrEmpty(Password);
        }

        public void ConfirmPassEmptyError()
        {
            PwdMatchError = Password != ConfirmPwd;
            MatchErrVis = string.IsNullOrEmpty(ConfirmPwd) || PwdMatchError;
        }

        /// <summary>
        /// Turns biometric sign-in on or off. The login page reads both the user setting and the
        /// preference; it is turned on only where the device has a fingerprint or face sensor.
        /// </summary>
        public async void EnrollBiometricAuth(bool enrol)
        {
            try
            {
                if (enrol && await Plugin.Fingerprint.CrossFingerprint.Current.GetAuthenticationTypeAsync() == Plugin.Fingerprint.Abstractions.AuthenticationType.None)
                {
                    BiometricAuthCheckComplete = false;
                    IsBiometricEnrolled = false;
                    BiometricAuthCheckComplete = true;
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.FeatureNotSupported);
                    return;
                }
                App.Database.InsertorUpdateUserDictionary(new UserDictionaryTable { Key = "IsBiometricAuthEnrolled", Value = enrol ? "Yes" : "No" });
                Preferences.Set("IsBiometricAuthEnrolled", enrol);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void OnFavPageTapped()
        {
            try
            {
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "User Profile", "User Profile", nameof(UserProfileScreen), "/userprofile", App.Database.GetCurrentUserDetails());
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        async void OnChangePwdTapped()
        {
            try
            {
                OldPwd = Password = ConfirmPwd = string.Empty;
                PwdMatchError = IsPwdNotValid = false;
                await navigation.PushModalAsync(new ChangePwdModalScreen(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Submits the change-password dialog; on success the user signs in again.
        /// </summary>
        async void OnConfirmChangePwdTapped()
        {
            try
            {
                if (string.IsNullOrEmpty(OldPwd) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(ConfirmPwd))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.FillRequiredFileds);
                    return;
                }
                if (PwdMatchError || Password != ConfirmPwd)
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PwdMatchError, AppResources.Ok);
                    return;
                }
                if (IsPwdNotValid)
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PwdValidation, AppResources.Ok);
                    return;
                }
                await progressBar.ShowProgressBar();
                string result = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ChangePassword, methodNames.ChangePassword_btn_Update_Pwd_Click, new { DelegateUserID = App.Database.GetCurrentUserDetails().UserID, OldPassword = OldPwd, NewPassword = ConfirmPwd }, APIType.SDIAPI, true));
                DataSet response = JsonConvert.DeserializeObject<DataSet>(result);
                await progressBar.HideProgressBar();
                string notExist = Convert.ToString(response.Tables[0].Rows[0]["OldPassword_Not_Exist"]);
                if (!string.IsNullOrWhiteSpace(notExist))
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, notExist, AppResources.Ok);
                }
                string success = Convert.ToString(response.Tables[0].Rows[0]["Success_Message"]);
                if (!string.IsNullOrWhiteSpace(success))
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, success, AppResources.Ok);
                    await navigation.PopModalAsync();
                    await Shell.Current.GoToAsync("///LoginScreen");
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
