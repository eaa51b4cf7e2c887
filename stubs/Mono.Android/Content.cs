// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Net of Mono.Android: Context,
// Intent, ContentResolver (files by their file:// or content:// address), Resources with their Configuration and
// display metrics, and the manifest enums. What a context starts goes to the device: a web address to its browser,
// anything else is shown as a started activity (both on the host's screen, through SystemScreen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content.Res;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        readonly Resources resources;

        public Context()
        {
            resources = new Resources(new Configuration { FontScale = 1.0f }, new Android.Util.DisplayMetrics());
        }

        Context(Resources resources)
        {
            this.resources = resources;
        }

        public virtual Resources Resources => resources;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual string PackageName => Android.App.Application.Package;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual Context CreateConfigurationContext(Configuration overrideConfiguration) => new Context(new Resources(overrideConfiguration, Resources.DisplayMetrics));

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return Android.App.NotificationManager.Instance;
                case InputMethodService:
                    return Android.Views.InputMethods.InputMethodManager.Instance;
                default:
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView && (intent.Data?.Scheme == "http" || intent.Data?.Scheme == "https"))
            {
                Android.App.SystemScreen.Show("browser", intent.DataString);
            }
            else
            {
                Android.App.SystemScreen.Show("activity", intent.ToString());
            }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        Android.OS.Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>An intent for one of the app's own components (an activity), by its type.</summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type.Name;
        }

        internal string Component { get; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString => Data?.ToString();

        public ICollection<string> Categories { get; } = new List<string>();

        /// <summary>A copy of the extras; null when there are none.</summary>
        public Android.OS.Bundle Extras => extras == null ? null : new Android.OS.Bundle(extras);

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (extras ??= new Android.OS.Bundle()).PutString(name, value);
            return this;
        }

        public bool HasExtra(string name) => extras?.ContainsKey(name) ?? false;

        public string GetStringExtra(string name) => extras?.GetString(name);

        public override string ToString()
        {
            var text = new StringBuilder("Intent {");
            if (Action != null)
            {
                text.Append(" act=").Append(Action);
            }
            if (Component != null)
            {
                text.Append(" cmp=").Append(Component);
            }
            if (Categories.Count > 0)
            {
                text.Append(" cat=[").Append(string.Join(",", Categories)).Append(']');
            }
            if (Data != null)
            {
                text.Append(" dat=").Append(Data);
            }
            if (extras != null)
            {
                text.Append(" (has extras: ").Append(string.Join(", ", extras.KeySet().Select(key => key + "=" + extras.GetString(key)))).Append(')');
            }
            return text.Append(" }").ToString();
        }
    }

    /// <summary>Opens the file behind a file:// or content:// address (the path part names the file here).</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Android.OS.ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode)
        {
            var path = Uri.UnescapeDataString(uri.Path ?? "");
            FileMode fileMode;
            FileAccess access;
            switch (mode)
            {
                case "r":
                    (fileMode, access) = (FileMode.Open, FileAccess.Read);
                    break;
                case "wa":
                    (fileMode, access) = (FileMode.Append, FileAccess.Write);
                    break;
                case "rw":
                    (fileMode, access) = (FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    break;
                case "w":
                case "wt":
                case "rwt":
                    (fileMode, access) = (FileMode.Create, mode == "rwt" ? FileAccess.ReadWrite : FileAccess.Write);
                    break;
                default:
                    throw new ArgumentException("Bad mode '" + mode + "'", nameof(mode));
            }
            try
            {
                return new Android.OS.ParcelFileDescriptor(new Java.IO.FileDescriptor(new FileStream(path, fileMode, access)));
            }
            catch (IOException ex)
            {
                throw new FileNotFoundException(uri + ": " + ex.Message, path, ex);
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Resources(Configuration configuration, Android.Util.DisplayMetrics metrics)
        {
            Configuration = configuration;
            DisplayMetrics = metrics;
        }

        public Configuration Configuration { get; }

        public Android.Util.DisplayMetrics DisplayMetrics { get; }
    }

    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
        }

        public Configuration(Configuration o)
        {
            FontScale = o.FontScale;
        }

        /// <summary>The user's text size setting: 1.0 is 100%.</summary>
        public float FontScale { get; set; }
    }
}

namespace Android.Util
{
    /// <summary>The screen: a 1080 x 1920 phone at 420 dpi (as the Essentials stand-in's display).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2.625f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public abstract string Scheme { get; }

        public abstract string Path { get; }

        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new StringUri(scheme + ":" + System.Uri.EscapeDataString(ssp) + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));

        class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text)
            {
                this.text = text;
            }

            public override string Scheme
            {
                get
                {
                    var colon = text.IndexOf(':');
                    return colon > 0 ? text.Substring(0, colon) : null;
                }
            }

            public override string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var uri) ? uri.AbsolutePath : null;

            public override string ToString() => text;
        }
    }
}
