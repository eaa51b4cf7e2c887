using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileHelperAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// The app's private files folder.
    /// </summary>
    public class FileHelperAndroid : IFileHelper
    {
        public string DocumentFilePath => Xamarin.Essentials.FileSystem.AppDataDirectory;
    }
}
