/*
 * Drives the login screen: it offers password, single sign-on and biometric entry, sends either
 * credentials or an identity token to a validation API, and turns the returned data set into a
 * stored user profile. The login command and both single sign-on methods lead to LoginBtnTapped.
 * On success LoginBtnTapped runs CheckSecureStorage, BindUserProfileTable and
 * CheckBUandSaveUserDetails in that order; error replies go to CheckLoginerrorResponse. The single
 * sign-on methods put an identity token in secure storage before calling LoginBtnTapped.
 * RefreshAppData snapshots local order data, wipes user records and logs in again, and static
 * flags record which login route is in use for every instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using NortaTro.Dependencies;
using Xamarin.Essentials;
using NortaTro.PopupScreens;
using Newtonsoft.Json;
using NortaTro.Common;
using NortaTro.BOs;
using System.Security.Claims;
using NortaTro.Enums;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Inherits the UserID, Password, EmailID, LoginID, Count, EPatternError and Show*Login members
    /// that this class reads and sets throughout the login flow.
    /// </summary>
    public class LoginScreenViewModel : Models.LoginModel
    {
        /// <summary>
        /// Shared by every login path: each path shows it before a network call and hides it on
        /// both success and error, and LoginBtnTapped hides it once more at its end.
        /// </summary>
        private ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Read from the IsBiometricAuthEnrolled preference in CheckBiometricAuthType; being
        /// static, the value last read by any instance is the one kept.
        /// </summary>
        private static bool HasEnrolledForBioAuth;
        private bool _isBioAuthBtnEnabled;
        private bool _isBioAuthVisible;
        private string _biometricAuthText;
        private string _biometricLogo;
        private bool _isUserAuthLogin;
        private static string PreviousUserID = "";
        /// <summary>
        /// Counts tries per UserID. A new ID starts at 1 in LoginBtnTapped, error codes 3 and 5 add
        /// one, and the count is sent with the next password validation; it lives in this instance
        /// only, so a new screen starts empty.
        /// </summary>
        Dictionary<string, int> LoginAttempts = new Dictionary<string, int>();

        /// <summary>
        /// Static route flags shared across instances. LoggedInViaAuth0 is set true by the single
        /// sign-on methods, reset to false by the login command and restored from the stored
        /// profile in RefreshAppData; CheckSecureStorage uses both flags to pick the value that
        /// becomes DBKey.
        /// </summary>
        private static bool LoggedInViaBioAuth = false;
        private static bool LoggedInViaAuth0 = false;
        public bool IsBioAuthBtnEnabled { get => _isBioAuthBtnEnabled; set => SetProperty(ref _isBioAuthBtnEnabled, value); }
        public bool IsBioAuthVisible { get => _isBioAuthVisible; set => SetProperty(ref _isBioAuthVisible, value); }
        public string BiometricAuthText { get => _biometricAuthText; set => SetProperty(ref _biometricAuthText, value); }
        public string BiometricLogo { get => _biometricLogo; set => SetProperty(ref _biometricLogo, value); }
        public bool IsUserAuthLogin
        {
            get => _isUserAuthLogin;
            set
            {
                SetProperty(ref _isUserAuthLogin, value);
            }
        }

        /// <summary>
        /// Fetched from DependencyService in the constructor and again before each single sign-on
        /// attempt.
        /// </summary>
        public IAuthService authService;
        /// <summary>
        /// Times the taps counted by ChangeLoginType; a new one is created on the first tap of each
        /// series.
        /// </summary>
        private Stopwatch stopwatch;

        public Command UseAuth0Login { get; }
        /// <summary>
        /// Sets up the commands and the initial view state; any error is written to the exception
        /// log instead of escaping the constructor.
        /// </summary>
        public LoginScreenViewModel()
        {
            try
            {
                RightsCurrentYear = (DateTime.Now.Year).ToString() + " ";
                // CheckBiometricAuthType is async void, so the constructor carries on while it
                // reads secure storage; UserID, the e-mail fields and the biometric flags fill in
                // later.
                CheckBiometricAuthType();

                LoginBtnCommand = new Command(async (obj) =>
                {
                    // Clears the route flag so that a tap made after an earlier single sign-on
                    // runs the password validation and not the token path.
                    LoggedInViaAuth0 = false;
                    await LoginBtnTapped();
                });

                ForgotPwdCommand = new Command((obj) =>
                {
                    ForgotPwdTapped();
                });

                // False marks a normal login. RefreshAppData sets it true before logging in again,
                // and CheckBUandSaveUserDetails puts it back to false.
                Application.Current.Properties["RefreshAction"] = false;
                authService = DependencyService.Get<IAuthService>();
                // Start on the choice between both login forms; ShowAuthLoginTapped,
                // ShowZenrilinLoginTapped and GobackTapped switch between the three states.
                ShowAuthLogin = false;
                ShowZenrilinLogin = false;
                ShowBothLogin = true;
                // Count drives the triple-tap check in ChangeLoginType.
                Count = 0;
                CheckThirdpartyCommand = new Command(SigninWithJalvavia);
                ShowSSOLoginCmd = new Command(ShowAuthLoginTapped);
                ShowZenrilinLoginCmd = new Command(ShowZenrilinLoginTapped);
                GoBackCmd = new Command(GobackTapped);
                EPatternError = false;
            }
            catch (Exception erx)
            {
                ExceptionHandling.writeExceptionData(erx.ToString());
            }
        }

        /// <summary>
        /// Command handler for single sign-on. On a good result it sets LoggedInViaAuth0, stores
        /// the identity token under auth0identitytoken and runs LoginBtnTapped, which reads that
        /// token back. Because it is async void, callers cannot await it.
        /// </summary>
        public async void SigninWithJalvavia()
        {
            try
            {
                await progressBar.ShowProgressBar();
                authService = DependencyService.Get<IAuthService>();
                // Authenticate gets the same fixed argument on every call, the one
                // LoginUsingAuthZero passes too.
                Auth0Result result = await authService.Authenticate("t@jalvavia.com");

                if (!result.IsError)
                {
                    LoggedInViaAuth0 = true;
                    // This token is what LoginBtnTapped sends in place of a user ID and password.
                    await SecureStorage.SetAsync("auth0identitytoken", result.IdToken);
                    await LoginBtnTapped();
                }
                else
                {
                    await progressBar.HideProgressBar();
                    // A cancellation by the user logs out of the service and removes any stored
                    // identity token, so no earlier token is left for LoginBtnTapped; any other
                    // error is only logged with the name and email claims.
                    if (result.Error.Contains("UserCancel"))
                    {
                        await authService.Logout();
                        SecureStorage.Remove("auth0identitytoken");
                    }
                    else
                    {
                        ExceptionHandling.writeExceptionData("An error occured during login using Auth0 for user " + (result?.UserClaims.ToList().Find(x => x.Type == "name").Value) + " \n whose email is " + (result?.UserClaims.ToList().Find(x => x.Type == "email").Value) + " \n");
                    }
                    result = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Runs the same steps as SigninWithJalvavia but returns a Task, which lets
        /// CheckThirdPatryID await it before returning.
        /// </summary>
        public async Task LoginUsingAuthZero()
        {
            try
            {
                await progressBar.ShowProgressBar();
                authService = DependencyService.Get<IAuthService>();
                Auth0Result result = await authService.Authenticate("t@jalvavia.com");

                if (!result.IsError)
                {
                    LoggedInViaAuth0 = true;
                    await SecureStorage.SetAsync("auth0identitytoken", result.IdToken);
                    await LoginBtnTapped();
                }
                else
                {
                    await progressBar.HideProgressBar();
                    if (result.Error.Contains("UserCancel"))
                    {
                        await authService.Logout();
                        SecureStorage.Remove("auth0identitytoken");
                    }
                    else
                    {
                        ExceptionHandling.writeExceptionData("An error occured during login using Auth0 for user " + (result?.UserClaims.ToList().Find(x => x.Type == "name").Value) + " \n whose email is " + (result?.UserClaims.ToList().Find(x => x.Type == "email").Value) + " \n");
                    }
                    result = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// These three handlers each leave exactly one of ShowBothLogin, ShowZenrilinLogin and
        /// ShowAuthLogin true.
        /// </summary>
        public void ShowAuthLoginTapped()
        {
            ShowBothLogin = false;
            ShowZenrilinLogin = false;
            ShowAuthLogin = true;
        }

        public void ShowZenrilinLoginTapped()
        {
            ShowZenrilinLogin = true;
            ShowAuthLogin = false;
            ShowBothLogin = false;
        }

        public void GobackTapped()
        {
            ShowAuthLogin = false;
            ShowZenrilinLogin = false;
            ShowBothLogin = true;
        }
        /// <summary>
        /// Toggles ShowAuthLogin when three taps arrive within two seconds. Example: taps at 0.0s,
        /// 0.5s and 1.2s give Count 1, 2, 3; the stopwatch started on the first reads 1.2 seconds,
        /// so the flag flips and Count returns to 0. If the third tap comes at 2.5s nothing flips,
        /// Count stays 3, and the next tap wraps it to 1 and starts a new series.
        /// </summary>
        public void ChangeLoginType()
        {
            try
            {
                Count++;
                if (Count > 3)
                {
                    Count = 1;
                }
                if (Count == 1)
                {
                    // Start followed by Restart leaves a running stopwatch at zero.
                    stopwatch = new Stopwatch();
                    stopwatch.Start();
                    stopwatch.Restart();
                }
                if (Count == 3)
                {
                    stopwatch.Stop();
                }
                if (Count == 3)
                {
                    if (stopwatch.Elapsed.TotalSeconds < 2)
                    {
                        ShowAuthLogin = !ShowAuthLogin;
                        Count = 0;
                    }
                }
            }
            catch(Exception erx)
            {
                ExceptionHandling.writeExceptionData(erx.ToString());
            }
        }

        /// <summary>
        /// Loads the remembered UserID and email into the form and decides whether the biometric
        /// button shows. It shows only when the IsBiometricAuthEnrolled preference is true, secure
        /// storage holds a Something value and the device reports fingerprint or face. The label
        /// and icon then depend on that type and on whether the platform is iOS.
        /// </summary>
        private async void CheckBiometricAuthType()
        {
            try
            {
                // Missing keys come back as null and are replaced by empty strings, so these
                // fields are not null after these lines.
                UserID = await SecureStorage.GetAsync("UserID") ?? "";

                var email = await SecureStorage.GetAsync("Email") ?? "";

                EmailID = email;
                LoginID = email;

                HasEnrolledForBioAuth = Preferences.Get("IsBiometricAuthEnrolled", false);

                var authType = await Plugin.Fingerprint.CrossFingerprint.Current.GetAuthenticationTypeAsync();
                var BioMetricAuthType = authType;

                if (HasEnrolledForBioAuth && (await SecureStorage.GetAsync("Something") != null))
                {
                    switch (BioMetricAuthType)
                    {
                        case Plugin.Fingerprint.Abstractions.AuthenticationType.Fingerprint:
                            IsBioAuthVisible = true;
                            IsBioAuthBtnEnabled = true;
                            BiometricAuthText = Resources.AppResources.Use + " " + (Device.RuntimePlatform == "iOS" ?
                            Resources.AppResources.TouchID : Resources.AppResources.Fingerprint) + " " + Resources.AppResources.instead;
                            BiometricLogo = "round_fingerprint_black";
                            break;
                        case Plugin.Fingerprint.Abstractions.AuthenticationType.Face:
                            IsBioAuthVisible = true;
                            IsBioAuthBtnEnabled = true;
                            BiometricAuthText = Resources.AppResources.Use + " " + (Device.RuntimePlatform == "iOS" ?
                            Resources.AppResources.FaceID : Resources.AppResources.Faceauthentication) + " " + Resources.AppResources.instead;
                            BiometricLogo = "round_face_black";
                            break;
                        default:
                            IsBioAuthVisible = false;
                            IsBioAuthBtnEnabled = false;
                            break;
                    }

                }

                // When the preference is true but Something is missing, neither branch changes the
                // flags, so they keep their current values.
                if (!HasEnrolledForBioAuth)
                {
                    IsBioAuthVisible = false;
                    IsBioAuthBtnEnabled = false;
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>()
                    .ShortAlert(Resources.AppResources.Aninternalerroroccurredwhilecheckingforbiometrics);

                ExceptionHandling.writeExceptionData("An internal error occurred while checking for biometrics" + ex.ToString());
            }
        }

        /// <summary>
        /// Navigates to the forgot-password route; navigation errors are only logged.
        /// </summary>
        private async void ForgotPwdTapped()
        {
            try
            {
                await Shell.Current.GoToAsync("/ForgotPasswordScreen");
            }
            catch(Exception apc)
            {
                ExceptionHandling.writeExceptionData(apc.ToString());
            }
        }

        /// <summary>
        /// Logs in again with a stored profile so fresh server data replaces the local copy. It
        /// reuses DBKey as the password and restores the route flag from the profile, so
        /// LoginBtnTapped takes the same path as the first login. With shouldCallAPI it first
        /// records the refresh on the server; ClearSC asks for the cart to be emptied instead of
        /// kept.
        /// </summary>
        public async Task RefreshAppData(Tables.UserProfileTable user , bool shouldCallAPI , bool ClearSC = false)
        {
            try
            {
                DependencyService.Get<IMessage>().ShortAlert("Refreshing");
                await progressBar.ShowProgressBar();
                UserID = user.UserID;
                EmailID = LoginID = user.EmailAddress;
                // DBKey holds whatever CheckSecureStorage wrote: the typed password after a
                // password login, or the Something value after a single sign-on or biometric
                // login.
                Password = await SecureStorage.GetAsync("DBKey");
                LoggedInViaAuth0 = user.LoggedInAuth0;
                // These snapshots are read before WipeUserRecords runs so they can be put back
                // afterwards.
                Tables.OrderDetailsTable OrderDetails = App.Database.GetOrderDetailsTable();
               List<Tables.OrderLineItemsTable> OrderItems  = App.Database.GetOrderLineItemsTable();
                List<Tables.InteractiveDiagramItemsTable> InteractiveDiagramsParts = App.Database.GetAllInteractiveItems();

                if (shouldCallAPI)
                {
                    // The refresh date is sent as month/day/year text built from the device clock.
                    string result = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.StoreRefreshDatetime,
                           new
                           {
                               UserId = UserID,
                               Region = App.Database.GetCurrentUserDetails().BusinessUnit,
                               RefreshReqDatetime = DateTime.Now.ToString("MM/dd/yyyy")
                           }, APIType.GARDETRAMobile);

                    await progressBar.HideProgressBar();

                    try
                    {
                        // Any reply containing success, in any case, counts as accepted; any other
                        // reply only shows the refresh-failed alert and wipes nothing.
                        if (result.ToLower().Contains("success"))
                        {
                            await progressBar.ShowProgressBar();
                            SQLiteDataAccess sQLiteData = new SQLiteDataAccess();
                            // The cart is saved as it is when either line items or diagram items
                            // exist and ClearSC is false; otherwise the cart is cleared, saved
                            // empty, and the pickup preference goes back to NotSelected.
                            if((OrderItems != null && OrderItems.Count > 0 && !ClearSC) || (InteractiveDiagramsParts != null && InteractiveDiagramsParts.Count > 0 && !ClearSC)) await App.SaveCart();
                            else
                            {
                                App.Database.ClearShoppingCart(true);
                                await App.SaveCart();
                                Preferences.Remove("IspickupSupplier");
                                Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                            }
                            await progressBar.HideProgressBar();
                          // The identity token is read before the wipe and written back afterwards
                          // when non-empty, so LoginBtnTapped can still send it for a single
                          // sign-on refresh.
                          var  token = await SecureStorage.GetAsync("auth0identitytoken");

                            // ClearSC is passed through as the third argument here, while the
                            // branch without the server call passes false.
                            App.Database.WipeUserRecords(true, true,ClearSC, true);

                            if (!string.IsNullOrEmpty(token))
                            {
                                SecureStorage.Remove("auth0identitytoken");
                              await  SecureStorage.SetAsync("auth0identitytoken", token);
                            }
                            // Saved order details go back only when they existed and the cart is
                            // kept; otherwise HomePageScreen is sent a ClearWO message through
                            // MessagingCenter.
                            if (OrderDetails != null && !ClearSC) { sQLiteData.InsertOrderDetails(OrderDetails); }
                            else  MessagingCenter.Send<string>("HomePageScreen", "ClearWO");
                            // Set before the new login runs; CheckBUandSaveUserDetails resets
                            // RefreshAction to false when that login succeeds.
                            Application.Current.Properties["RefreshAction"] = true;
                            Application.Current.Properties["ClearSC"] = ClearSC;
                            await LoginBtnTapped();
                            // LoginBtnTapped hides the bar at its end, so the bar is shown again
                            // while the flyout closes, the cart count is refreshed and the app
                            // reloads.
                            await progressBar.ShowProgressBar();
                            Shell.Current.FlyoutIsPresented = false;
                            MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                            App.refresh();
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(Resources.AppResources.Error, Resources.AppResources.RefreshFailed + "," + Resources.AppResources.PleaseTryAgain, Resources.AppResources.Ok);  
                            
                        }
                    }
                    catch (Exception e)
                    {
                        ExceptionHandling.writeExceptionData("Exception occurred while storing refresh date and time" + e.ToString());
                    }
                }
                else
                {
                    // Without the server call the records are wiped and the order details and line
                    // items are put back together, only when there are line items.
                    App.Database.WipeUserRecords(true, true,false, true);
                    if (OrderDetails != null && OrderItems != null && OrderItems.Count > 0) { 
                        App.Database.InsertOrderDetails(OrderDetails);
                        App.Database.InsertOrderLineItems(OrderItems);
                    }
                    
                    Application.Current.Properties["RefreshAction"] = true;
                    await LoginBtnTapped();
                    App.refresh();
                }
            }
            catch(Exception ex)
            {
                // Any failure hides the bar, shows the refresh-failed alert and logs the error.
                await progressBar.HideProgressBar();
                await Shell.Current.DisplayAlert(Resources.AppResources.Error, Resources.AppResources.RefreshFailed + "," + Resources.AppResources.PleaseTryAgain, Resources.AppResources.Ok);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            
        }

        /// <summary>
        /// Asks the server which login route an email belongs to. The request is sent only when
        /// EmailID is not blank and EPatternError is true; otherwise an alert is shown. The reply
        /// is compared in lower case: jalvaviauser goes to single sign-on, thirdpartyuser moves to
        /// the password form with the email as LoginID, and the other known values show a message.
        /// A reply that matches none of them does nothing.
        /// </summary>
        public async Task CheckThirdPatryID()
        {

            try
            {
               
                if (string.IsNullOrWhiteSpace(EmailID)) {
                    await Shell.Current.DisplayAlert("", Resources.AppResources.EmptyEmail, Resources.AppResources.Ok);
                    return;
                }
               
                if (!EPatternError) {
                    await Shell.Current.DisplayAlert("", Resources.AppResources.EnterEmail, Resources.AppResources.Ok);
                    return;
                }

                await progressBar.ShowProgressBar();

                // The email is sent in lower case.
                string result = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Login, GARDETRA.Jalvavia.API.constants.methodNames.CheckThirdPatryID,
                   EmailID.ToLower(), APIType.SDIAPI);

                await progressBar.HideProgressBar();

                // The reply is itself a JSON string value, so it is deserialized to a plain string
                // before the comparisons.
                string res = JsonConvert.DeserializeObject<string>(result);

                // A jalvaviauser is sent straight to the single sign-on login and none of the
                // other results are checked.
                if (res.ToLower() == "jalvaviauser") {
                    await LoginUsingAuthZero();
					return;
                }

                // nonjalvaviauser gets the app-permission warning, internal error gets a short
                // toast, and invalid email gets a login-failed alert.
                if (res.ToLower() == "nonjalvaviauser") await Shell.Current.DisplayAlert(Resources.AppResources.Warning + "!", Resources.AppResources.AppPermission, Resources.AppResources.Ok);
                else if (res.ToLower() == "internal error") DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.ErrOccuredinServer);
                else if (res.ToLower() == "invalid email") await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Resources.AppResources.InvalidEmail, Resources.AppResources.Ok);
                else if (res.ToLower() == "thirdpartyuser")
                {
                    // Biometric login is switched off and the password cleared, so the user must
                    // type the password for this account.
                    ShowAuthLogin = false;
                    LoginID = EmailID;
                    IsBioAuthBtnEnabled = IsBioAuthVisible = false;
                    Password = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Writes the login keys before the profile is bound. For single sign-on the first cell of
        /// the SpecialExtra table becomes the Something value. DBKey then takes Something for
        /// single sign-on or biometric logins, or the typed password otherwise, and a password
        /// login finally stores the password as Something. Example: a password login with Password
        /// p writes DBKey p and Something p. Errors are rethrown to LoginBtnTapped.
        /// </summary>
        private async Task CheckSecureStorage(DataSet dataTable)
        {
            try
            {
                // This write has to come before DBKey is set below, since the single sign-on
                // branch reads Something back.
                if(LoggedInViaAuth0) await SecureStorage.SetAsync("Something", dataTable.Tables["SpecialExtra"].Rows[0][0].ToString());
                
                // Both branches write the same value; an existing DBKey is only removed first.
                if (await SecureStorage.GetAsync("DBKey") != null)
                {
                    SecureStorage.Remove("DBKey");
                    await SecureStorage.SetAsync("DBKey", (LoggedInViaBioAuth || LoggedInViaAuth0 ) ? await SecureStorage.GetAsync("Something"): Password);
                }
                else
                {
                    await SecureStorage.SetAsync("DBKey", (LoggedInViaBioAuth || LoggedInViaAuth0) ? await SecureStorage.GetAsync("Something") : Password);
                }
                

                if(!LoggedInViaBioAuth && !LoggedInViaAuth0) await SecureStorage.SetAsync("Something", Password);

                // Creates the local database when none exists, so the later login steps have one
                // to write the profile to.
                if (App.Database == null)
                {
                    App.Database = new SQLiteDataAccess();                    
                }
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Finishes a login only for a business unit whose lower-case form equals the single
        /// literal checked below. Any other unit hides the bar and shows the app-permission
        /// warning, and nothing is stored. On a match it saves the ID and email that
        /// CheckBiometricAuthType reads the next time this screen is built, inserts the profile,
        /// sends the push token to the server, downloads common data and saves the home store.
        /// </summary>
        private async Task CheckBUandSaveUserDetails(Tables.UserProfileTable userprofile , long expriesin , DataSet userdata)
        {
            try
            {
                if (userprofile.BusinessUnit.ToLower() == "i0w01")
                {
                    await SecureStorage.SetAsync("UserID", userprofile.UserID);
                    await SecureStorage.SetAsync("Email", userprofile.EmailAddress);
                    App.Database.InsertUserDetails(userprofile);
                    Tables.UserDictionaryTable gardetraToken = new Tables.UserDictionaryTable
                    {
                        Key = "GARDETRAToken",
                        Value = "token"
                    };
                    App.Database.InsertorUpdateUserDictionary(gardetraToken);

                    // ShouldUpdateToken stays false while the token update call runs and is set to
                    // true after it returns.
                    Application.Current.Properties["ShouldUpdateToken"] = false;
                    
                    string firebase_Token = await SecureStorage.GetAsync("firebase_token");
                    
                    // Platform is sent as the text 1, a missing or blank Firebase token as an
                    // empty string, and TokenExpdatetime carries expires_in from the login reply
                    // unchanged.
                    var tokenRequestBody = new
                    {
                        UserId = userprofile.UserID,
                        Region = userprofile.BusinessUnit,
                        Platform = "1",
                        FirebaseToken = !string.IsNullOrWhiteSpace(firebase_Token) ? firebase_Token : "",
                        TokenExpdatetime = expriesin
                    };

                    await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Login, GARDETRA.Jalvavia.API.constants.methodNames.Login_TokenUpdate, tokenRequestBody, APIType.GARDETRAMobile);
                    Application.Current.Properties["ShouldUpdateToken"] = true;

                    // Common data is downloaded on a refresh too, which has wiped what was
                    // stored.
                    await CommonDataHelper.GetCommonDataAsync();

                    Tables.UserDictionaryTable userDic = new Tables.UserDictionaryTable();
                    userDic.Key = "HomeStore";
                    // HomeStore comes from the first row of the first table; a null or blank value
                    // is stored as an empty string.
                    userDic.Value = Convert.ToString(userdata.Tables[0].Rows[0]["HOME_STORE"]);
                    userDic.Value = string.IsNullOrWhiteSpace(userDic.Value) ? "" : userDic.Value;
                    App.Database.InsertorUpdateUserDictionary(userDic);

                    // Clearing RefreshAction marks the end of a refresh started by RefreshAppData.
                    Application.Current.Properties["RefreshAction"] = false;
                    EmailID = LoginID = userprofile.EmailAddress;
                }
                else
                {
                    await progressBar.HideProgressBar();
                    await Shell.Current.DisplayAlert(Resources.AppResources.Warning + "!", Resources.AppResources.AppPermission, Resources.AppResources.Ok);
                }
            }
            catch(Exception e)
            {
                throw e;
            }
            
        }

        /// <summary>
        /// Acts on the error field of a failed login reply. Code 4 opens the change-password screen
        /// with UserID in the query. Codes 3 and 5 add one to the attempt count for UserID and show
        /// the server's description. Code 1 and invalid_grant show the description, and any other
        /// value shows a generic external-error alert. It is async void, so LoginBtnTapped does not
        /// wait for these alerts.
        /// </summary>
        private async void CheckLoginerrorResponse(Newtonsoft.Json.Linq.JObject response)
        {
            try
            {
                switch (Convert.ToString(response["error"]))
                {
                    case "4":
                        await Shell.Current.GoToAsync("//ChangePasswordScreen?id=" + UserID);
                        break;
                    case "3":
                    case "5":
                        if (LoggedInViaAuth0)
                        {
                            LoginID = EmailID;
                        }
                        // The higher count is sent by the next ValidateUserForToken call from
                        // LoginBtnTapped.
                        LoginAttempts[UserID]++;
                        await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Convert.ToString(response["error_description"]), Resources.AppResources.Ok);
                        break;
                    case "1":
                        await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Convert.ToString(response["error_description"]), Resources.AppResources.Ok);
                        break;
                    case "invalid_grant":
                        await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Convert.ToString(response["error_description"]), Resources.AppResources.Ok);
                        break;
                    default:
                        await Shell.Current.DisplayAlert(Resources.AppResources.Error, Resources.AppResources.ExternalError, Resources.AppResources.Ok);
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds the profile from the first row of the first table in the login data set and
        /// publishes part of it as side effects. The secure password goes to SecureKey, the access
        /// token to auth_token, the business unit, user ID and email to APPConstants, and the first
        /// name to the flyout. A column missing from the row makes the DataRow indexer throw, and
        /// the error is rethrown to LoginBtnTapped.
        /// </summary>
        private async Task<Tables.UserProfileTable> BindUserProfileTable(DataSet userdata , ValidateUserResponseBO response)
        {
            Tables.UserProfileTable userprofileObj = new Tables.UserProfileTable();
            try
            {
                await SecureStorage.SetAsync("SecureKey", userdata.Tables[0].Rows[0]["Session_SecurePWD"].ToString());

                // Convert.ToString turns a DBNull cell into an empty string, so absent values
                // become empty text rather than null.
                userprofileObj.BusinessUnit = Convert.ToString(userdata.Tables[0].Rows[0]["Session_BUSUNIT"]);
                APPConstants.BU = userprofileObj.BusinessUnit;
                userprofileObj.DisplayApproveOrder = false;
                userprofileObj.DisplayOrderStatus = false;
                userprofileObj.DisplayRequestorApproval = false;
                userprofileObj.EmailAddress = Convert.ToString(userdata.Tables[0].Rows[0]["Session_EMAIL"]);
                userprofileObj.FirstName = Convert.ToString(userdata.Tables[0].Rows[0]["Session_FIRSTNAME"]);
                App.AppShellVMOBj.SetUserNameOnFlyout(userprofileObj.FirstName);
                userprofileObj.IsAccptTermsandCond = true;
                userprofileObj.IsActive = true;
                // isPasswordReset is true only for Y in any case and false for DBNull, while
                // ISA_DEFAULT_SHIPTO further down must be exactly Y.
                userprofileObj.IsPasswordReset = userdata.Tables[0].Rows[0]["isPasswordReset"] != DBNull.Value ? Convert.ToString(userdata.Tables[0].Rows[0]["isPasswordReset"]).Equals("Y", StringComparison.OrdinalIgnoreCase) : false;
                userprofileObj.IsPWDExpired = false;
                userprofileObj.LastName = Convert.ToString(userdata.Tables[0].Rows[0]["Session_LASTNAME"]);
                userprofileObj.PhoneNo = Convert.ToString(userdata.Tables[0].Rows[0]["Session_PHONE"]);
                userprofileObj.SiteName = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CONAME"]);
                userprofileObj.Session_CONAME = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CONAME"]);
                userprofileObj.Type = Convert.ToString(userdata.Tables[0].Rows[0]["Session_USERTYPE"]);
                userprofileObj.UserID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_UserID"]);
                APPConstants.UserID = userprofileObj.UserID;
                APPConstants.Email = userprofileObj.EmailAddress;

                await SecureStorage.SetAsync("auth_token", response.access_token);

                userprofileObj.UserType = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SDIEMP"]);
                userprofileObj.Session_CplusDbSQL = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CplusDbSQL"]);
                userprofileObj.Session_SITEPREFIX = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SITEPREFIX"]);
                userprofileObj.Session_ITEMMODE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ITEMMODE"]);
                userprofileObj.Session_CplusDB = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CplusDB"]);
                userprofileObj.Session_SDICAT = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SDICAT"]);
                userprofileObj.Session_SEARCH3M = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCH3M"]);
                userprofileObj.Session_USESOLRSEARCH = Convert.ToString(userdata.Tables[0].Rows[0]["Session_USESOLRSEARCH"]);
                userprofileObj.Session_SEARCHORONASCO = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCHORONASCO"]);
                userprofileObj.Session_SEARCHCAPP = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCHCAPP"]);
                userprofileObj.Session_SEARCHMSC = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCHMSC"]);
                userprofileObj.Session_SEARCHIMP = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCHIMP"]);
                userprofileObj.Session_SEARCHSTAUFFER = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SEARCHSTAUFFER"]);
                userprofileObj.Session_ShowPrice = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ShowPrice"]);
                userprofileObj.Session_SITELANG = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SITELANG"]);
                userprofileObj.Session_SDIEMP = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SDIEMP"]);
                userprofileObj.Session_ISA_USER_ID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISA_USER_ID"]);
                userprofileObj.Session_TCKTDEPT = Convert.ToString(userdata.Tables[0].Rows[0]["Session_TCKTDEPT"]);
                userprofileObj.Session_ORGINSITE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ORGINSITE"]);
                userprofileObj.Session_THIRDPARTY_COMP_ID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_THIRDPARTY_COMP_ID"]);
                userprofileObj.Session_AGENTUSERID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_AGENTUSERID"]);
                userprofileObj.Session_AGENTUSERBU = Convert.ToString(userdata.Tables[0].Rows[0]["Session_AGENTUSERBU"]);
                userprofileObj.Session_SITEBU = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SITEBU"]);
                userprofileObj.Session_ISABudgetaryLimit = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISABudgetaryLimit"]);
                // These fields are not read from the data set and are always set to empty strings.
                userprofileObj.SESSION_SITE_CURRENCY = "";
                userprofileObj.Session_IOLServer = "";
                userprofileObj.Session_cplusServer = "";
                userprofileObj.Session_OrdPlacedBy = "";
                userprofileObj.Session_MULTISITEUSER = Convert.ToString(userdata.Tables[0].Rows[0]["Session_MULTISITEUSER"]);
                userprofileObj.Session_SDICAT = Convert.ToString(userdata.Tables[0].Rows[0]["Session_SDICAT"]);
                userprofileObj.Session_MobIssuing = Convert.ToString(userdata.Tables[0].Rows[0]["Session_MobIssuing"]);
                userprofileObj.Session_ACTIVEUSERS = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ACTIVEUSERS"]);
                userprofileObj.Session_WEBSITEID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_WEBSITEID"]);
                userprofileObj.Session_CARTTAXEXMPTFLAG = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CARTTAXEXMPTFLAG"]);
                userprofileObj.Session_CUSTID = Convert.ToString(userdata.Tables[0].Rows[0]["Session_CUSTID"]);
                userprofileObj.Session_MANORDNO = Convert.ToString(userdata.Tables[0].Rows[0]["Session_MANORDNO"]);
                userprofileObj.Session_ORDERPREFIX = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ORDERPREFIX"]);
                userprofileObj.Session_RFQSITE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_RFQSITE"]);
                userprofileObj.Session_ISACstVendor = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISACstVendor"]);
                userprofileObj.Session_ISACstPrice = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISACstPrice"]);
                userprofileObj.Session_ORDLNRENUM = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ORDLNRENUM"]);
                userprofileObj.Session_DeptIdN1 = Convert.ToString(userdata.Tables[0].Rows[0]["Session_DeptIdN1"]);
                userprofileObj.Session_AMAZONSEARCH = Convert.ToString(userdata.Tables[0].Rows[0]["Session_AMAZONSEARCH"]);
                userprofileObj.Session_ZEUSNOCATALOGSITE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ZEUSNOCATALOGSITE"]);
                userprofileObj.Session_ZENRILIN_SITE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ZENRILIN_SITE"]);
                userprofileObj.Session_PRODVIEW = Convert.ToString(userdata.Tables[0].Rows[0]["Session_PRODVIEW"]);
                userprofileObj.Session_PROD_DESCPREFERENCE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_PROD_DESCPREFERENCE"]);
                userprofileObj.Session_TESTMODE = Convert.ToString(userdata.Tables[0].Rows[0]["Session_TESTMODE"]);
                userprofileObj.Session_ClientLogoImagePath = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ClientLogoImagePath"]);
                userprofileObj.Session_ISACrossSiteAcc = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISACrossSiteAcc"]);
                userprofileObj.ShiptoVal = Convert.ToString(userdata.Tables[0].Rows[0]["Session_ISAShipToID"]);
                userprofileObj.IsDefaultShipto = Convert.ToString(userdata.Tables[0].Rows[0]["ISA_DEFAULT_SHIPTO"]) == "Y" ? true : false;
                userprofileObj.UserState = Convert.ToString(userdata.Tables[0].Rows[0]["Session_STATE"]);
                userprofileObj.City = Convert.ToString(userdata.Tables[0].Rows[0]["City"]);
                userprofileObj.Address1 = Convert.ToString(userdata.Tables[0].Rows[0]["Address1"]);
                userprofileObj.Address2 = Convert.ToString(userdata.Tables[0].Rows[0]["Address2"]);
                userprofileObj.Address3 = Convert.ToString(userdata.Tables[0].Rows[0]["Address3"]);
                userprofileObj.Postal_Code = Convert.ToString(userdata.Tables[0].Rows[0]["Postal_Code"]);
                userprofileObj.WAL_CONTACT_FLAG = Convert.ToString(userdata.Tables[0].Rows[0]["WAL_CONTACT_FLAG"]);
                userprofileObj.WAL_EMAIL_ID = Convert.ToString(userdata.Tables[0].Rows[0]["WAL_EMAIL_ID"]);
                userprofileObj.WAL_PHONE_NUM = Convert.ToString(userdata.Tables[0].Rows[0]["WAL_PHONE_NUM"]);
                // Records the route used; RefreshAppData later reads this back into
                // LoggedInViaAuth0.
                userprofileObj.LoggedInAuth0 = LoggedInViaAuth0;
                // The three-letter LOCATION code is mapped to a two-letter code, so USA gives US
                // and CAN gives CA; any value not listed, including an empty one, becomes US.
                string territory = Convert.ToString(userdata.Tables[0].Rows[0]["LOCATION"]);
                switch(territory)
                {
                    case "USA":
                        territory = "US";
                        break;
                    case "PRI":
                        territory = "PR";
                        break;
                    case "MEX":
                        territory = "MX";
                        break;
                    case "BRA":
                        territory = "BR";
                        break;
                    case "CAN":
                        territory = "CA";
                        break;
                    case "VEN":
                        territory = "VE";
                        break;
                    default:
                        territory = "US";
                        break;
                }
                userprofileObj.Location = territory;
                return userprofileObj;
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Runs the login for both password and single sign-on, stores the keys and the profile,
        /// and on success saves the user details.
        /// </summary>
        private async Task LoginBtnTapped()
        {
            try
            {
                // This local stopwatch hides the field of the same name and only times this login
                // for the console output.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // && binds tighter than ||, so this reads as (UserID and Password both set) or
                // LoggedInViaAuth0; a single sign-on login needs neither field.
                if (!string.IsNullOrWhiteSpace(UserID) && !string.IsNullOrWhiteSpace(Password) || LoggedInViaAuth0)
                {
                    // A first try for an ID starts its count at 1; the key is whatever UserID
                    // holds, even an empty string on a single sign-on login.
                    if (!LoginAttempts.ContainsKey(UserID))
                    {
                        LoginAttempts.Add(UserID, 1);
                    }

                    await progressBar.ShowProgressBar();

                    string APIresponse = "";

                    if (!LoggedInViaAuth0)
                    {
                        APIresponse = await APIHelper.ValidateUserForToken(UserID, Password, LoginAttempts[UserID], "");
                    }
                    else
                    {
                        // A single sign-on login sends no user ID or password and a zero attempt
                        // count, and passes the identity token stored by SigninWithJalvavia or
                        // LoginUsingAuthZero.
                        APIresponse = await APIHelper.ValidateUserForToken("", "", 0, SecureStorage.GetAsync("auth0identitytoken").Result);
                    }

                    Console.WriteLine($"Time elapsed for login API call: {stopwatch.Elapsed.TotalSeconds} seconds");

                    // These four strings are the failure results recognized from
                    // ValidateUserForToken. Internal Server Error is reported as a wrong ID or
                    // password, and the other three as a server error.
                    if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error" && APIresponse != "Internal Server Error")
                    {
                        // Any reply containing error_description is treated as a login error and
                        // passed to CheckLoginerrorResponse, which is not awaited.
                        if (APIresponse.Contains("error_description"))
                        {
                            await progressBar.HideProgressBar();

                            Newtonsoft.Json.Linq.JObject response = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(APIresponse);
                            CheckLoginerrorResponse(response);
                        }
                        else 
                        {
                            ValidateUserResponseBO apiResponse = JsonConvert.DeserializeObject<ValidateUserResponseBO>(APIresponse);

                            // userData holds a serialized DataSet, which the next three steps
                            // read.
                            DataSet userdata = JsonConvert.DeserializeObject<DataSet>(apiResponse.userData);

                            // CheckSecureStorage is awaited, so the key writes finish before
                            // the profile is bound below.
                            await CheckSecureStorage(userdata);

                            Tables.UserProfileTable userprofile = BindUserProfileTable(userdata, apiResponse).Result;

                            // For a business unit not accepted there, the keys written above stay
                            // but the profile is not inserted.
                            await CheckBUandSaveUserDetails(userprofile, apiResponse.expires_in, userdata);

                            stopwatch.Stop();
                            Console.WriteLine($"Total time taken for login: {stopwatch.Elapsed.Seconds} seconds");
                            stopwatch.Reset();
                        }
                    }
                    else
                    {
                        if (APIresponse == "Internal Server Error")
                        {
                            await progressBar.HideProgressBar();
                            await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Resources.AppResources.invalidId_Password, Resources.AppResources.Ok);
                        }
                        else
                        {
                            await progressBar.HideProgressBar();
                            await Shell.Current.DisplayAlert(Resources.AppResources.Error + "!", Resources.AppResources.ErrOccuredinServer, Resources.AppResources.Ok);
                        }
                    }

                }
                else
                {
                    // With fields missing, an ID without a password gets the invalid ID or
                    // password alert; anything else, such as an empty ID, gets the prompt to enter
                    // both.
                    if (!string.IsNullOrWhiteSpace(UserID) && string.IsNullOrWhiteSpace(Password) && !LoggedInViaAuth0)
                    {
                       await Shell.Current.DisplayAlert(Resources.AppResources.LoginFailed + "!", Resources.AppResources.invalidId_Password, Resources.AppResources.Ok);
                    }
                    else 
                    {
                       await Shell.Current.DisplayAlert("", Resources.AppResources.ZenrilinIdPass, Resources.AppResources.Ok);
                    }
                }
            }
            catch(Exception ex)
            {
                // On any exception the bar is hidden and a generic alert shown, and when a
                // database exists WipeUserRecords runs before the error is logged.
                await progressBar.HideProgressBar();
                await Shell.Current.DisplayAlert(Resources.AppResources.Error, Resources.AppResources.UnknownError, Resources.AppResources.Ok);
                if(App.Database != null)
                {
                    App.Database.WipeUserRecords(true, true);
                }
                ExceptionHandling.writeExceptionData(ex.ToString());   
            }
            // Runs after the try or the catch completes, so the bar is hidden on every path that
            // reaches the end of this method.
            await progressBar.HideProgressBar();
        }
    }
}
