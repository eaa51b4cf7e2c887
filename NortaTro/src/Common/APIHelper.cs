/*
 * Sends the app's requests to a backend over HTTP and turns each outcome into a string: either the
 * response body or a fixed marker such as "Error", "Server Error", "Internet Error" or
 * "Unauthorized Error". CallAPIAsync hands iOS background calls to a platform service and
 * everything else to SendAPIAsync. SendAPIAsync reads the stored token and current user, wraps the
 * payload in an envelope carrying module and method ids, and asks SetApiURl to pick the endpoint
 * and set auth headers on a shared client before posting. Failures are sorted by exception type
 * into toasts, dialogs, user-approved retries back through CallAPIAsync, or a forced sign-out.
 * Methods listed in NonNeedModules get the same handling silently; a second client runs a parallel
 * analytics path, and token login and connectivity toasts complete the set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using constants = GARDETRA.Jalvavia.API.constants;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
namespace NortaTro.Common
{
    /// <summary>
    /// Every member except the analytics pair is static, so the two HttpClient instances and their
    /// default headers are shared by every caller in the process.
    /// </summary>
    public class APIHelper
    {
        /// <summary>
        /// Main shared client. The timeout is fixed once, when the type is first used: 150 seconds
        /// if a cellular profile is present without WiFi, otherwise 130. Later network changes do
        /// not alter it. The base address comes from the NORTATRO_API_URL environment variable, or
        /// a built-in default when it is unset. Relative paths from SetApiURl and "token" resolve
        /// against that base.
        /// </summary>
        readonly static HttpClient _httpClient = new HttpClient(App.handler) { Timeout = Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Cellular) && !Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ? TimeSpan.FromSeconds(150) : TimeSpan.FromSeconds(130), BaseAddress = new Uri(Environment.GetEnvironmentVariable("NORTATRO_API_URL") ?? "http://203.0.113.10:8090/JalvaviaPRODNew/", UriKind.RelativeOrAbsolute) };
        /// <summary>
        /// Second client, built with the same timeout and base-address rules, used only by the
        /// analytics path. SetApiURl writes headers to it only for the GARDETRASecure type.
        /// </summary>
        readonly static HttpClient httpClient = new HttpClient(App.handler) { Timeout = Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Cellular) && !Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ? TimeSpan.FromSeconds(150) : TimeSpan.FromSeconds(130), BaseAddress = new Uri(Environment.GetEnvironmentVariable("NORTATRO_API_URL") ?? "http://203.0.113.10:8090/JalvaviaPRODNew/", UriKind.RelativeOrAbsolute) };
        static JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// Methods whose failures must stay invisible to the user. For these, the error branches
        /// skip every toast, dialog, retry prompt and the no-internet popup, but still return the
        /// same marker strings. Logging still happens wherever a branch logs.
        /// </summary>
        static constants.methodNames[] NonNeedModules = { constants.methodNames.InsertLogsExeption, constants.methodNames.SendAnalytics, constants.methodNames.Menu_SearchSuggestions };
        /// <summary>
        /// IsbackGroundCall defaults to true, so the retry calls inside the Send methods also take
        /// the background route on iOS. Any exception that escapes is logged, and the caller then
        /// gets an empty string rather than one of the marker strings.
        /// </summary>
        public static async Task<string> CallAPIAsync(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype, bool IsbackGroundCall = true)
        {
            string Response = "";
            try
            {
                // Both operands are plain bools, so the non-short-circuit & gives the same result
                // as &&. The platform service is used only when the platform is iOS and the caller
                // asked for a background call.
                if (Device.RuntimePlatform == "iOS" & IsbackGroundCall)
                {
                    Response = await DependencyService.Get<Dependencies.IBackgroundThreadAPICall>().BackgroundAPICall(modulename, methodname, apiparameter, apitype);
                }
                else
                {
                    Response = await SendAPIAsync(modulename, methodname, apiparameter, apitype);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Response;
        }
        /// <summary>
        /// Maps the API type to a relative path and, as a side effect, writes UserName and Bearer
        /// headers onto the shared clients. It therefore has to run after the caller clears those
        /// headers. A missing user id or token throws inside the try, and that exception is logged
        /// rather than raised. The path assigned just before is still returned. For example,
        /// GARDETRAFile with an empty UserID returns "api/GARDETRAFile/upload" with no auth headers
        /// set. An unknown type returns "".
        /// </summary>
        public static string SetApiURl(APIType apitype, string usertoken, UserProfileTable userprofile, constants.moduleNames modulename)
        {
            string api_url = "";
            try
            {
                switch (apitype)
                {
                    // This endpoint gets no user or token headers at all.
                    case APIType.SDIAPI:
                        api_url = "api/SDIAPI/messageInterface";
                        break;
                    // The upload endpoint requires both a UserName header and a bearer token.
                    case APIType.GARDETRAFile:
                        api_url = "api/GARDETRAFile/upload";
                        // UserID is checked with IsNullOrEmpty while the token is checked with
                        // IsNullOrWhiteSpace, so a whitespace-only user id still passes. A null
                        // userprofile throws a NullReferenceException here, which the catch below
                        // logs.
                        if (!string.IsNullOrEmpty(userprofile.UserID))
                        {
                            _httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                        }
                        else
                            throw new Exception("User ID not Found");
                        if (!string.IsNullOrWhiteSpace(usertoken))
                        {
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                        }
                        else
                            throw new Exception("User Token Not Found");
                        break;
                    // The mobile interface needs no UserName header. It needs a token for every
                    // module except Mobile, so Mobile-module calls go out without an Authorization
                    // header.
                    case APIType.GARDETRAMobile:
                        api_url = "api/GARDETRAMobile/messageInterface";
                        if (modulename != constants.moduleNames.Mobile)
                        {
                            if (!string.IsNullOrWhiteSpace(usertoken))
                            {
                                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                            }
                            else
                                throw new Exception("User Token Not Found");
                        }
                        break;
                    // Same header rules as the file upload: user id first, then the token. If the
                    // user id check throws, the token check is never reached.
                    case APIType.GARDETRAMobileSecure:
                        api_url = "api/GARDETRAMobileSecure/messageInterface";
                        if (!string.IsNullOrEmpty(userprofile.UserID))
                        {
                            _httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                        }
                        else
                            throw new Exception("User ID not Found");
                        if (!string.IsNullOrWhiteSpace(usertoken))
                        {
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                        }
                        else
                            throw new Exception("User Token Not Found");
                        break;
                    // This is the only type that also writes headers on the analytics client, so
                    // both clients carry the user and token afterward.
                    case APIType.GARDETRASecure:
                        api_url = "api/GARDETRASecure/messageInterface";
                        if (!string.IsNullOrEmpty(userprofile.UserID))
                        {
                            _httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                            httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                        }
                        else
                        {
                            throw new Exception("User ID not Found");
                        }

                        if (!string.IsNullOrWhiteSpace(usertoken))
                        {
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                        }
                        else
                        {
                            throw new Exception("User Token Not Found");
                        }
                        break;
                    // Same rules as the secure mobile type, with headers written only on the main
                    // client.
                    case APIType.GARDETRATimeout:
                        api_url = "api/GARDETRATimeout/messageInterface";
                        if (!string.IsNullOrEmpty(userprofile.UserID))
                        {
                            _httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                        }
                        else
                        {
                            throw new Exception("User ID not Found");
                        }

                        if (!string.IsNullOrWhiteSpace(usertoken))
                        {
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                        }
                        else
                        {
                            throw new Exception("User Token Not Found");
                        }
                        break;
                    // Same rules again, main client only.
                    case APIType.GARDETRASecureAsync:
                        api_url = "api/GARDETRASecureAsync/messageInterface";
                        if (!string.IsNullOrEmpty(userprofile.UserID))
                        {
                            _httpClient.DefaultRequestHeaders.Add("UserName", userprofile.UserID);
                        }
                        else
                        {
                            throw new Exception("User ID not Found");
                        }

                        if (!string.IsNullOrWhiteSpace(usertoken))
                        {
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", usertoken);
                        }
                        else
                        {
                            throw new Exception("User Token Not Found");
                        }
                        break;
                    // Reached for any enum value not listed above. The throw is logged, and the
                    // caller receives an empty path.
                    default:
                        throw new Exception("Unknown API Type");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return api_url;
        }
        /// <summary>
        /// Core request path. It checks connectivity, builds the envelope, sets headers and posts
        /// under a lock, then interprets the status and body. All exceptions are mapped to marker
        /// strings, and retries re-enter through CallAPIAsync. Every path returns a string, so
        /// callers must test for the markers before treating the result as a body.
        /// </summary>
        public static async Task<string> SendAPIAsync(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype)
        {
            try
            {
                // Timing starts before the connectivity check and token read, so the logged time
                // includes those steps, not only the HTTP round trip.
                Stopwatch stopWatch = new Stopwatch(); stopWatch.Start();
                // Without internet access, no request is attempted, and the popup helper decides
                // what to show and what marker to return.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    string serviceurl = string.Empty;
                    UserProfileTable userprofile = new UserProfileTable();
                    string jsonstring = string.Empty;
                    // May return null when no token is stored. SetApiURl then throws internally
                    // for every type that needs a token, and the request is still posted without
                    // one.
                    string tokenkey = await SecureStorage.GetAsync("auth_token");
                    // When no database is open, a freshly constructed UserProfileTable is used
                    // instead. Its UserID decides whether the user-id checks in SetApiURl pass.
                    if (App.Database != null)
                    {
                        userprofile = App.Database.GetCurrentUserDetails();
                    }
                    // A string parameter is treated as already-serialized JSON and passed through
                    // unchanged; anything else is serialized here. This avoids encoding a prepared
                    // JSON string a second time.
                    if (!(apiparameter is string))
                    {
                        jsonstring = JsonConvert.SerializeObject(apiparameter);
                    }
                    else
                    {
                        jsonstring = (string)apiparameter;
                    }
                    // Outer envelope. The inner JSON becomes the string value of modelObject, so
                    // it is escaped inside the outer document rather than nested as an object. The
                    // enum ids are sent as decimal strings: a module whose value is 7 is sent as
                    // "7". intPlatform is always "1".
                    jsonstring = JsonConvert.SerializeObject(new { intModuleId = Convert.ToString((int)modulename), intMethodId = Convert.ToString((int)methodname), UserID = APPConstants.UserID, modelObject = jsonstring, intPlatform = "1" });
                    Console.WriteLine("Calling " + methodname.ToString() + " method");

                    Task<HttpResponseMessage> request;
                    // The header clear, the SetApiURl header writes and the start of the post
                    // happen together under the lock. Another caller therefore cannot clear or
                    // replace headers between this call's setup and its send. Only starting
                    // PostAsync is inside the lock, because C# does not allow await inside a lock.
                    lock (_httpClient)
                    {
                        _httpClient.DefaultRequestHeaders.Accept.Clear();
                        // Clearing first stops the UserName header from a previous call being
                        // joined by a second value when SetApiURl adds it again.
                        _httpClient.DefaultRequestHeaders.Clear();
                        serviceurl = SetApiURl(apitype, tokenkey, userprofile, modulename);
                        request = _httpClient.PostAsync(serviceurl, new StringContent(jsonstring, Encoding.UTF8, "application/json"));
                    }
                    // The response is awaited outside the lock, so other callers can set up their
                    // own requests while this one is in flight.
                    var httpResponse = await request;
                    // A 401 signs the user out: it shows an alert, wipes the local user records,
                    // rebuilds the shell, and resets the supplier preference to NotSelected before
                    // returning the marker.
                    if (httpResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, "Session expired, please login again", AppResources.Ok);
                        App.Database.WipeUserRecords(true, true, false, true);
                        Application.Current.MainPage = new AppShell();
                        Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                        return "Unauthorized Error";
                    }
                    // Only 2xx responses reach the body check below. Everything else falls to the
                    // error-body branch.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        Console.WriteLine(string.Format("Time Taken for {0} is {1} seconds", Convert.ToString(methodname), stopWatch.Elapsed.TotalSeconds));
                        using (var stream = await httpResponse.Content.ReadAsStreamAsync())
                        using (var reader = new StreamReader(stream))
                        {
                            var contents = reader.ReadToEnd();
                            try
                            {
                                // A 2xx body can still report token expiry. A body containing both
                                // "ReasonPhrase" and "Token Expired" triggers the same wipe and
                                // shell reset as a 401, but with a toast instead of a dialog, and
                                // returns "Server Error" instead of the body.
                                if (contents.Contains("ReasonPhrase") && contents.Contains("Token Expired"))
                                {
                                    App.Database.WipeUserRecords(true, true, false, true);
                                    Application.Current.MainPage = new AppShell();
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.LoginTokenExpired);
                                    return "Server Error";
                                }
                                else
                                {
                                    return contents;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception from the expiry handling is logged here, and the
                                // call returns "Error" rather than the body.
                                ExceptionHandling.writeExceptionData(string.Format("Error occurred while deserializing response: {0}", ex), false);
                                return "Error";
                            }
                        }
                    }
                    else
                    {
                        // For a non-2xx status, a body containing "error_description" is returned
                        // raw so the caller can read the server's message. Any other body is
                        // replaced by "Server Error", with a toast unless the method is in
                        // NonNeedModules.
                        var contents = await httpResponse.Content.ReadAsStringAsync();
                        if (contents.Contains("error_description"))
                        {
                            return contents;
                        }
                        else if (!NonNeedModules.Contains(methodname))
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccuredInTheServer);
                        return "Server Error";
                    }
                }
                else
                {
                    // The popup helper always returns "Internet Error".
                    return await ShowNoConnectionPoup(methodname);
                }
            }
            catch (SocketException se)
            {
                ExceptionHandling.writeExceptionData(se.ToString(), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SocketException);
                }
                return "Error";
            }
            catch (HttpRequestException httpe)
            {
                if (!NonNeedModules.Contains(methodname))
                {
                    var Exception = httpe.InnerException as WebException;

                    if (Exception != null && Exception.Status == WebExceptionStatus.TrustFailure ||
                        httpe.InnerException is AuthenticationException)
                    {
                        App.RemoveUserforInvalidCertificate();
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.NetworkConnectionLost);
                    }
                }
                return "Error";
            }
            catch (System.TimeoutException TimeOutEx)
            {
                var response = "Error";
                try
                {
                    if (!NonNeedModules.Contains(methodname))
                    {
                        if (TimeOutEx.InnerException is OperationCanceledException || TimeOutEx.InnerException is TaskCanceledException)
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, "Network error occurred, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                            {
                                // The retry returns whatever CallAPIAsync produces, including ""
                                // if it throws.
                                response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                            }
                            return response;
                        }
                        else
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, "Server is taking too long to respond, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                            {
                                response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                            }
                            return response;
                        }
                    }
                }
                catch (Exception Ex)
                {
                    ExceptionHandling.writeExceptionData(Ex.ToString(), false);
                }
                return response;
            }
            catch (TaskCanceledException cancelExcp)
            {
                var response = "Error";
                ExceptionHandling.writeExceptionData(string.Format("Entered task cancelled exception block: {0}", cancelExcp), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    if (cancelExcp.InnerException is AuthenticationException)
                    {
                        App.RemoveUserforInvalidCertificate();
                    }
                    else
                    {
                        if (await Shell.Current.DisplayAlert(AppResources.Alert, "Network error occurred, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                        {
                            response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                        }
                    }
                }
                return response;
            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnexInternalError, AppResources.Ok);
                }
                return "Error";
            }
        }

        /// <summary>
        /// Connectivity event handler that only shows toasts. A red toast appears for any state
        /// other than full internet access, and a green one when internet access returns. Only the
        /// loss branch is wrapped in a try, so a failure showing the online toast propagates to the
        /// event source.
        /// </summary>
        public static void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess != NetworkAccess.Internet)
            {
                try
                {
                    // The Message property set in the initializer runs after the constructor, so
                    // it replaces the constructor's text.
                    ToastConfig offlinetoast = new ToastConfig("Connection lost")
                    {
                        BackgroundColor = System.Drawing.Color.Red,
                        Duration = TimeSpan.FromSeconds(2),
                        MessageTextColor = System.Drawing.Color.White,
                        Message = "Conneciton lost"
                    };
                    UserDialogs.Instance.Toast(offlinetoast);
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(string.Format("Error cancelling http request in App.xaml.cs in connectivity changed method{0}", ex.ToString()), false);
                }
            }
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                ToastConfig onlinetoast = new ToastConfig("You're back online")
                {
                    BackgroundColor = System.Drawing.Color.Green,
                    Duration = TimeSpan.FromSeconds(2),
                    MessageTextColor = System.Drawing.Color.White,
                    Message = "You're back online"
                };
                UserDialogs.Instance.Toast(onlinetoast);
            }
        }

        /// <summary>
        /// Posts a form-encoded password-grant request to "token" under the main client's base
        /// address. This call takes no lock and does not touch the default headers. Every path
        /// inside the try returns, so the dialog and "Error" at the end are reached only after an
        /// exception.
        /// </summary>
        public static async Task<string> ValidateUserForToken(string username, string password, int failedcount, string auth0idtoken = "")
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var serviceurl = "token";
                    // The username is sent twice, once as the grant's username and once as the
                    // failed-attempt name. The failure count is sent as its decimal string.
                    var parameters = new List<KeyValuePair<string, string>>
                 {
                     new KeyValuePair<string, string>("username", username),
                     new KeyValuePair<string, string>("password", password),
                     new KeyValuePair<string, string>("failureAttemptCount", Convert.ToString(failedcount)),
                     new KeyValuePair<string, string>("failureAttemptUname", username),
                   new KeyValuePair<string, string>("grant_type", "password"),
                     new KeyValuePair<string, string>("accessMode", "1"),
                     new KeyValuePair<string, string>("authToken", auth0idtoken),
                 };

                    var httpResponseToken = new FormUrlEncodedContent(parameters);
                    var response = await _httpClient.PostAsync(serviceurl, httpResponseToken);
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    {
                        // A success returns the raw body, which the caller parses for the token.
                        if (response.IsSuccessStatusCode)
                        {
                            return reader.ReadToEnd();
                        }
                        else if (response.ReasonPhrase.Contains("Internal Server Error"))
                        {
                            return "Internal Server Error";
                        }
                        else
                        {
                            string responsestring = reader.ReadToEnd();
                            // Other failures return the body only when it carries an
                            // error_description. Otherwise the user gets a toast, and the call
                            // returns "Server Error".
                            if (responsestring.Contains("error_description"))
                            {
                                return responsestring;
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.SerError);
                                return "Server Error";
                            }
                        }
                    }
                }
                else
                {
                    // When offline, the user gets a toast and no request is sent. Unlike the API
                    // path, this shows no popup.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.CheckInternetConn);
                    return "Internet Error";
                }
            }
            catch (Exception ex)
            {
                // The exception text is appended to the message directly, with no separator.
                ExceptionHandling.writeExceptionData("Error occurred while validating the user token" + ex.ToString(), false);
            }
            await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnexInternalError, AppResources.Ok);
            return "Error";
        }

        /// <summary>
        /// Instance counterpart of CallAPIAsync. On iOS it always takes the background route,
        /// because there is no flag to opt out. Elsewhere it uses the analytics sender, and it
        /// returns "" if an exception escapes.
        /// </summary>
        public async Task<string> CallAnalyticsAPIAsync(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype)
        {
            string Response = "";
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    Response = await DependencyService.Get<Dependencies.IBackgroundThreadAPICall>().BackgroundAPICall(modulename, methodname, apiparameter, apitype);
                }
                else
                {
                    Response = await SendAnalyticsAPIAsync(modulename, methodname, apiparameter, apitype);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return Response;
        }

        /// <summary>
        /// Mirrors SendAPIAsync on the second client, with these differences: there is no lock,
        /// headers are cleared before the token is read, and SetApiURl runs before serialization.
        /// Because SetApiURl writes this client's headers only for GARDETRASecure, other types post
        /// from here with cleared headers. Retries from the error branches go through CallAPIAsync
        /// on the main client, not back through this method.
        /// </summary>
        public async Task<string> SendAnalyticsAPIAsync(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype)
        {
            try
            {
                Stopwatch stopWatch = new Stopwatch(); stopWatch.Start();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Clearing here, outside any lock, relies on callers not sharing this client
                    // at the same moment.
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Clear();
                    string serviceurl = string.Empty;
                    UserProfileTable userprofile = new UserProfileTable();
                    string jsonstring = string.Empty;
                    string tokenkey = await SecureStorage.GetAsync("auth_token");
                    if (App.Database != null)
                    {
                        userprofile = App.Database.GetCurrentUserDetails();
                    }
                    // Called before the payload is built, so a missing token or user id is logged
                    // before serialization. The post goes ahead regardless.
                    serviceurl = SetApiURl(apitype, tokenkey, userprofile, modulename);
                    if (!(apiparameter is string))
                    {
                        jsonstring = JsonConvert.SerializeObject(apiparameter);
                    }
                    else
                    {
                        jsonstring = (string)apiparameter;
                    }
                    // Same envelope layout as the main path, so the server receives identical
                    // fields whichever client sends the request.
                    jsonstring = JsonConvert.SerializeObject(new { intModuleId = Convert.ToString((int)modulename), intMethodId = Convert.ToString((int)methodname), UserID = APPConstants.UserID, modelObject = jsonstring, intPlatform = "1" });
                    var httpResponse = await httpClient.PostAsync(serviceurl, new StringContent(jsonstring, Encoding.UTF8, "application/json"));
                    // 401 and token-expiry handling match the main path: local records are wiped
                    // and the shell is rebuilt.
                    if (httpResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, "Session expired, please login again", AppResources.Ok);
                        App.Database.WipeUserRecords(true, true, false, true);
                        Application.Current.MainPage = new AppShell();
                        Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                        return "Unauthorized Error";
                    }
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        Console.WriteLine(string.Format("Time Taken for {0} is {1} seconds", Convert.ToString(methodname), stopWatch.Elapsed.TotalSeconds));
                        using (var stream = await httpResponse.Content.ReadAsStreamAsync())
                        using (var reader = new StreamReader(stream))
                        {
                            var contents = reader.ReadToEnd();
                            try
                            {
                                if (contents.Contains("ReasonPhrase") && contents.Contains("Token Expired"))
                                {
                                    App.Database.WipeUserRecords(true, true, false, true);
                                    Application.Current.MainPage = new AppShell();
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.LoginTokenExpired);
                                    return "Server Error";
                                }
                                else
                                {
                                    return contents;
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandling.writeExceptionData(string.Format("Error occurred while deserializing response: {0}", ex), false);
                                return "Error";
                            }
                        }
                    }
                    else
                    {
                        // Non-2xx handling matches the main path: a body with error_description is
                        // returned raw, and anything else becomes "Server Error".
                        var contents = await httpResponse.Content.ReadAsStringAsync();
                        if (contents.Contains("error_description"))
                        {
                            return contents;
                        }
                        else if (!NonNeedModules.Contains(methodname))
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccuredInTheServer);
                        return "Server Error";
                    }
                }
                else
                {
                    // Offline handling shares the popup helper with the main path.
                    return await ShowNoConnectionPoup(methodname);
                }
            }
            catch (SocketException se)
            {
                ExceptionHandling.writeExceptionData(se.ToString(), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SocketException);
                }
                return "Error";
            }
            catch (HttpRequestException httpe)
            {
                // Same certificate-versus-network split as the main path, with the same operator
                // grouping.
                if (!NonNeedModules.Contains(methodname))
                {
                    var Exception = httpe.InnerException as WebException;

                    if (Exception != null && Exception.Status == WebExceptionStatus.TrustFailure ||
                        httpe.InnerException is AuthenticationException)
                    {
                        App.RemoveUserforInvalidCertificate();
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.NetworkConnectionLost);
                    }
                }
                return "Error";
            }
            catch (System.TimeoutException TimeOutEx)
            {
                var response = "Error";
                try
                {
                    if (!NonNeedModules.Contains(methodname))
                    {
                        if (TimeOutEx.InnerException is OperationCanceledException || TimeOutEx.InnerException is TaskCanceledException)
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, "Network error occurred, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                            {
                                response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                            }
                            return response;
                        }
                        else
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, "Server is taking too long to respond, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                            {
                                response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                            }
                            return response;
                        }
                    }
                }
                catch (Exception Ex)
                {
                    ExceptionHandling.writeExceptionData(Ex.ToString(), false);
                }
                return response;
            }
            catch (TaskCanceledException cancelExcp)
            {
                var response = "Error";
                ExceptionHandling.writeExceptionData(string.Format("Entered task cancelled exception block: {0}", cancelExcp), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    if (cancelExcp.InnerException is AuthenticationException)
                    {
                        App.RemoveUserforInvalidCertificate();
                    }
                    else
                    {
                        if (await Shell.Current.DisplayAlert(AppResources.Alert, "Network error occurred, try again?\n" + AppResources.PersistReopen, AppResources.Yes, AppResources.No))
                        {
                            response = await CallAPIAsync(modulename, methodname, apiparameter, apitype);
                        }
                    }
                }
                return response;
            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                if (!NonNeedModules.Contains(methodname))
                {
                    await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnexInternalError, AppResources.Ok);
                }
                return "Error";
            }
        }

        /// <summary>
        /// Clears every open popup first, so the no-internet popup is never stacked over an
        /// existing one. Suppressed methods get no popup, but the stack is still cleared for them.
        /// The result is "Internet Error" on every path, including when popup navigation throws.
        /// </summary>
        public static async Task<string> ShowNoConnectionPoup(constants.methodNames methodname)
        {
            try
            {
                // PopAllAsync is called only when the stack is non-empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAllAsync();
                }
                if (!NonNeedModules.Contains(methodname))
                {
                    await Shell.Current.Navigation.ShowPopupAsync(new NoInternetPopup());
                }
                return "Internet Error";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return "Internet Error";
            }
        }
    }
}
