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
    /// Shows a notification in the app's channel; a tap on it opens MainActivity with the intent it
    /// was made from (MainActivity.CreateNotificationFromIntent) and its extras.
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
            var id = Interlocked.Increment(ref notificationId);
            var open = PendingIntent.GetActivity(context, id, MainActivity.intent ?? new Intent(context, typeof(MainActivity)), PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            var notification = new Notification.Builder(context, ChannelId)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Android.Resource.Drawable.IcDialogInfo)
                .SetAutoCancel(true)
                .SetContentIntent(open)
                .Build();
            manager.Notify(id, notification);
        }
    }
}
