using System;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Xamarin.Essentials;
using NortaTro.Common;
using NortaTro.Controls;

namespace NortaTro.Droid
{
    /// <summary>
    /// Receives the push service's token and messages. The token is kept for the sign-in, which
    /// sends it (Login_TokenUpdate), and for logout, which removes it (Token_Delete). A message
    /// raises the bell's unread count and shows a notification whose tap opens MainActivity with
    /// the message's values as extras (title, message, redirectscreen, orderid).
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushMessagingService : FirebaseMessagingService
    {
        public override async void OnNewToken(string token)
        {
            try
            {
                await SecureStorage.SetAsync("firebase_token", token);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                foreach (var value in message.Data)
                {
                    intent.PutExtra(value.Key, value.Value);
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The count is the signed-in user's; signed out there is none to raise.
                    if (App.Database != null)
                    {
                        TitleView.UpdateNotificationCountAfterRecevingPushNotification();
                    }
                    MainActivity.CreateNotificationFromIntent(intent);
                });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
