using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>Single sign-on, through the sign-in service's page in the browser and the backend stand-in.</summary>
    [Collection("Phone")]
    public class SingleSignOnTests
    {
        readonly PhoneFixture fixture;

        public SingleSignOnTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SeedUserSignsInThroughTheBrowserAndReachesTheHomePage()
        {
            if (fixture.Run(() => App.Database?.GetCurrentUserDetails()) != null)
            {
                // A session that a failed test left open.
                fixture.SignOut();
            }
            var page = fixture.Page;
            if (!fixture.Run(() => ((LoginScreenViewModel)page.BindingContext).ShowBothLogin))
            {
                // The user ID and password form of an earlier sign-in.
                fixture.Send("tap Back");
            }
            var said = fixture.Send("tap \"Sign in with Jalvavia\"");
            said += fixture.Send("answer jane.smith@tarrow.example");
            try
            {
                Assert.Contains("[browser] https://login-dev.example/authorize?", said);
                Assert.IsType<HomePageScreen>(fixture.Page);
                var user = fixture.Run(() => App.Database.GetCurrentUserDetails());
                Assert.Equal("JSMITH", user.UserID);
                Assert.True(user.LoggedInAuth0);
            }
            finally
            {
                if (said.Contains("[screen] popup ReleaseNotesPopup"))
                {
                    fixture.Send("tap \"icon U+E5CD\"");
                }
                fixture.SignOut();
            }
        }
    }
}
