// Stand-in for the Android system on a phone, for one app: it starts the app's activity as Android does (OnCreate,
// OnStart, OnResume; later links and pushes to OnNewIntent between OnPause and OnResume) and its push receiver (the
// push service stand-in hands it the pushes the user sends), keeps its notifications for a tap, runs the one main thread
// (the main looper), and shows the app's dialogs and the device's requests (photo, file, scanned code, sign-in) on
// its screen (Screen). Each command runs on the main thread, and the next is taken once the app is idle: nothing due
// on the main thread, no request in flight, and no handler still running unless it waits for the user.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using SignIn;
using Xamarin.Forms.Internals;
using Activity = Android.App.Activity;
using Application = Xamarin.Forms.Application;

namespace AndroidHost
{
    public sealed class Phone
    {
        /// <summary>The package the app is installed as: the development build that the sign-in callback filters
        /// name.</summary>
        public const string Package = "com.dev.gardetra.nortatro";

        /// <summary>How long a command may keep the app busy before the screen takes the next one.</summary>
        static readonly TimeSpan BusyLimit = TimeSpan.FromSeconds(60);

        readonly TextWriter output;
        readonly Instrumentation instrumentation = new Instrumentation();
        readonly BlockingCollection<Work> work = new BlockingCollection<Work>();
        readonly List<Waiting> waiting = new List<Waiting>();
        MainThreadContext context;
        Activity activity;
        int requestsInFlight;
        Browser browser;

        public Phone(TextWriter output)
        {
            this.output = output;
            Screen = new Screen(this);
        }

        public Screen Screen { get; }

        public Activity Activity => activity;

        /// <summary>True once the app has ended (back past its first page, a crash, or quit).</summary>
        public bool Closed { get; private set; }

        /// <summary>The dialogs and device requests waiting for the user's answer, the last on top.</summary>
        internal List<Waiting> Waiting => waiting;

        /// <summary>Starts the main thread and on it the activity, with a launch intent; returns once the app is
        /// idle.</summary>
        public void Start(Type activityType)
        {
            // An Android app's documents folder (MyDocuments, Personal) is its private files folder.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FileSystem.AppDataDirectory);
            var main = new Thread(Loop) { Name = "main", IsBackground = true };
            main.Start();
            Do(() => Launch(activityType));
        }

        /// <summary>Runs one command line of the screen; returns once the app is idle again.</summary>
        public void Send(string line) => Do(() => Execute(line));

        internal void Print(string line)
        {
            lock (output)
            {
                output.WriteLine(line);
                output.Flush();
            }
        }

        void Do(Action action)
        {
            var item = new Work(action);
            work.Add(item);
            item.Done.Wait();
        }

        void Launch(Type activityType)
        {
            Android.App.Application.Package = Package;
            DeviceStandIn.Opened += Shown;
            SystemScreen.Shown += Shown;
            DeviceStandIn.Answer = (kind, prompt) =>
            {
                var request = new DeviceRequest(kind, prompt);
                waiting.Add(request);
                return request.Task;
            };
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) => Add(new Alert(arguments)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, arguments) => Add(new ActionSheet(arguments)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, arguments) => Add(new Prompt(arguments)));
            MessagingCenter.Subscribe<Page, bool>(this, Page.BusySetSignalName, (page, busy) => Print(busy ? "[busy] " + Screen.Describe(page) : "[busy] done"));
            DiagnosticListener.AllListeners.Subscribe(new RequestCounter(this));

