using System.Threading;
using Android.App;
using Android.Content;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(LocalNotificationServiceAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Shows a notification in the app's channel.
    /// </summary>
    public class LocalNotificationServiceAndroid : ILocalNotificationService
    {
        const string ChannelId = "nortatro_notifications";
        static int notificationId;

        public void ReceiveNotification(string title, string message)
        {
            var context = Android.App.Application.Context;
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            manager.CreateNotificationChannel(new NotificationChannel(ChannelId, "NortaTro", NotificationImportance.Default));
            var notification = new Notification.Builder(context, ChannelId)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Android.Resource.Drawable.IcDialogInfo)
                .SetAutoCancel(true)
                .Build();
            manager.Notify(Interlocked.Increment(ref notificationId), notification);
        }
    }
}
