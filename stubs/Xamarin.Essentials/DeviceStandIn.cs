// Stand-in for the phone itself, under Xamarin.Essentials (not a member of the real library): the one hook the
// screen stand-in (stubs/AndroidHost) attaches to. What the app asks the device to open (browser, launcher, e-mail,
// dialer, toast, loading, notification, ...) is raised through Opened; a request for a photo, a file, a scanned code
// or a sign-in answer goes to Answer (no host attached: null, as when the user cancels). The host also sets the
// location, installs other apps and takes the device off line here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class DeviceStandIn
    {
        static bool online = true;

        /// <summary>Raised with (kind, text) for each thing the app asked the device to open or show.</summary>
        public static event Action<string, string> Opened;

        /// <summary>Answers (kind, prompt): "photo" or "file" with a path, "code" with a scanned code, "signin" with
        /// the callback address; null is a cancel.</summary>
        public static Func<string, string, Task<string>> Answer { get; set; }

        /// <summary>The link schemes the phone's other apps open (the launcher opens these and the web's).</summary>
        public static ISet<string> Apps { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Where the device is; null while unknown.</summary>
        public static Location Location { get; set; }

        /// <summary>The postal and country code of the place the device is at (reverse geocoding).</summary>
        public static string PostalCode { get; set; }

        public static string CountryCode { get; set; }

        public static bool Online
        {
            get => online;
            set
            {
                if (online == value)
                {
                    return;
                }
                online = value;
                Connectivity.OnChanged();
            }
        }

        public static void Open(string kind, string text)
        {
            Opened?.Invoke(kind, text);
        }

        public static Task<string> AskAsync(string kind, string prompt)
        {
            Open("request", kind + ": " + prompt);
            return Answer?.Invoke(kind, prompt) ?? Task.FromResult<string>(null);
        }
    }
}
