using System.IO;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Essentials;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>The session ends by logout, or when the backend answers 401 to the stored token.</summary>
    [Collection("Phone")]
    public class SessionTests
    {
        readonly PhoneFixture fixture;

        public SessionTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void LogoutWipesTheUsersRecordsAndReturnsToSignInWithTheUserIdKept()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");

            fixture.SignOut();

            var page = Assert.IsType<LoginScreen>(fixture.Page);
            Assert.Null(fixture.Run(() => App.Database?.GetCurrentUserDetails()));
            Assert.Empty(fixture.Run(() => new SQLiteDataAccess().GetFavoriteItems()));
            Assert.Equal("JSMITH", fixture.Run(() => ((LoginScreenViewModel)page.BindingContext).UserID));
        }

        /// <summary>From the cart, from a page above the first page of a menu item, and on a phone that never got a push
        /// token, Logout ends on the sign-in page with nothing logged.</summary>
        [Fact]
        public void LogoutFromAnyPageEndsOnSignInWithNothingLogged()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            fixture.Send("tap CartIcon");
            Assert.Empty(fixture.Logged(() => fixture.SignOut()));
            Assert.IsType<LoginScreen>(fixture.Page);

            fixture.SignIn("JSMITH", "Parts#2024go");
            fixture.Send("tap \"Reference Sites\"");
            fixture.Send("tap https://signin.example/");
            fixture.Send("answer OK");
            Assert.Empty(fixture.Logged(() => fixture.SignOut()));
            Assert.IsType<LoginScreen>(fixture.Page);

            fixture.SignIn("JSMITH", "Parts#2024go");
            var token = fixture.Run(() => SecureStorage.GetAsync("firebase_token").Result);
            fixture.Run(() => SecureStorage.Remove("firebase_token"));
            try
            {
                Assert.Empty(fixture.Logged(() => fixture.SignOut()));
                Assert.IsType<LoginScreen>(fixture.Page);
            }
            finally
            {
                fixture.Run(() => SecureStorage.SetAsync("firebase_token", token));
            }
        }

        [Fact]
        public void CallRefusedWith401EndsTheSessionAndReturnsToSignIn()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            try
            {
                fixture.Run(() => SecureStorage.SetAsync("auth_token", "0BSOLETE").Wait());
                var start = fixture.Printed().Length;
                fixture.Run(() => { _ = APIHelper.CallAPIAsync(moduleNames.Menu, methodNames.Menu_GetMasterData, "", APIType.GARDETRATimeout); });
                fixture.Send("answer OK");

                Assert.Contains($"[alert] {AppResources.Alert}: Session expired, please login again", fixture.Printed().Substring(start));
                Assert.IsType<LoginScreen>(fixture.Page);
                Assert.Null(fixture.Run(() => new SQLiteDataAccess().GetCurrentUserDetails()));
            }
            finally
            {
                if (!(fixture.Page is LoginScreen))
                {
                    fixture.SignOut();
                }
            }
        }
    }
}
