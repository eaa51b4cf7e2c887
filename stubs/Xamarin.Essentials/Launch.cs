// Stand-in for the Xamarin.Essentials members that hand the user to another app (Browser, Launcher, Email,
// PhoneDialer, WebAuthenticator): each tells the screen stand-in what it was asked to open (DeviceStandIn.Opened).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public System.Drawing.Color? PreferredToolbarColor { get; set; }

        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(uri, new BrowserLaunchOptions { LaunchMode = launchMode });

        public static Task OpenAsync(string uri, BrowserLaunchOptions options) => OpenAsync(new Uri(uri), options);

        public static Task OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            DeviceStandIn.Open("browser", uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri) => TryOpenAsync(uri);

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        /// <summary>False when no app on the phone opens the link's scheme (DeviceStandIn.Apps, or the web's).</summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && !DeviceStandIn.Apps.Contains(uri.Scheme))
            {
                return Task.FromResult(false);
            }
            DeviceStandIn.Open("launcher", uri.OriginalString);
            return Task.FromResult(true);
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();

        public List<string> Cc { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            DeviceStandIn.Open("email", $"to {string.Join(", ", message.To ?? new List<string>())}"
                + (message.Cc?.Count > 0 ? $" cc {string.Join(", ", message.Cc)}" : "")
                + (string.IsNullOrEmpty(message.Subject) ? "" : $" subject {message.Subject}")
                + (string.IsNullOrEmpty(message.Body) ? "" : $" body {message.Body}"));
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            DeviceStandIn.Open("dialer", number);
        }
    }

    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(Uri callback)
        {
            var parts = (callback.Query.TrimStart('?') + "&" + callback.Fragment.TrimStart('#')).Split('&', StringSplitOptions.RemoveEmptyEntries);
            Properties = parts.Select(part => part.Split('=', 2))
                .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");
        }

        public Dictionary<string, string> Properties { get; }

        public string AccessToken => Get("access_token");

        public string RefreshToken => Get("refresh_token");

        public string IdToken => Get("id_token");

        public string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>Opens the sign-in page in the browser and waits for the callback address the host answers with
    /// ("signin"); no answer is a cancel.</summary>
    public static class WebAuthenticator
    {
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            DeviceStandIn.Open("browser", url.AbsoluteUri);
            var answer = await DeviceStandIn.AskAsync("signin", callbackUrl.OriginalString);
            if (answer == null)
            {
                throw new TaskCanceledException("The user canceled the authentication.");
            }
            return new WebAuthenticatorResult(new Uri(answer));
        }
    }
}
