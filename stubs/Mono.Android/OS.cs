// Stand-in for Android.OS of Mono.Android: the main thread's Looper with its message queue (Handler posts onto it),
// Bundle, Build and ParcelFileDescriptor. The host (stubs/AndroidHost) makes its main thread the main looper's.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        [ThreadStatic]
        static Looper mine;

        Looper()
        {
            Thread = Thread.CurrentThread;
        }

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; }

        public MessageQueue Queue { get; } = new MessageQueue();

        public static Looper MyLooper() => mine;

        /// <summary>Makes the calling thread the main thread: its looper runs what Handlers post, and awaits on it
        /// come back to it.</summary>
        public static void PrepareMainLooper()
        {
            MainLooper = mine = new Looper();
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Handler handler;

            public LooperSynchronizationContext(Looper looper)
            {
                handler = new Handler(looper);
            }

            public override void Post(SendOrPostCallback d, object state) => handler.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Looper.MyLooper() == Looper.MainLooper)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                handler.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public sealed class MessageQueue
    {
        readonly List<(long Due, long Order, Action Action)> messages = new List<(long, long, Action)>();
        long order;

        /// <summary>True when no message is due now.</summary>
        public bool IsIdle
        {
            get
            {
                lock (messages)
                {
                    return messages.Count == 0 || messages[0].Due > Environment.TickCount64;
                }
            }
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (messages)
            {
                var message = (Environment.TickCount64 + Math.Max(0, delayMillis), order++, action);
                var index = messages.FindIndex(m => m.Due > message.Item1);
                messages.Insert(index < 0 ? messages.Count : index, message);
                Monitor.PulseAll(messages);
            }
        }

        /// <summary>Runs the next message that is due, waiting for one at most timeoutMillis; false when none came.</summary>
        internal bool RunNext(int timeoutMillis)
        {
            Action action;
            lock (messages)
            {
                var until = Environment.TickCount64 + timeoutMillis;
                while (messages.Count == 0 || messages[0].Due > Environment.TickCount64)
                {
                    var now = Environment.TickCount64;
                    var wait = Math.Min(until, messages.Count == 0 ? until : messages[0].Due) - now;
                    if (now >= until)
                    {
                        return false;
                    }
                    Monitor.Wait(messages, (int)Math.Max(1, wait));
                }
                action = messages[0].Action;
                messages.RemoveAt(0);
            }
            action();
            return true;
        }

        /// <summary>Wakes a thread waiting in RunNext.</summary>
        internal void Wake()
        {
            lock (messages)
            {
                Monitor.PulseAll(messages);
            }
        }
    }

    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public Looper Looper => looper;

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Queue.Enqueue(action, delayMillis);
            return true;
        }
    }

    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            foreach (var pair in bundle.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        public bool IsEmpty => values.Count == 0;

        public ICollection<string> KeySet() => values.Keys;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device runs Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    /// <summary>An open file, as a content resolver hands it out.</summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(Java.IO.FileDescriptor descriptor)
        {
            FileDescriptor = descriptor;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        protected override void Dispose(bool disposing)
        {
            FileDescriptor.Close();
        }
    }
}

namespace Android.App
{
    /// <summary>What the system shows over the app (toasts, notifications, the browser, other apps' screens): the
    /// host's screen prints it. Not a member of the real library.</summary>
    static class SystemScreen
    {
        internal static event Action<string, string> Shown;

        internal static void Show(string kind, string text) => Shown?.Invoke(kind, text);
    }
}
