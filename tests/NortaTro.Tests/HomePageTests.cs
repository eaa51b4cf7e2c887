using System.Linq;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>The home page's tiles from Homepage_Pageload and Menu_GetMasterData, and the terms popup.</summary>
    [Collection("Phone")]
    public class HomePageTests
    {
        readonly PhoneFixture fixture;

        public HomePageTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void HomePageShowsTheTilesTheSiteAndUserAllowWithTheApprovalCount()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            try
            {
                var page = Assert.IsType<HomePageScreen>(fixture.Page);
                var tiles = fixture.Run(() => ((HomePageViewModel)page.BindingContext).TileList.ToList());

                // The site has every feature; the user's menus give Order Status and Requestor Approval.
                Assert.Equal(new[]
                {
                    AppResources.Search, AppResources.TruckStock, AppResources.SupplierCallIn, "Interactive Images", AppResources.PunchOut,
                    AppResources.NonCatalogRequest, AppResources.Order_Status, AppResources.RequestorApproval, AppResources.Tech_Hub,
                    AppResources.TechVault, AppResources.Incidents, "Launch Zenrilin MM"
                }, tiles.Select(t => t.TileName));
                var approvals = tiles.Single(t => t.TileName == AppResources.RequestorApproval);
                Assert.True(approvals.DisplayNotifCount);
                Assert.Equal("1", approvals.NotifCount);
            }
            finally
            {
                fixture.SignOut();
            }
        }

        /// <summary>MBROWN only here: accepting is kept by the backend stand-in.</summary>
        [Fact]
        public void UserWhoHasNotAcceptedTheTermsIsAskedUntilAccepting()
        {
            fixture.SignIn("MBROWN", "Fix#it2024now");
            try
            {
                Assert.IsType<TermsAndConditionPopup>(fixture.Phone.Screen.Top);
                fixture.Send("tap AgreeButton");
                Assert.IsType<HomePageScreen>(fixture.Phone.Screen.Top);
                Assert.True(fixture.Run(() => App.Database.GetCurrentUserDetails().IsAccptTermsandCond));
            }
            finally
            {
                fixture.SignOut();
            }

            fixture.SignIn("MBROWN", "Fix#it2024now");
            try
            {
                Assert.IsType<HomePageScreen>(fixture.Phone.Screen.Top);
                Assert.True(fixture.Run(() => App.Database.GetCurrentUserDetails().IsAccptTermsandCond));
            }
            finally
            {
                fixture.SignOut();
            }
        }
    }
}
