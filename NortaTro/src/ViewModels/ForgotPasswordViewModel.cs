/*
 * Backs the forgot-password screen with two commands: one returns to the login route, and the
 * other validates the login ID and email and asks the server for a password reset. A reset needs
 * both fields non-blank and an email that matches the pattern; otherwise a short alert is shown
 * and nothing is sent. The server's reply is read as a DataSet whose first row carries a
 * Response_Message, which is shown before navigating back to login. A shared ProgressBarView is
 * shown around the request and hidden once the request completes or fails.
 */
using System;
using NortaTro.Models;
using Newtonsoft.Json;
using System.Data;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;


namespace NortaTro.ViewModels
{
    public class ForgotPasswordViewModel : ForgotPasswordModel
    {
        #region
        /// <summary>
        /// One progress view per view model instance. It is shown during the reset request and
        /// hidden after completion, after a failure, or when fields are missing.
        /// </summary>
        private ProgressBarView progressBar = new ProgressBarView();
        #endregion

        #region Constructor
        public ForgotPasswordViewModel()
        {
            try
            {
                // Holds the current year followed by a space, for the rights line.
                this.RightsCurrentYear = DateTime.Now.Year.ToString() + " ";
                BackToLoginCommand = new Xamarin.Forms.Command(
                  (object obj) =>
                  {
                      BackBtnTapped();
                  });
                ResetPwdCommand = new Xamarin.Forms.Command(
                  (object obj) =>
                  {
                      ResetPwdTapped();
                  });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Methods
        private void BackBtnTapped()
        {
            try
            {
                // The "///" prefix makes Shell navigate to an absolute route, which replaces the
                // navigation stack with LoginScreen.
                Xamarin.Forms.Shell.Current.GoToAsync("///LoginScreen");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void ResetPwdTapped()
        {
            try
            {
                // Both fields must be non-blank; otherwise the else branch shows the
                // required-fields alert.
                if (string.IsNullOrWhiteSpace(this.LoginID) == false && string.IsNullOrWhiteSpace(this.EmailID) == false)
                {
                    const string MatchEmailPattern = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                   @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
                    // Matching ignores case and is limited to 250 ms. A timeout throws
                    // RegexMatchTimeoutException, which the outer catch logs.
                    var IsvalidEmail = System.Text.RegularExpressions.Regex.IsMatch(EmailID, MatchEmailPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                    if (IsvalidEmail == false)
                    {
                        Xamarin.Forms.DependencyService.Get<IMessage>().ShortAlert(AppResources.ValidEmail);
                        return;
                    }
                    await this.progressBar.ShowProgressBar();
                    var email = this.EmailID;
                    // The response is a JSON string that holds serialized DataSet JSON, so it is
                    // deserialized twice: first to the string, then to a DataSet. The fields q, pp
                    // and w carry the login ID, the email and "N".
                    DataSet result = JsonConvert.DeserializeObject<DataSet>((string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ForgotPassword, GARDETRA.Jalvavia.API.constants.methodNames.ForgotPassword_CustomValidator2_ServerValidate, new { q = LoginID, pp = email, w = "N" }, APIType.SDIAPI, true)));
                    if (result != null)
                    {
                        // Reads the first row of the first table. An empty table makes this throw,
                        // and the catch then logs the error and hides the progress bar.
                        string str = Convert.ToString(result.Tables[0].Rows[0]["Response_Message"]);
                        // A non-blank message is shown and the user is sent back to login. A blank
                        // message gets a generic unknown-error alert and the user stays on this
                        // screen.
                        if (!String.IsNullOrWhiteSpace(str))
                        {
                            await Xamarin.Forms.Shell.Current.DisplayAlert(AppResources.Alert, str, AppResources.Ok);
                            await Xamarin.Forms.Shell.Current.GoToAsync("///LoginScreen");
                        }
                        else
                        {
                            await Xamarin.Forms.Shell.Current.DisplayAlert(AppResources.Alert, AppResources.UnknownError, AppResources.Ok);
                        }
                    }
                    else
                    {
                        Xamarin.Forms.DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                    }
                    await this.progressBar.HideProgressBar();
                }
                else
                {
                    await this.progressBar.HideProgressBar();
                    Xamarin.Forms.DependencyService.Get<IMessage>().ShortAlert(AppResources.RequiredFields);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await this.progressBar.HideProgressBar();
            }
        }
        #endregion
    }
}
