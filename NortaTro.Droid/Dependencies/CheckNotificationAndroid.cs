using Android.Content;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(CheckNotificationAndroid))]
namespace NortaTro.Droid.Dependencies
{
    public class CheckNotificationAndroid : ICheckNotification
    {
        public bool IsNotificationGranted()
        {
            var manager = (Android.App.NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            return manager.AreNotificationsEnabled();
        }
    }
}
