using System.IO;
using Xamarin.Essentials;

namespace NortaTro.Common
{
    /// <summary>
    /// Values the whole app shares: the signed-in user and business unit (set at login), the
    /// identity provider's settings (from Mobile_GetConfigurations) and fixed settings.
    /// </summary>
    public static class APPConstants
    {
        /// <summary>
        /// The app's SQLite file in the app data folder.
        /// </summary>
        public static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, "NortaTro.db3");

        /// <summary>
        /// The order and analytics source this app reports.
        /// </summary>
        public const string Source = "MOBILE";

        public static string UserID;
        public static string BU;
        public static string Email;
        public static string ClientId;
        public static string Domain;

        /// <summary>
        /// The date formats the server sends order dates in.
        /// </summary>
        public static readonly string[] formats = { "MM/dd/yyyy", "M/d/yyyy", "MM/dd/yyyy HH:mm:ss", "M/d/yyyy h:mm:ss tt", "MM/dd/yyyy hh:mm:ss tt", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss" };

        public static readonly TextCopyHelper longPressHelper = new TextCopyHelper();
    }
}