            activity = (Activity)Activator.CreateInstance(activityType);
            activity.Intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            instrumentation.CallActivityOnCreate(activity, null);
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);
            PushService.Start(activityType.Assembly);
        }

        /// <summary>Something the device shows: printed; the browser comes in front of the app.</summary>
        void Shown(string kind, string text)
        {
            Print($"[{kind}] {text}");
            if (kind == "browser" && Looper.MyLooper() == Looper.MainLooper && !Closed)
            {
                OpenBrowser(text);
            }
        }

        /// <summary>The browser covers the app, which stops, until the user comes back (back) or a page of the
        /// sign-in service sends the browser back to the app.</summary>
        void OpenBrowser(string address)
        {
            if (browser == null)
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    instrumentation.CallActivityOnPause(activity);
                    instrumentation.CallActivityOnStop(activity);
                });
            }
            else
            {
                waiting.Remove(browser);
            }
            browser = new Browser(this, address);
            waiting.Add(browser);
            var redirect = SignInService.Redirect(address);
            if (redirect != null)
            {
                new Handler(Looper.MainLooper).Post(() => ReturnFromBrowser(redirect));
            }
        }

        /// <summary>The browser closes; a redirect to an address the activity's intent filters take goes to it
        /// as a new intent; then the activity starts and resumes again.</summary>
        internal void ReturnFromBrowser(string redirect)
        {
            if (browser == null)
            {
                return;
            }
            waiting.Remove(browser);
            browser = null;
            if (redirect != null && Takes(new Uri(redirect)))
            {
                instrumentation.CallActivityOnNewIntent(activity, new Intent(Intent.ActionView, Android.Net.Uri.Parse(redirect)));
            }
            else if (redirect != null)
            {
                Print("[browser] no app opens " + redirect);
            }
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);
        }

        /// <summary>True when one of the activity's intent filters takes the address.</summary>
        bool Takes(Uri address) => activity.GetType().GetCustomAttributes(typeof(IntentFilterAttribute), true).Cast<IntentFilterAttribute>()
            .Any(filter => string.Equals(filter.DataScheme, address.Scheme, StringComparison.OrdinalIgnoreCase)
                && (filter.DataHost == null || string.Equals(filter.DataHost, address.Host, StringComparison.OrdinalIgnoreCase))
                && address.AbsolutePath.StartsWith(filter.DataPathPrefix ?? "", StringComparison.Ordinal));

        void Add(Waiting item)
        {
            waiting.Add(item);
            Print(item.Describe());
        }

        void Execute(string line)
        {
            var words = Words(line);
            if (words.Count == 0)
            {
                return;
            }
            var command = words[0].ToLowerInvariant();
            if (Closed && command != "quit")
            {
                Print("[screen] the app is not running");
                return;
            }
            string Arg(int index) => words.Count > index ? words[index] : throw new ArgumentException($"'{command}' needs more: see README \"Start\"");
            string Rest(int index) => words.Count > index ? string.Join(" ", words.Skip(index)) : Arg(index);
            switch (command)
            {
                case "show":
                    Screen.Show();
                    break;
                case "tap":
                    Screen.Tap(words.Skip(1).ToList());
                    break;
                case "type":
                    Screen.Type(words.Skip(1).Take(words.Count > 2 && words[1].StartsWith("#") ? 2 : 1).ToList(), Rest(words.Count > 2 && words[1].StartsWith("#") ? 3 : 2));
                    break;
                case "pick":
                    Screen.Pick(words.Skip(1).Take(words.Count > 2 && words[1].StartsWith("#") ? 2 : 1).ToList(), Rest(words.Count > 2 && words[1].StartsWith("#") ? 3 : 2));
                    break;
                case "answer":
                    Answer(Rest(1));
                    break;
                case "back":
                    Back();
                    break;
                case "intent":
                    DeliverIntent(words.Skip(1).ToList());
                    break;
                case "pull":
                    Screen.Pull();
                    break;
                case "callback":
                    Screen.Callback(words.Skip(1).Take(1).ToList(), Rest(2));
                    break;
                case "push":
                    Push(words.Skip(1).ToList());
                    break;
                case "notification":
                    TapNotification(words.Skip(1).ToList());
                    break;
                case "install":
                    DeviceStandIn.Apps.Add(Arg(1));
                    Print($"[screen] an app that opens {Arg(1)}: links is installed");
                    break;
                case "location":
                    DeviceStandIn.Location = new Location(double.Parse(Arg(1), System.Globalization.CultureInfo.InvariantCulture), double.Parse(Arg(2), System.Globalization.CultureInfo.InvariantCulture));
                    // The place's postal and country code, which reverse geocoding gives for it.
                    DeviceStandIn.PostalCode = words.Count > 4 ? Arg(3) : null;
                    DeviceStandIn.CountryCode = words.Count > 4 ? Arg(4) : null;
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Print($"[screen] unknown command '{command}': show, tap, type, pick, answer, back, pull, intent, callback, push, notification, install, location, quit");
                    break;
            }
        }

        /// <summary>The line's words; a word in double quotes may hold spaces.</summary>
        static List<string> Words(string line)
        {
            var words = new List<string>();
            var i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                if (line[i] == '"')
                {
                    var end = line.IndexOf('"', i + 1);
                    end = end < 0 ? line.Length : end;
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                var start = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i]))
                {
                    i++;
                }
                words.Add(line.Substring(start, i - start));
            }
            return words;
        }

        void Answer(string text)
        {
            var top = waiting.LastOrDefault();
            if (top == null)
            {
                Print("[screen] nothing is waiting for an answer");
                return;
            }
            if (top is DeviceRequest request && request.Kind == "signin" && !Uri.IsWellFormedUriString(text, UriKind.Absolute) && browser != null && SignInService.IsSignInPage(browser.Address))
            {
                // An e-mail address given on the sign-in page: the page answers with the callback address.
                text = SignInService.SignIn(browser.Address, text);
                waiting.Remove(top);
                top.Answer(text);
                ReturnFromBrowser(null);
                return;
            }
            if (top.Answer(text))
            {
                waiting.Remove(top);
            }
            else
            {
                Print("[screen] " + top.Describe() + " has no '" + text + "'");
            }
        }

        void Back()
        {
            var top = waiting.LastOrDefault();
            if (top != null)
            {
                waiting.Remove(top);
                top.Cancel();
                return;
            }
            if (Screen.Back())
            {
                return;
            }
            activity.OnBackPressed();
            if (activity.IsFinishing)
            {
                Close("[screen] the app closed");
            }
        }

        /// <summary>A link or a push: "intent [uri] [key=value ...]".</summary>
        void DeliverIntent(List<string> words)
        {
            var intent = new Intent(Intent.ActionView);
            foreach (var word in words)
            {
                var equals = word.IndexOf('=');
                var colon = word.IndexOf(':');
                if (equals > 0 && (colon < 0 || equals < colon))
                {
                    intent.PutExtra(word.Substring(0, equals), word.Substring(equals + 1));
                }
                else
                {
                    intent.Data = Android.Net.Uri.Parse(word);
                }
            }
            NewIntent(intent);
        }

        void NewIntent(Intent intent)
        {
            instrumentation.CallActivityOnPause(activity);
            instrumentation.CallActivityOnNewIntent(activity, intent);
            instrumentation.CallActivityOnResume(activity);
        }

        /// <summary>A push from the push service to the app: "push key=value ...".</summary>
        void Push(List<string> words)
        {
            var data = words.Where(word => word.IndexOf('=') > 0).ToDictionary(word => word.Substring(0, word.IndexOf('=')), word => word.Substring(word.IndexOf('=') + 1));
            if (!PushService.Send(data))
            {
                Print("[screen] the app takes no pushes");
            }
        }

        /// <summary>A tap on a notification in the notification area, the last one or the last whose text has the
        /// words: it goes, and its intent goes to the activity.</summary>
        void TapNotification(List<string> words)
        {
            var text = string.Join(" ", words);
            var posted = NotificationManager.Instance.Posted;
            var notification = posted.LastOrDefault(n => $"{n.Title}: {n.Text}".Contains(text, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"no notification '{text}' is shown");
            posted.Remove(notification);
            if (notification.ContentIntent != null)
            {
                NewIntent(notification.ContentIntent.Intent);
            }
        }

        void Quit()
        {
            if (!Closed)
            {
                Close("[screen] the app closed");
            }
            Print("[screen] bye");
            work.CompleteAdding();
        }

        void Close(string why)
        {
            Closed = true;
            instrumentation.CallActivityOnPause(activity);
            instrumentation.CallActivityOnStop(activity);
            Print(why);
        }

        void Crash(Exception ex)
        {
            Console.Error.WriteLine(ex);
            Print($"[crash] {ex.GetType().Name}: {ex.Message}");
            if (!Closed)
            {
                Closed = true;
                Print("[screen] the app stopped");
            }
        }

        bool IsIdle()
        {
            if (!Looper.MainLooper.Queue.IsIdle || Volatile.Read(ref requestsInFlight) > 0)
            {
                return false;
            }
            return context.Handlers == 0 || Closed || waiting.Count > 0 || Screen.HasPopup;
        }

        void Loop()
        {
            Looper.PrepareMainLooper();
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            var queue = Looper.MainLooper.Queue;
            Work current = null;
            var busy = Stopwatch.StartNew();
            var quiet = new Stopwatch();
            while (true)
            {
                bool ran;
                try
                {
                    ran = queue.RunNext(current == null ? 20 : 5);
                    if (ran && !Closed)
                    {
                        Screen.Update();
                    }
                }
                catch (Exception ex)
                {
                    Crash(ex);
                    ran = true;
                }
                if (ran || !IsIdle())
                {
                    quiet.Reset();
                    if (current == null || busy.Elapsed < BusyLimit)
                    {
                        continue;
                    }
                    Print("[screen] the app is still busy");
                }
                else if (!quiet.IsRunning)
                {
                    quiet.Start();
                    continue;
                }
                else if (quiet.ElapsedMilliseconds < 30)
                {
                    continue;
                }
                current?.Done.Set();
                current = null;
                if (work.IsCompleted)
                {
                    return;
                }
                if (!work.TryTake(out current, 20))
                {
                    continue;
                }
                busy.Restart();
                quiet.Reset();
                try
                {
                    current.Action();
                    if (!Closed)
                    {
                        Screen.Update();
                    }
                }
                catch (ArgumentException ex)
                {
                    Print("[screen] " + ex.Message);
                }
                catch (Exception ex)
                {
                    Crash(ex);
                }
            }
        }

        sealed class Work
        {
            public Work(Action action)
            {
                Action = action;
            }

            public Action Action { get; }

            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim();
        }

        /// <summary>The main thread's context: awaits come back to the main looper, and async void handlers are
        /// counted while they run.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Handler handler = new Handler(Looper.MainLooper);
            int handlers;

            public int Handlers => Volatile.Read(ref handlers);

            public override void Post(SendOrPostCallback d, object state) => handler.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Looper.MyLooper() == Looper.MainLooper)
                {
                    d(state);
                    return;
                }
                var done = new TaskCompletionSource<bool>();
                handler.Post(() =>
                {
                    d(state);
                    done.SetResult(true);
                });
                done.Task.Wait();
            }

            public override void OperationStarted() => Interlocked.Increment(ref handlers);

            public override void OperationCompleted() => Interlocked.Decrement(ref handlers);

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Counts the HTTP requests in flight.</summary>
        sealed class RequestCounter : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            readonly Phone phone;

            public RequestCounter(Phone phone)
            {
                this.phone = phone;
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this);
                }
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref phone.requestsInFlight);
                }
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref phone.requestsInFlight);
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }

    /// <summary>A dialog or a device request on the screen, waiting for the user.</summary>
    abstract class Waiting
    {
        public abstract string Describe();

        /// <summary>Gives the answer; false when the answer is not one this dialog offers.</summary>
        public abstract bool Answer(string text);

        public abstract void Cancel();

        protected static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    sealed class Alert : Waiting
    {
        readonly AlertArguments arguments;

        public Alert(AlertArguments arguments)
        {
            this.arguments = arguments;
        }

        public override string Describe() => $"[alert] {arguments.Title}: {arguments.Message} ({string.Join(" | ", new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null))})";

        public override bool Answer(string text)
        {
            if (Same(arguments.Accept, text))
            {
                arguments.SetResult(true);
                return true;
            }
            if (Same(arguments.Cancel, text))
            {
                arguments.SetResult(false);
                return true;
            }
            return false;
        }

        public override void Cancel() => arguments.SetResult(false);
    }

    /// <summary>The browser in front of the app, at an address; on a sign-in page of the single sign-on service the
    /// answer is the e-mail address to sign in with.</summary>
    sealed class Browser : Waiting
    {
        readonly Phone phone;

        public Browser(Phone phone, string address)
        {
            this.phone = phone;
            Address = address;
        }

        public string Address { get; }

        public override string Describe() => $"[browser] {Address} " + (SignInService.IsSignInPage(Address) ? "(a sign-in page: answer with your e-mail address; back returns to the app)" : "(back returns to the app)");

        public override bool Answer(string text)
        {
            if (!SignInService.IsSignInPage(Address))
            {
                return false;
            }
            phone.ReturnFromBrowser(SignInService.SignIn(Address, text));
            return true;
        }

        public override void Cancel() => phone.ReturnFromBrowser(null);
    }

    sealed class ActionSheet : Waiting
    {
        readonly ActionSheetArguments arguments;

        public ActionSheet(ActionSheetArguments arguments)
        {
            this.arguments = arguments;
        }

        IEnumerable<string> Buttons => new[] { arguments.Destruction }.Concat(arguments.Buttons ?? new string[0]).Concat(new[] { arguments.Cancel }).Where(b => b != null);

        public override string Describe() => $"[action sheet] {arguments.Title} ({string.Join(" | ", Buttons)})";

        public override bool Answer(string text)
        {
            var button = Buttons.FirstOrDefault(b => Same(b, text));
            if (button == null)
            {
                return false;
            }
            arguments.SetResult(button);
            return true;
        }

        public override void Cancel() => arguments.SetResult(arguments.Cancel);
    }

    /// <summary>A prompt: the answer is the text typed in, or its cancel button.</summary>
    sealed class Prompt : Waiting
    {
        readonly PromptArguments arguments;

        public Prompt(PromptArguments arguments)
        {
            this.arguments = arguments;
        }

        public override string Describe() => $"[prompt] {arguments.Title}: {arguments.Message} [{arguments.Placeholder}] ({arguments.Accept} | {arguments.Cancel})";

        public override bool Answer(string text)
        {
            arguments.SetResult(Same(arguments.Cancel, text) ? null : text);
            return true;
        }

        public override void Cancel() => arguments.SetResult(null);
    }

    /// <summary>The app asked the device for a photo, a file, a scanned code or a sign-in: the answer is the path,
    /// the code or the callback address.</summary>
    sealed class DeviceRequest : Waiting
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        public DeviceRequest(string kind, string prompt)
        {
            Kind = kind;
            Prompt = prompt;
        }

        public string Kind { get; }

        public string Prompt { get; }

        public Task<string> Task => answer.Task;

        public override string Describe() => $"[request] {Kind}: {Prompt} (answer with the {(Kind == "code" ? "code" : Kind == "signin" ? "callback address" : "path")}, back cancels)";

        public override bool Answer(string text)
        {
            answer.TrySetResult(text);
            return true;
        }

        public override void Cancel() => answer.TrySetResult(null);
    }
}
