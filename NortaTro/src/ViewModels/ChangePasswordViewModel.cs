/*
 * Backs a password-change screen under Xamarin.Forms Shell. The "id" navigation parameter arrives
 * through UserID into ID. The entry fields inherited from ChangePasswordModel are checked by
 * Checkpass and the PwdMatchError flag. UpdateCommand then sends the change to the API. The update
 * path validates locally first, shows a progress overlay, calls the ChangePassword API method and
 * reads its outcome messages from the returned DataSet. Exceptions in the constructor and in both
 * handlers are written through ExceptionHandling and not rethrown.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Text.RegularExpressions;
using GARDETRA.Jalvavia.API.constants;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Shell fills UserID from the "id" query parameter when this page is navigated to.
    /// </summary>
    [QueryProperty(nameof(UserID), "id")]
    public class ChangePasswordViewModel : ChangePasswordModel
    {
        private string _id;
        private bool _isPwdNotValid;
        private bool _pwdError;
        public bool DoesPwdMatch;
        private bool _pwdMatchError;

        /// <summary>
        /// Write-only so Shell query binding can set it; the value is stored through ID so
        /// property-change notification fires.
        /// </summary>
        public string UserID
        {
            set
            {
                ID = value;
            }
        }
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                SetProperty(ref _id, value);
            }
        }
        public bool IsPwdNotValid
        {
            get { return _isPwdNotValid; }
            set { SetProperty(ref _isPwdNotValid, value); }
        }

        public bool PwdError
        {
            get { return _pwdError; }
            set { SetProperty(ref _pwdError, value); }
        }

        /// <summary>
        /// While both the new and confirm fields are blank, the getter reports no mismatch whatever
        /// value was stored, so an empty form shows no match error.
        /// </summary>
        public bool PwdMatchError
        {
            get
            {
                if (string.IsNullOrWhiteSpace(NewPassword) && string.IsNullOrWhiteSpace(ConfirmNewPassword))
                    return false;
                else return _pwdMatchError;
            }
            set
            {
                SetProperty(ref _pwdMatchError, value);
            }
        }
        private readonly ProgressBarView progressBar = new ProgressBarView();

        public ChangePasswordViewModel()
        {
            try
            {
                RightsCurrentYear = DateTime.Now.Year.ToString() + " ";
                OldPassword = null;
                NewPassword = null;
                ConfirmNewPassword = null;
                IsPwdNotValid = false;
                PwdMatchError = false;
               
                CancelCommand = new Command((obj) => CancelBtnTapped());
                UpdateCommand = new Command((obj) => UpdateBtnTapped());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void CancelBtnTapped()
        {
            try
            {
                Shell.Current.GoToAsync(($"///LoginScreen"));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Sets IsPwdNotValid by testing NewPassword against the pattern: no space anywhere, at
        /// least one lowercase letter, uppercase letter, digit and non-alphanumeric character, and
        /// ten or more characters. For example "Abcdefgh1!" passes, while "abcdefgh1!" fails for
        /// lack of an uppercase letter. When NewPassword is null or empty the flag keeps its last
        /// value.
        /// </summary>
        public void Checkpass()
        {
            if (!string.IsNullOrEmpty(NewPassword))
            {
                var password = NewPassword;
                var passwordRegex = new Regex(@"^(?!.* )(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.*[^A-Za-z0-9])(?=.{10,})");
                if (passwordRegex.Match(password).Success)
                    IsPwdNotValid = false;
                else
                    IsPwdNotValid = true;
            }
        }

        /// <summary>
        /// The server is called only when all three fields are filled and neither error flag is
        /// set. Otherwise it shows the mismatch alert, then the rule alert, or a short toast for
        /// empty fields, in that order of priority.
        /// </summary>
        private async void UpdateBtnTapped()
        {
            try
            {
                if (!string.IsNullOrEmpty(OldPassword) && !string.IsNullOrEmpty(NewPassword) && !string.IsNullOrEmpty(ConfirmNewPassword))
                {
                    if (!IsPwdNotValid && !PwdMatchError)
                    {
                        await progressBar.ShowProgressBar();

                        // The response is JSON-encoded twice: the first deserialization yields a
                        // string, which is then parsed as a DataSet. ConfirmNewPassword is what is
                        // sent as the new password.
                        string changePwdJsonResult = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ChangePassword, methodNames.ChangePassword_btn_Update_Pwd_Click, new { DelegateUserID = ID, OldPassword = OldPassword, NewPassword = ConfirmNewPassword }, APIType.SDIAPI, true));
                        DataSet changePasswordObject = JsonConvert.DeserializeObject<DataSet>(changePwdJsonResult);

                        // Both messages come from the first row of the first table; a blank column
                        // means that outcome did not occur, and if both are filled they are shown
                        // one after the other.
                        string message = Convert.ToString(changePasswordObject.Tables[0].Rows[0]["OldPassword_Not_Exist"]);
                        if (!string.IsNullOrWhiteSpace(message)) await Shell.Current.DisplayAlert(AppResources.Alert, message, AppResources.Ok);

                        string message1 = Convert.ToString(changePasswordObject.Tables[0].Rows[0]["Success_Message"]);
                        if (!string.IsNullOrWhiteSpace(message1))
                        {
                            await Shell.Current.DisplayAlert(AppResources.Alert, message1, AppResources.Ok);
                            // On success the user is sent back to the login route before the
                            // overlay is hidden.
                            await Shell.Current.GoToAsync(($"///LoginScreen"));
                        }
                        await progressBar.HideProgressBar();
                    }
                    else if (PwdMatchError)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PwdMatchError, AppResources.Ok);
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PwdValidation, AppResources.Ok);
                        await progressBar.HideProgressBar();
                    }
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.FillRequiredFileds);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a response without the expected table, row or column, is
                // logged and the overlay is hidden so the screen is not left blocked.
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }

        }
    }
}
