using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.ViewModels;
using NortaTro.Resources;
using SQLite;
using static NortaTro.App;
using NortaTro.Dependencies;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Linq;
using Newtonsoft.Json;
using Plugin.BreachDetector;
using System.Diagnostics;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingScreen : ContentPage
    {
        public bool isrefresh;
        public bool AnyErrorOccurred;
        public ProgressBarView progressBar = new ProgressBarView();
        public LoadingScreen()
        {
            try
            {
                InitializeComponent();
                var isJailbroken = CrossBreachDetector.Current.IsRooted();
                if (Device.RuntimePlatform == "iOS" && isJailbroken.Value)
                {
                    SecureStorage.RemoveAll();
                    Application.Current.Properties.Clear();
                    if (System.IO.File.Exists(APPConstants.DatabasePath))
                    {
                        SQLiteDataAccess.database = null;
                        App.Database = null;
                        System.IO.File.Delete(APPConstants.DatabasePath);
                    }
                    DisplayAlert(AppResources.Warning, AppResources.SecurityCompromised, AppResources.Ok);

                }
                else
                {
                    MessagingCenter.Subscribe<string, double>(this, "Progress", async (sender, arg) =>
                    {
                        await progressbar.ProgressTo(arg, 250, Easing.Linear);
                    });
                    InitializeApplication();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while checking jailbreak/root: {0}", ex), false);
            }
        }

        private async void InitializeApplication()
        {
            try
            {
                await progressBar.HideProgressBar();

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                UserProfileTable userprofileObj = new UserProfileTable();
                if (VersionTracking.IsFirstLaunchForCurrentVersion && await SecureStorage.GetAsync("previousVersion") != VersionTracking.CurrentVersion && App.IsAndroidFirstlaunch)
                {
                    try
                    {
                        if ((!Application.Current.Properties.ContainsKey("SCLogin")) || (Application.Current.Properties.ContainsKey("SCLogin") && !Convert.ToBoolean(Application.Current.Properties["SCLogin"])))
                        {
                            //Fresh reinstall
                            await FirstLaunchCheck();
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(string.Format("Exception occurred while clearing secure storage{0}", ex), false);
                    }

                    Application.Current.Properties["SCLogin"] = false;
                }

                await SecureStorage.SetAsync("previousVersion", VersionTracking.CurrentVersion);

                var dbKey = await SecureStorage.GetAsync("DBKey");
                if (dbKey != null)
                {
                    if (App.Database == null)
                    {
                        Database = new SQLiteDataAccess();
                    }
                    userprofileObj = App.Database?.GetCurrentUserDetails();
                    AppShellVMOBj.SetUserNameOnFlyout(userprofileObj?.FirstName);
                }
                else
                {
                    userprofileObj = null;
                }

                AnyErrorOccurred = false;

                if (dbKey == null && System.IO.File.Exists(APPConstants.DatabasePath))
                {
                    System.IO.File.Delete(APPConstants.DatabasePath);
                }

                LoginScreenViewModel loginScreenVMObj = new LoginScreenViewModel();
                if (Preferences.ContainsKey("GARDETRAToken"))
                {
                    string gardetraToken = Preferences.Get("GARDETRAToken", "");
                    string tokenstring = gardetraToken != null && !string.IsNullOrWhiteSpace(gardetraToken) ? gardetraToken : "";
                    if (App.Database?.GetCurrentUserDetails() != null
                       && tokenstring != "token")
                    {
                        if (App.Database?.GetCurrentUserDetails() != null)
                        {
                            await loginScreenVMObj.RefreshAppData(Database?.GetCurrentUserDetails(), false, false);
                        }
                        isrefresh = true;
                    }
                }

                var serverconfigString = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.Mobile_GetConfigurations, Device.RuntimePlatform == "Android" ? "Android" : "iOS", APIType.GARDETRAMobile, true);
                try
                {
                    if (!serverconfigString.ToLower().Contains("error"))
                    {
                        AppConfigTable serverconfigs = JsonConvert.DeserializeObject<AppConfigTable>((JsonConvert.DeserializeObject<String>(serverconfigString)));


                        string appversion = VersionTracking.CurrentVersion;
                        if (Device.RuntimePlatform == "Android")
                        {
                            appversion = appversion.Substring(0, 3);
                        }
                        bool previousIsPRODDB = Preferences.Get("IsPRODDB", true);
                        Preferences.Set("IsPRODDB", serverconfigs.IsPRODDB);
                        Application.Current.Properties["NonCatalogFilePath"] = serverconfigs.NonCatalogFilePath;
                        APPConstants.ClientId = DecryptString("PLACEHOLDER_KEY_32_CHARACTERS___", serverconfigs.Client_ID);
                        APPConstants.Domain = DecryptString("PLACEHOLDER_KEY_32_CHARACTERS___", serverconfigs.SSO_Domain);
                        if (appversion != serverconfigs.AppVersion)
                        {
                            //APP is not latest version
                            await DisplayAlert(AppResources.UpdateAvailable + "!", AppResources.UpdateAlertText, AppResources.Ok);
                            DependencyService.Get<IAppRating>().RateApp();
                            await progressbar.ProgressTo(1, 250, Easing.Linear);
                            return;
                        }
                        else
                        {
                            await progressbar.ProgressTo(0.2, 250, Easing.Linear);
                            if (!serverconfigs.IsPRODDB)
                            {
                                await DisplayAlert(AppResources.Warning, AppResources.TestDBWarning + ".", AppResources.Ok);
                            }
                            if (serverconfigs.IsPRODDB != previousIsPRODDB)
                            {
                                App.Database?.WipeUserRecords(false, true, false, true);
                            }

                            await progressbar.ProgressTo(0.35, 250, Easing.Linear);
                        }

                    }
                    else
                    {
                        ExceptionHandling.writeExceptionData("Couldn't retreive version info in loading screen", false);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(string.Format("Exception occurred while checking for version/PROD DB: {0}", ex), false);
                }
                if (userprofileObj == null || string.IsNullOrWhiteSpace(userprofileObj.UserID))
                {
                    await progressbar.ProgressTo(1, 250, Easing.Linear);
                    await Shell.Current.GoToAsync("//LoginScreen", true);
                }
                else
                {
                    APPConstants.UserID = userprofileObj.UserID;
                    await SecureStorage.SetAsync("UserID", userprofileObj.UserID);
                    await SecureStorage.SetAsync("Email", userprofileObj.EmailAddress);
                    APPConstants.BU = userprofileObj.BusinessUnit;
                    Console.WriteLine($"Time taken for loading stuff: {stopWatch.Elapsed.Seconds} seconds");
                    await CommonDataHelper.GetCommonDataAsync();
                    stopWatch.Stop();
                    Console.WriteLine($"Total time taken for loading screen: {stopWatch.Elapsed.Seconds} seconds");
                    stopWatch.Reset();
                }

                isrefresh = false;
            }
            catch (TaskCanceledException except)
            {
                ExceptionHandling.writeExceptionData(except.ToString(), false);
                var retry = await DisplayAlert(AppResources.Alert, AppResources.ErrorWhileFetchingData + "\n" + AppResources.CloseAppfromRecents, AppResources.Ok, AppResources.Cancel);

                if (retry)
                {
                    InitializeApplication();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(AppResources.Error, AppResources.ReopenApp, AppResources.Ok);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        // Syntax: DecryptString({key of 32 bytes}, {encrypted string})
        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader((Stream)cryptoStream))
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }

        public async Task FirstLaunchCheck()
        {
            try
            {
                ExceptionHandling.writeExceptionData("Entered current version reinstall storage clear block", true);
                var firebaseToken = await SecureStorage.GetAsync("firebase_token");
                if (System.IO.File.Exists(APPConstants.DatabasePath))
                {
                    SQLiteDataAccess.database = null;
                    App.Database = null;
                    System.IO.File.Delete(APPConstants.DatabasePath);
                }
                SecureStorage.RemoveAll();
                if (!string.IsNullOrWhiteSpace(firebaseToken))
                {
                    await SecureStorage.SetAsync("firebase_token", firebaseToken);
                }
                App.IsAndroidFirstlaunch = false;
            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while clearing secure storage{0}", ex), false);
            }
        }

        public async void ValidateTALRITIA()
        {
            try
            {
                var loginService = new LoginService();
                var startUrl = new Uri("https://sso.example/home/app/placeholder-app-id/placeholder-link-id");

                var authResult = await WebAuthenticator.AuthenticateAsync(new Uri(loginService.BuildAuthenticationUrl()), startUrl);
                JwtSecurityToken jsonToken = loginService.ParseAuthenticationResult(authResult);

                Claim givenName = jsonToken.Claims.FirstOrDefault(claim => claim.Type == "given_name");
                Claim name = jsonToken.Claims.FirstOrDefault(claim => claim.Type == "name");
                Claim emailAddress = jsonToken.Claims.FirstOrDefault(claim => claim.Type == "preferrred_username");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
