using Android.Content;
using Android.Provider;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(OpenAppPermissionSettingsAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Opens the system's details page of this app, where its permissions are granted.
    /// </summary>
    public class OpenAppPermissionSettingsAndroid : IOpenAppPermissionSettings
    {
        public void OpenAppPermissionSettings()
        {
            var context = Android.App.Application.Context;
            var intent = new Intent(Settings.ActionApplicationDetailsSettings, Android.Net.Uri.FromParts("package", context.PackageName, null));
            context.StartActivity(intent);
        }
    }
}
