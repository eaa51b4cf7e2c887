using System.Collections.Generic;
using System.Reflection;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Essentials;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>Sign-in with user ID and password, through APIHelper against the backend stand-in.</summary>
    [Collection("Phone")]
    public class SignInTests
    {
        readonly PhoneFixture fixture;

        public SignInTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SeedUserSignsInAndReachesTheHomePageWithItsDataStored()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            try
            {
                Assert.IsType<HomePageScreen>(fixture.Page);
                var user = fixture.Run(() => App.Database.GetCurrentUserDetails());
                Assert.Equal("JSMITH", user.UserID);
                Assert.Equal("I0W01", user.BusinessUnit);
                Assert.Equal("US", user.Location);
                Assert.False(string.IsNullOrEmpty(fixture.Run(() => SecureStorage.GetAsync("auth_token").Result)));
                // MobileLogin's favourites, ship-tos and home store reach the local store.
                Assert.Contains(fixture.Run(() => App.Database.GetFavoriteItems()), f => f.ItemID == "W01-100234");
                Assert.Equal(3, fixture.Run(() => App.Database.GetShiptoTable()).Count);
                Assert.Equal("0100", fixture.Run(() => App.Database.GetUserDictionary("HomeStore").Value));
            }
            finally
            {
                fixture.SignOut();
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndCountsAnAttempt()
        {
            var attempts = fixture.Run(() => Attempts((LoginScreenViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext));
            var before = attempts.TryGetValue("JSMITH", out var count) ? count : 1;

            var said = fixture.SignIn("JSMITH", "Parts#2023go");
            fixture.Send("answer OK");

            Assert.Contains("[alert] " + AppResources.LoginFailed + "!:", said);
            Assert.IsType<LoginScreen>(fixture.Page);
            Assert.Null(fixture.Run(() => App.Database?.GetCurrentUserDetails()));
            Assert.Equal(before + 1, attempts["JSMITH"]);
        }

        [Fact]
        public void MissingPasswordIsAskedForBeforeAnyCall()
        {
            var said = fixture.SignIn("JSMITH", "\" \"");
            fixture.Send("answer OK");

            Assert.Contains($"[alert] {AppResources.LoginFailed}!: {AppResources.invalidId_Password}", said);
            Assert.IsType<LoginScreen>(fixture.Page);
        }

        [Fact]
        public void UserOfAnotherBusinessUnitIsRefused()
        {
            var said = fixture.SignIn("KLEE", "Other#2024bu");
            fixture.Send("answer OK");

            Assert.Contains($"[alert] {AppResources.Warning}!: {AppResources.AppPermission}", said);
            Assert.IsType<LoginScreen>(fixture.Page);
            Assert.Null(fixture.Run(() => App.Database?.GetCurrentUserDetails()));
        }

        /// <summary>The failed attempts per user ID that the sign-in page sends with the next try.</summary>
        static Dictionary<string, int> Attempts(LoginScreenViewModel model)
        {
            return (Dictionary<string, int>)typeof(LoginScreenViewModel).GetField("LoginAttempts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model);
        }
    }
}
