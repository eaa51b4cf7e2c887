// Stand-in for the push service (Firebase Cloud Messaging), not a member of the real library: it gives each install of
// the app a token (kept in the app's data folder, so a new install gets a new one) and hands pushes to the app's
// messaging service. The host starts it with the app and sends the pushes its user asks for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Xamarin.Essentials;

namespace Firebase.Messaging
{
    public static class PushService
    {
        public const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        static FirebaseMessagingService receiver;

        /// <summary>The token of this install; null before Start.</summary>
        public static string Token { get; private set; }

        /// <summary>Starts the app's messaging service (the class of the assembly that takes MESSAGING_EVENT); a new
        /// install gets its token now.</summary>
        public static void Start(Assembly app)
        {
            var type = app.GetTypes().FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t)
                && t.GetCustomAttributes<Android.App.IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            if (type == null)
            {
                return;
            }
            receiver = (FirebaseMessagingService)Activator.CreateInstance(type);
            var file = Path.Combine(FileSystem.AppDataDirectory, "push-token");
            if (File.Exists(file))
            {
                Token = File.ReadAllText(file);
                return;
            }
            Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20));
            File.WriteAllText(file, Token);
            receiver.OnNewToken(Token);
        }

        /// <summary>Sends a push with this data to the app; false when the app has no messaging service.</summary>
        public static bool Send(IDictionary<string, string> data)
        {
            if (receiver == null)
            {
                return false;
            }
            receiver.OnMessageReceived(new RemoteMessage(data));
            return true;
        }
    }
}
