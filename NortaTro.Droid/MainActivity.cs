/*
 * Hosts the Xamarin.Forms app on Android. OnCreate initialises the platform libraries, loads App,
 * and then applies the launching intent. Notification and link intents go through
 * HandleNotificationIntent(Intent), which writes "screen", "orderid" and "TrackingNumber" into
 * Application.Current.Properties and calls App.Refresh. OnNewIntent repeats this for intents that
 * reach the running activity, and OnResume copies two more extras. FilePath comes from a
 * MessagingCenter message and is the source file that OnActivityResult copies into the document
 * chosen for request code 1. Resources fixes the font scale at 1.0 on Android 11 and earlier.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Util;
using Auth0.OidcClient;
using Java.IO;
using Plugin.Fingerprint;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Dependencies;
using App = NortaTro.App;
using Uri = Android.Net.Uri;
using Android.Graphics;

namespace NortaTro.Droid
{
    // SingleTask means that while the activity is running, new intents reach this instance through
    // OnNewIntent instead of starting another one. The filters accept the custom "nortatro"
    // scheme, two https hosts marked AutoVerify, and one login callback path for each build
    // scheme.
    [Android.App.Activity(Label = "NortaTro", Icon = "@mipmap/appicon_new", Theme = "@style/MainTheme",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        Exported = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]

    [Android.App.IntentFilter(new[] { Intent.ActionView },
    DataScheme = "nortatro",
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    Icon = "@mipmap/appicon_new")]

    [Android.App.IntentFilter(new[] { Intent.ActionView },
      DataScheme = "https",
      DataHost = "ordering-portal.example",
      DataPathPrefix = "",
      AutoVerify = true,
      Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]


    [Android.App.IntentFilter(new[] {Intent.ActionView},
      DataScheme = "https",
      DataHost = "customer-portal.example",
      AutoVerify = true,
      DataPathPrefix = "",
      Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable})]

    [Android.App.IntentFilter(new[] {Intent.ActionView},
        Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable}, DataScheme = "com.dev.gardetra.nortatro",
        DataHost = "login-dev.example", DataPathPrefix = "/android/com.dev.gardetra.nortatro/callback",
        AutoVerify = true)]

    [Android.App.IntentFilter(new[] {Intent.ActionView},
        Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable}, DataScheme = "com.qa.gardetra.nortatro",
        DataHost = "login-dev.example", DataPathPrefix = "/android/com.qa.gardetra.nortatro/callback",
        AutoVerify = true)]

    [Android.App.IntentFilter(new[] {Intent.ActionView},
        Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable}, DataScheme = "com.demo.gardetra.nortatro",
        DataHost = "login-uat.example", DataPathPrefix = "/android/com.demo.gardetra.nortatro/callback",
        AutoVerify = true)]

    [Android.App.IntentFilter(new[] {Intent.ActionView},
        Categories = new[] {Intent.CategoryDefault, Intent.CategoryBrowsable}, DataScheme = "com.gardetra.nortatro",
        DataHost = "login-prod.example", DataPathPrefix = "/android/com.gardetra.nortatro/callback",
        AutoVerify = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // The intent the notification being shown opens when tapped (CreateNotificationFromIntent).
        internal static Intent intent;
        // Set in OnCreate only after LoadApplication succeeds, so it stays null if initialisation
        // throws earlier.
        internal static MainActivity Instance { get; private set; }

        // Holds the trimmed, lower-cased "message" extra of the last intent that had one.
        private string NotificationMsg;

        // This is the local file that OnActivityResult copies out. It stays null until a
        // "FilePath" message arrives.
        string FilePath;

        private readonly string[] notiPermission = { Manifest.Permission.PostNotifications };

        // Any exception thrown during start-up is logged, and the activity continues with whatever
        // was initialised before the failure.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
               
                base.OnCreate(savedInstanceState);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, savedInstanceState);

                // Forms flags must be set before Forms.Init further down.
                Xamarin.Forms.Forms.SetFlags("RadioButton_Experimental");
                //https://github.com/Sharpnado/CollectionView
                Sharpnado.CollectionView.Droid.Initializer.Initialize(loggerEnable: false);

                Xamarin.Essentials.Platform.Init(this, savedInstanceState);

                // The lambda is evaluated on each fingerprint request, so it returns the activity
                // that is current at that moment, not a captured instance.
                Plugin.Fingerprint.CrossFingerprint.SetCurrentActivityResolver(() =>
                {
                    return Xamarin.Essentials.Platform.CurrentActivity;
                });

                // Forms.Init must run before LoadApplication. The handlers below write to
                // Application.Current, which exists only after that call.
                Xamarin.Forms.Forms.Init(this, savedInstanceState);

                Rg.Plugins.Popup.Popup.Init(this);

                global::FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

                //XAMARIN GOOGLE MAP INIT        
                Xamarin.FormsMaps.Init(this, savedInstanceState);

              
                //Dialog Box Init
                Acr.UserDialogs.UserDialogs.Init(this);

                //QR Code Scanner
                ZXing.Net.Mobile.Forms.Android.Platform.Init();


                LoadApplication(new App());

                Instance = this;
                // The sender type is String, so only messages published with a string sender and a
                // string payload reach this handler.
                MessagingCenter.Subscribe<String, string>(this, "FilePath", (sender, message) =>
                {

                    // The value is assigned on the main thread, so a save result that arrives
                    // immediately afterwards could still read the previous path.
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        FilePath = message;
                    });

                });

                // Activity.Intent is the launch intent, so notification extras present at cold
                // start are applied here.
                HandleNotificationIntent(Intent);

            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(), false);
            }
        }
        // Uses Add, which throws if "screen" or "orderid" is already in Properties, unlike the
        // Remove-then-Add pattern in the overload below.
        void HandleNotificationIntent()
        {
            var extras = Intent.Extras;
            if (extras != null)
            {
                if (extras.ContainsKey("redirectscreen"))
                {
                    Application.Current.Properties.Add("screen",
                                                    extras.GetString("redirectscreen"));
                }
                if (extras.ContainsKey("orderid"))
                {
                    Application.Current.Properties.Add("orderid",
                                                    extras.GetString("orderid"));
                }
            }
        }
        void HandleNotificationIntent(Intent intent1)
        {
            try
            {
                var extras = intent1.Extras;
                if (intent1.DataString != null && intent1.DataString.Contains("trackingnumber="))
                {
                    var trackingdata = intent1.DataString.Split('=').LastOrDefault();
                    Application.Current.Properties["TrackingNumber"] = trackingdata;
                }
                if (extras != null)
                {
                    if (extras.ContainsKey("message"))
                    {
                        // A null "message" value makes Trim throw. The catch below logs it, and
                        // the remaining steps are skipped.
                        NotificationMsg = intent1.GetStringExtra("message").Trim().ToLower();
                        // The literal reduces to "quote process", so this is a case-insensitive
                        // substring match, e.g. "New Quote Process started" matches.
                        if (NotificationMsg.Contains("Quote Process".Trim().ToLower()))
                        {
                            // Each Add is preceded by Remove so that a key left over from an
                            // earlier intent does not make Add throw. Remove on a missing key
                            // simply returns false.
                            Application.Current.Properties.Remove("screen");
                            Application.Current.Properties.Add("screen",
                                                           "OrderListScreen");
                            Application.Current.Properties.Remove("orderid");
                            Application.Current.Properties.Add("orderid",
                                                           extras.GetString("orderid"));

                            App.Refresh();
                        }
                    }
                    // This runs after the quote branch, so when both apply, the "redirectscreen"
                    // value wins and App.Refresh is called twice.
                    if (extras.ContainsKey("redirectscreen") && extras.ContainsKey("orderid"))
                    {
                        Application.Current.Properties.Remove("screen");
                        Application.Current.Properties.Add("screen",
                                                        extras.GetString("redirectscreen"));
                        Application.Current.Properties.Remove("orderid");
                        Application.Current.Properties.Add("orderid",
                                                        extras.GetString("orderid"));
                        App.Refresh();
                    }
                    // The flag is reset only when extras exist, so an intent that carries only
                    // data leaves it as it was.
                    App.IsPushNotificationAndroid = false;
                }
            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(), false);
            }
        }

        protected override async void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a successful result for request code 1 is handled. data.Data is the destination
            // URI returned by the picker and is opened for writing ("w").
            if (resultCode == Android.App.Result.Ok && requestCode == 1)
            {
                try
                {
                    // The copy runs on a thread-pool thread. The alert runs after the await, back
                    // on the calling context.
                    await Task.Run(() =>
                    {
                        byte[] buffer = new byte[1024];
                        using (Android.OS.ParcelFileDescriptor pfd = ContentResolver.OpenFileDescriptor(data.Data, "w"))
                        using (var fileOutputStream = new FileOutputStream(pfd.FileDescriptor))

                        using (var fileInputStream = new FileInputStream(FilePath))
                        {
                            // Bytes are copied in chunks of up to 1024 and exactly byteCount bytes
                            // are written each time, so a 2500-byte file is written as 1024, 1024
                            // and 452.
                            while (fileInputStream.Available() > 0)
                            {
                                int byteCount = fileInputStream.Read(buffer, 0, buffer.Length);
                                fileOutputStream.Write(buffer, 0, byteCount);
                            }

                        }

                    });
                    DependencyService.Get<IMessage>().ShortAlert("Download Complete");
                }
                catch (Exception er)
                {
                    ExceptionHandling.writeExceptionData(er.ToString(), false);
                }
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();


                // OnNewIntent stores the new intent in Activity.Intent, so it holds the latest intent.
                // Its extras are therefore applied again on every resume; the indexer
                // overwrites, so repeats do not throw.
                if (Intent != null && Intent.HasExtra("TrackingNoParam"))
                {
                    // Assigning through the indexer adds the key or replaces its value, so
                    // applying the same intent again on a later resume is harmless.
                    Application.Current.Properties["TrackingNumber"] =
                        Intent.GetStringExtra("TrackingNoParam");

                }
                if (Intent != null && Intent.HasExtra("ShipToLocIDParam"))
                {
                    Application.Current.Properties["ShipToLocID"] =
                        Intent.GetStringExtra("ShipToLocIDParam");
                }

            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(), false);
            }
        }

        private string[] cameraPermissions = new string[] {
            Manifest.Permission.Camera
        };
        private string[] storagePermissions = new string[] {
          Manifest.Permission.ReadExternalStorage,
          Manifest.Permission.WriteExternalStorage,
        };

        private string[] locationPermissions = new string[] {
           Manifest.Permission.AccessFineLocation,
           Manifest.Permission.AccessCoarseLocation
        };
        private string[] notificationPermissions = new string[] {
            Manifest.Permission.Vibrate,
            Manifest.Permission.WakeLock,
        };
        private const int requestLocationId = 2023;
        const int CAMERA_PERMISSION_REQUEST_CODE = 100;
        const int STORAGE_PERMISSION_REQUEST_CODE = 101;
        const int LOCATION_PERMISSION_REQUEST_CODE = 102;
        const int NOTIFICATION_PERMISSION_REQUEST_CODE = 103;

        // Results are forwarded to Xamarin.Essentials first so that its pending permission
        // requests complete, and then to the base activity.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            global::Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // Static, so it can be called without an activity instance. The intent is stored only when
        // it has extras. Missing "title" or "message" keys give null values.
        internal static void CreateNotificationFromIntent(Intent intent)
        {
            try
            {
                if (intent?.Extras != null)
                {
                    // Kept so that the notification, when tapped, can open this intent.
                    MainActivity.intent = intent;
                    string title = intent.Extras.GetString("title");
                    string message = intent.Extras.GetString("message");

                    DependencyService.Get<ILocalNotificationService>().ReceiveNotification(title, message);
                }
            }
            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(), false);
            }
        }
        // Runs for intents delivered to the existing SingleTask instance.
        protected override void OnNewIntent(Intent intent)
        {
            try
            {
                base.OnNewIntent(intent);
                // Replacing Activity.Intent lets OnResume, which runs after this, read the extras
                // of the new intent instead of the launch intent.
                Intent = intent;
                HandleNotificationIntent(intent);

                // Passes the URI to Auth0's ActivityMediator, which completes a pending browser
                // login when the URI is its callback. DataString may be null for notification
                // intents.
                ActivityMediator.Instance.Send(intent.DataString);
            }

            catch (Exception er)
            {
                ExceptionHandling.writeExceptionData(er.ToString(), false);
            }
        }
        public override Android.Content.Res.Resources Resources
        {
            get
            {
                try
                {
                    // BuildVersionCodes.R is API 30, so Android 11 and below get a fixed font
                    // scale, while newer versions keep the user's setting.
                    if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.R)
                    {
                        // Copies the current configuration so that only the font scale changes. A
                        // new configuration context is created on every access.
                        Android.Content.Res.Configuration configuration = new Android.Content.Res.Configuration(base.Resources.Configuration);
                        configuration.FontScale = 1.0f;  // 1.0 resembles 100% scale , 2.0 200% etc.
                        return CreateConfigurationContext(configuration).Resources;
                    }
                    else
                    {
                        return base.Resources;
                    }
                }
                catch (Exception er)
                {
                    ExceptionHandling.writeExceptionData(er.ToString(), false);
                    // Falls back to the unmodified resources so that callers always receive a
                    // value.
                    return base.Resources;
                }
            }
        }
    }
}
