// Stand-in for Auth0.OidcClient.AndroidX: Auth0Client opens the sign-in service's page in the browser, as an Android
// app does, and waits for the browser to send its redirect back to the app; MainActivity.OnNewIntent hands it on
// through ActivityMediator. The app's activity coming back without a redirect is the user closing the browser
// ("UserCancel"). The code in the redirect is exchanged with the sign-in service's stand-in (stubs/SignIn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using SignIn;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }

        public string ClientId { get; set; }

        public string Scope { get; set; } = "openid profile email";

        /// <summary>Where the sign-in service sends the browser back to; by default the app's callback address,
        /// {package}://{domain}/android/{package}/callback.</summary>
        public string RedirectUri { get; set; }
    }

    public class Auth0Client
    {
        readonly Auth0ClientOptions options;

        public Auth0Client(Auth0ClientOptions options)
        {
            this.options = options;
        }

        string RedirectUri => options.RedirectUri ?? $"{Application.Context.PackageName}://{options.Domain}/android/{Application.Context.PackageName}/callback";

        public async Task<LoginResult> LoginAsync(object extraParameters = null)
        {
            var state = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            var parameters = new Dictionary<string, string>
            {
                ["client_id"] = options.ClientId,
                ["redirect_uri"] = RedirectUri,
                ["response_type"] = "code",
                ["scope"] = options.Scope,
                ["state"] = state,
                ["nonce"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16))
            };
            foreach (var property in extraParameters?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
            {
                parameters[property.Name] = Convert.ToString(property.GetValue(extraParameters));
            }
            var response = await Browse($"https://{options.Domain}/authorize?" + string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? ""))), RedirectUri);
            if (response == null)
            {
                return new LoginResult("UserCancel");
            }
            var query = Query(new Uri(response));
            if (query.TryGetValue("error", out var error))
            {
                return new LoginResult(error + ": " + query.GetValueOrDefault("error_description"));
            }
            if (query.GetValueOrDefault("state") != state)
            {
                return new LoginResult("Invalid state.");
            }
            var idToken = SignInService.Exchange(query.GetValueOrDefault("code"));
            var claims = IdTokens.Read(idToken);
            if (claims == null)
            {
                return new LoginResult("invalid_grant: the code was not accepted.");
            }
            var user = new ClaimsPrincipal(new ClaimsIdentity(claims.Select(c => new Claim(c.Key, c.Value)), "Auth0"));
            return new LoginResult(idToken, Convert.ToHexString(RandomNumberGenerator.GetBytes(32)), user);
        }

        /// <summary>Opens the sign-in service's sign-out page, which sends the browser straight back.</summary>
        public async Task<BrowserResultType> LogoutAsync(bool federated = false)
        {
            var address = $"https://{options.Domain}/v2/logout?client_id={Uri.EscapeDataString(options.ClientId ?? "")}&returnTo={Uri.EscapeDataString(RedirectUri)}" + (federated ? "&federated" : "");
            return await Browse(address, RedirectUri) == null ? BrowserResultType.UserCancel : BrowserResultType.Success;
        }

        /// <summary>Shows the address in the browser; the redirect back to the app (an address that starts with
        /// redirect), or null when the user came back without one.</summary>
        static Task<string> Browse(string address, string redirect)
        {
            var result = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var mediator = ActivityMediator.Instance;
            var cancel = new ResumeWatch(result);
            void Completed(string response)
            {
                if (response != null && response.StartsWith(redirect, StringComparison.OrdinalIgnoreCase))
                {
                    result.TrySetResult(response);
                }
            }
            mediator.ActionCompleted += Completed;
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(cancel);
            result.Task.ContinueWith(_ =>
            {
                mediator.ActionCompleted -= Completed;
                ((Application)Application.Context).UnregisterActivityLifecycleCallbacks(cancel);
            });
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(address)));
            return result.Task;
        }

        static Dictionary<string, string> Query(Uri uri) => uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(part => part.Split('=', 2))
            .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");

        /// <summary>The app's activity resumed while the browser had not sent a redirect: the user closed it.</summary>
        sealed class ResumeWatch : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            readonly TaskCompletionSource<string> result;

            public ResumeWatch(TaskCompletionSource<string> result)
            {
                this.result = result;
            }

            public void OnActivityResumed(Activity activity) => result.TrySetResult(null);
        }
    }

    /// <summary>Hands the browser's redirect, which the activity receives, to the sign-in waiting for it.</summary>
    public class ActivityMediator
    {
        public delegate void MessageReceivedEventHandler(string message);

        public static ActivityMediator Instance { get; } = new ActivityMediator();

        public event MessageReceivedEventHandler ActionCompleted;

        public void Send(string response) => ActionCompleted?.Invoke(response);
    }
}

namespace IdentityModel.OidcClient
{
    public class LoginResult
    {
        public LoginResult(string error)
        {
            Error = error;
        }

        public LoginResult(string identityToken, string accessToken, ClaimsPrincipal user)
        {
            IdentityToken = identityToken;
            AccessToken = accessToken;
            User = user;
        }

        public bool IsError => Error != null;

        public string Error { get; }

        public string IdentityToken { get; }

        public string AccessToken { get; }

        public ClaimsPrincipal User { get; }
    }
}

namespace IdentityModel.OidcClient.Browser
{
    public enum BrowserResultType
    {
        Success,
        HttpError,
        UserCancel,
        Timeout,
        UnknownError
    }
}
