extern alias server;

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.ExceptionServices;
using AndroidHost;
using NortaTro.Droid;
using NortaTro.PopupScreens;
using NortaTro.Views;
using Xamarin.Forms;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>
    /// The app on the phone stand-in, started through MainActivity as the host does, with the
    /// backend stand-in running. One app per process: the tests of this collection share it.
    /// </summary>
    public sealed class PhoneFixture
    {
        public PhoneFixture()
        {
            Backend.EnsureStarted();
            Phone = new Phone(Output);
            Phone.Start(typeof(MainActivity));
        }

        public StringWriter Output { get; } = new StringWriter();

        public Phone Phone { get; }

        public string Printed()
        {
            lock (Output)
            {
                return Output.ToString();
            }
        }

        /// <summary>Runs one screen command and returns what the phone printed meanwhile.</summary>
        public string Send(string line)
        {
            var start = Printed().Length;
            Phone.Send(line);
            return Printed().Substring(start);
        }

        /// <summary>Runs app code on the main thread, as the app's own handlers run; returns once the app is idle.</summary>
        public void Run(Action action)
        {
            Exception error = null;
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            Phone.Send("");
            if (error != null)
            {
                ExceptionDispatchInfo.Throw(error);
            }
        }

        /// <summary>Does what the action does on the screen; returns the exceptions the app sent to the backend's log meanwhile.</summary>
        public List<string> Logged(Action action)
        {
            var before = server::NortaTro.Server.Data.Current.Logs.Count;
            action();
            return server::NortaTro.Server.Data.Current.Logs.Skip(before).ToList();
        }

        public T Run<T>(Func<T> read)
        {
            var value = default(T);
            Run(() => { value = read(); });
            return value;
        }

        /// <summary>The page the shell shows, under any popup.</summary>
        public Page Page => Run(() => Shell.Current?.CurrentPage);

        /// <summary>Signs in on the sign-in page as a user does; closes the release notes shown at the first
        /// sign-in. Returns what the phone printed.</summary>
        public string SignIn(string user, string password)
        {
            if (Run(() => App.Database?.GetCurrentUserDetails()) != null)
            {
                // A session that a failed test left open.
                SignOut();
            }
            var said = Send("tap \"Sign in with\"");
            said += Send($"type \"Login ID\" {user}");
            said += Send($"type pwdTxt {password}");
            said += Send("tap \"LOG IN\"");
            if (Phone.Screen.Top is ReleaseNotesPopup)
            {
                said += Send("tap \"icon U+E5CD\"");
            }
            return said;
        }

        /// <summary>Logs out with the flyout footer's Logout, answering Yes.</summary>
        public string SignOut()
        {
            return Send("tap Logout") + Send("answer Yes");
        }

        /// <summary>Work order 84512001 (store 0100) from the home page's Supplier Call-In tile: its parts popup closed, back
        /// on the home page.</summary>
        public void SetWorkOrder()
        {
            foreach (var step in new[] { "tap \"Supplier Call-In\"", "type WO_Text 84512001", "tap Submit", "tap \"icon U+E5CD\"", "back" })
            {
                Send(step);
            }
        }

        /// <summary>Back to the home page, then the words searched from its Search tile (the first time, Ship To
        /// applied in the shipment-method popup).</summary>
        public void Search(string words)
        {
            for (int i = 0; i < 6 && !(Page is HomePageScreen); i++)
            {
                Send("back");
            }
            Send("tap Search");
            Send($"type SearchInputEntry {words}\\n");
            if (Phone.Screen.Top is PickupSupplierPopup)
            {
                Send("tap Apply");
            }
        }
    }

    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    [Collection("Phone")]
    public class StartTests
    {
        readonly PhoneFixture fixture;

        public StartTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartShowsTheLoadingPageThenTheSignInPage()
        {
            var printed = fixture.Printed();
            var loading = printed.IndexOf("[screen] LoadingScreen", StringComparison.Ordinal);
            Assert.True(loading >= 0, printed);
            Assert.True(printed.IndexOf("[screen] LoginScreen", loading, StringComparison.Ordinal) > loading, printed);
            Assert.IsType<LoginScreen>(fixture.Phone.Screen.Top);
        }

        [Fact]
        public void LinkWithATrackingNumberIsKeptForTheHomePage()
        {
            fixture.Phone.Send("intent https://ordering-portal.example/track?trackingnumber=AB12");
            try
            {
                Assert.Equal("AB12", Xamarin.Forms.Application.Current.Properties["TrackingNumber"]);
            }
            finally
            {
                // Not kept for the next sign-in of the other tests, which would check that work order.
                fixture.Run(() => Application.Current.Properties.Remove("TrackingNumber"));
            }
        }
    }
}
