using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NortaTro.Common
{
    /// <summary>
    /// A disk cache of downloaded images. The file of each URL is kept in the cache folder and
    /// its path in Preferences under the URL, which WipeUserRecords removes for the punch-out
    /// logos.
    /// </summary>
    public static class ImageDownload
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The cached image of the URL, or null when it has not been saved.
        /// </summary>
        public static ImageSource GetFromDisk(string url)
        {
            string path = Preferences.Get(url, null);
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? ImageSource.FromFile(path) : null;
        }

        public static Task<byte[]> DownloadImage(string url)
        {
            return client.GetByteArrayAsync(url);
        }

        public static void SaveToDisk(string url, byte[] image)
        {
            string path = Path.Combine(FileSystem.CacheDirectory, Guid.NewGuid().ToString("N") + Path.GetExtension(new Uri(url).AbsolutePath));
            File.WriteAllBytes(path, image);
            Preferences.Set(url, path);
        }
    }
}
