using Android.Content;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(AppRatingAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Opens the app's page in the store app.
    /// </summary>
    public class AppRatingAndroid : IAppRating
    {
        public void RateApp()
        {
            var context = Android.App.Application.Context;
            context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + context.PackageName)));
        }
    }
}
