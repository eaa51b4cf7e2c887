// Stand-in for Firebase.Messaging of Xamarin.Firebase.Messaging: the service an app derives to receive its push token
// and its messages, and a message with its data.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    /// <summary>The app's receiver of the push service (declared with the MESSAGING_EVENT intent filter).</summary>
    public class FirebaseMessagingService : Android.App.Service
    {
        /// <summary>The push service gave this install a new token, to which pushes are sent.</summary>
        public virtual void OnNewToken(string token)
        {
        }

        /// <summary>A push for the app arrived.</summary>
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    /// <summary>A push: its key-value data.</summary>
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }
}
