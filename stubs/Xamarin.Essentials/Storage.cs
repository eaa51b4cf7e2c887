// Stand-in for Xamarin.Essentials Preferences, SecureStorage, FileSystem and VersionTracking: kept as files under
// the data folder (NORTATRO_DATA, else NortaTro under the user's local application data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Folder(Environment.GetEnvironmentVariable("NORTATRO_DATA") is string data && data.Length > 0
            ? data
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NortaTro"));

        public static string CacheDirectory => Folder(Path.Combine(AppDataDirectory, "cache"));

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>A dictionary of strings kept in one JSON file under the data folder.</summary>
    class FileStore
    {
        readonly string name;

        public FileStore(string name)
        {
            this.name = name;
        }

        string Path => System.IO.Path.Combine(FileSystem.AppDataDirectory, name);

        public Dictionary<string, string> Read()
        {
            lock (this)
            {
                return File.Exists(Path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }
        }

        public string Get(string key) => Read().TryGetValue(key, out var value) ? value : null;

        public void Change(Action<Dictionary<string, string>> change)
        {
            lock (this)
            {
                var values = Read();
                change(values);
                File.WriteAllText(Path, JsonSerializer.Serialize(values));
            }
        }
    }

    public static class Preferences
    {
        static readonly FileStore store = new FileStore("preferences.json");

        public static bool ContainsKey(string key) => store.Get(key) != null;

        public static void Remove(string key) => store.Change(values => values.Remove(key));

        public static void Clear() => store.Change(values => values.Clear());

        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => store.Get(key) is string value ? bool.Parse(value) : defaultValue;

        public static int Get(string key, int defaultValue) => store.Get(key) is string value ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static double Get(string key, double defaultValue) => store.Get(key) is string value ? double.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void Set(string key, string value) => store.Change(values =>
        {
            if (value == null)
            {
                values.Remove(key);
            }
            else
            {
                values[key] = value;
            }
        });

        public static void Set(string key, bool value) => Set(key, value.ToString());

        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static class SecureStorage
    {
        static readonly FileStore store = new FileStore("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            store.Change(values => values[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var removed = false;
            store.Change(values => removed = values.Remove(key));
            return removed;
        }

        public static void RemoveAll() => store.Change(values => values.Clear());
    }

    /// <summary>The versions and builds this app has been started with, kept in the preferences file.</summary>
    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";
        const string BuildsKey = "VersionTracking.Builds";
        static List<string> versions;
        static List<string> builds;

        static Version AppVersion => (Application.Current?.GetType().Assembly ?? System.Reflection.Assembly.GetEntryAssembly())?.GetName().Version ?? new Version(1, 0);

        public static string CurrentVersion => $"{AppVersion.Major}.{AppVersion.Minor}.{Math.Max(AppVersion.Build, 0)}";

        public static string CurrentBuild => Math.Max(AppVersion.Revision, 0).ToString(CultureInfo.InvariantCulture);

        public static bool IsFirstLaunchEver
        {
            get
            {
                Track();
                return isFirstLaunchEver;
            }
        }

        public static bool IsFirstLaunchForCurrentVersion
        {
            get
            {
                Track();
                return isFirstLaunchForCurrentVersion;
            }
        }

        public static string PreviousVersion => Previous(() => versions);

        public static string PreviousBuild => Previous(() => builds);

        static bool isFirstLaunchEver;
        static bool isFirstLaunchForCurrentVersion;

        static string Previous(Func<List<string>> list)
        {
            Track();
            var values = list();
            return values.Count >= 2 ? values[values.Count - 2] : null;
        }

        /// <summary>Records this start's version and build (the app calls it once at start).</summary>
        public static void Track()
        {
            if (versions != null)
            {
                return;
            }
            versions = Preferences.Get(VersionsKey, "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            builds = Preferences.Get(BuildsKey, "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            isFirstLaunchEver = versions.Count == 0;
            isFirstLaunchForCurrentVersion = !versions.Contains(CurrentVersion) || !builds.Contains(CurrentBuild);
            versions.Remove(CurrentVersion);
            versions.Add(CurrentVersion);
            builds.Remove(CurrentBuild);
            builds.Add(CurrentBuild);
            Preferences.Set(VersionsKey, string.Join("|", versions));
            Preferences.Set(BuildsKey, string.Join("|", builds));
        }
    }
}
