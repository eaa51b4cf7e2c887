// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init puts headless platform services in place
// (RuntimePlatform "Android"; main-thread work and timers go to the main looper, which the host runs; animations
// jump to their end, as nothing is drawn), the system text styles, the store of Application.Properties, and
// registers the renderers, effects and DependencyService implementations the loaded assemblies export.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static string[] flags = new string[0];

        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void SetFlags(params string[] flags)
        {
            if (IsInitialized)
            {
                throw new InvalidOperationException("SetFlags must be called before Init");
            }
            Forms.flags = flags;
        }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        class AndroidPlatformServices : IPlatformServices
        {
            readonly Context context;
            readonly Handler handler = new Handler(Looper.MainLooper);

            public AndroidPlatformServices(Context context)
            {
                this.context = context;
            }

            public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => handler.Post(action);

            public Ticker CreateTicker() => new FinishingTicker(handler);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro:
                        return 10;
                    case NamedSize.Small:
                        return 14;
                    case NamedSize.Medium:
                        return 17;
                    case NamedSize.Large:
                        return 22;
                    case NamedSize.Body:
                        return 16;
                    case NamedSize.Caption:
                        return 12;
                    case NamedSize.Header:
                        return 96;
                    case NamedSize.Title:
                        return 24;
                    case NamedSize.Subtitle:
                        return 16;
                    default:
                        return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using var client = new HttpClient();
                var response = await client.GetAsync(uri, cancellationToken);
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                return await response.Content.ReadAsStreamAsync();
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppFilesStorage();

            public void OpenUriAction(Uri uri) => context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.OriginalString)));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback())
                    {
                        handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
                    }
                }
                handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
            }

            public void QuitApplication() => (context as Android.App.Activity)?.Finish();

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>Nothing is drawn, so each animation ends at the next turn of the main thread.</summary>
        class FinishingTicker : Ticker
        {
            readonly Handler handler;
            bool enabled;

            public FinishingTicker(Handler handler)
            {
                this.handler = handler;
            }

            protected override void EnableTimer()
            {
                enabled = true;
                handler.Post(Tick);
            }

            /// <summary>One frame: every running animation ends; one started meanwhile ends at the next.</summary>
            void Tick()
            {
                if (enabled)
                {
                    SendFinish();
                }
                if (enabled)
                {
                    handler.Post(Tick);
                }
            }

            protected override void DisableTimer() => enabled = false;
        }

        class AndroidDeviceInfo : DeviceInfo
        {
            readonly Android.Util.DisplayMetrics metrics;

            public AndroidDeviceInfo(Android.Util.DisplayMetrics metrics)
            {
                this.metrics = metrics;
                CurrentOrientation = DeviceOrientation.Portrait;
            }

            public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

            public override double ScalingFactor => metrics.Density;
        }

        /// <summary>The text styles of Device.Styles, sized as on Android.</summary>
        class ResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                void Add(string key, NamedSize size)
                {
                    var style = new Style(typeof(Label));
                    style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
                    resources[key] = style;
                }
                Add(Device.Styles.TitleStyleKey, NamedSize.Title);
                Add(Device.Styles.SubtitleStyleKey, NamedSize.Subtitle);
                Add(Device.Styles.BodyStyleKey, NamedSize.Body);
                Add(Device.Styles.CaptionStyleKey, NamedSize.Caption);
                Add(Device.Styles.ListItemTextStyleKey, NamedSize.Default);
                Add(Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
                return resources;
            }
        }

        /// <summary>The app's own files folder (the Essentials stand-in's app data folder).</summary>
        class AppFilesStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>Keeps Application.Properties in a file of the app's own files between runs.</summary>
        class Deserializer : IDeserializer
        {
            const string PropertyStoreFile = "PropertyStore.forms";

            public async Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                var store = Device.PlatformServices.GetUserStoreForApplication();
                if (!await store.GetFileExistsAsync(PropertyStoreFile))
                {
                    return null;
                }
                using var stream = await store.OpenFileAsync(PropertyStoreFile, FileMode.Open, FileAccess.Read);
                if (stream.Length == 0)
                {
                    return null;
                }
                try
                {
                    return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                }
                catch (Exception ex)
                {
                    Log.Warning("Xamarin.Forms PropertyStore", $"Exception while reading Application properties: {ex}");
                    return null;
                }
            }

            public async Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                properties = new Dictionary<string, object>(properties);
                var store = Device.PlatformServices.GetUserStoreForApplication();
                using var stream = await store.OpenFileAsync(PropertyStoreFile, FileMode.Create, FileAccess.Write);
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, properties);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
