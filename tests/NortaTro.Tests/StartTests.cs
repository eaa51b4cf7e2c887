using System;
using System.IO;
using AndroidHost;
using NortaTro.Droid;
using NortaTro.Views;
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

            Assert.Equal("AB12", Xamarin.Forms.Application.Current.Properties["TrackingNumber"]);
        }
    }
}
