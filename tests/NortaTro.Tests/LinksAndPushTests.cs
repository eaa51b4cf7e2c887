using System;
using System.Linq;
using Firebase.Messaging;
using NortaTro.BOs;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Essentials;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace NortaTro.Tests
{
    /// <summary>The outside sites, the other app, contact, release notes, refresh, links and pushes.</summary>
    [Collection("Phone")]
    public class LinksAndPushTests
    {
        readonly PhoneFixture fixture;

        public LinksAndPushTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in as JSMITH, runs the steps, closes a popup they left open and signs out.</summary>
        void AsJaneSmith(Action steps)
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            try
            {
                steps();
            }
            finally
            {
                for (var i = 0; i < 3 && (fixture.Phone.Screen.Top is Rg.Plugins.Popup.Pages.PopupPage || !(fixture.Phone.Screen.Top is Xamarin.Forms.Page)); i++)
                {
                    fixture.Send("back");
                }
                fixture.SignOut();
            }
        }

        [Fact]
        public void ReferenceSiteWarnsThenOpensInTheBrowser()
        {
            AsJaneSmith(() =>
            {
                fixture.Send("tap \"Reference Sites\"");
                Assert.Contains($"[alert] {AppResources.Warning}: {AppResources.LinkRefInfo}", fixture.Send("tap https://sds.example/"));
                Assert.Contains("[browser] https://sds.example/", fixture.Send("answer OK"));
                fixture.Send("back");
            });
        }

        [Fact]
        public void EquipmentPortalOpensInTheAppAndSignsInWithTheUsersCredentials()
        {
            AsJaneSmith(() =>
            {
                fixture.Send("tap \"Reference Sites\"");
                fixture.Send("tap https://signin.example/");
                var said = fixture.Send("answer OK");

                Assert.IsType<HYWebview>(fixture.Page);
                Assert.Contains("[webview] https://signin.example/", said);
                Assert.Contains("[webview] runs document.getElementById(\"okta-signin-username\").value=\"jsmith@tarrow-equipment.example\";", said);
                Assert.Contains("[webview] runs document.getElementById(\"okta-signin-password\").value=\"Lift#2024up\";", said);
                Assert.Contains("[webview] runs document.getElementById(\"okta-signin-submit\").click();", said);
            });
        }

        /// <summary>A user with no portal sign-in on record: the app's alert, the page closed, nothing logged.</summary>
        [Fact]
        public void EquipmentPortalWithoutASignInOnRecordClosesWithTheAlertAlone()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                fixture.Send("tap \"Reference Sites\"");
                fixture.Send("tap https://signin.example/");
                Assert.Contains($"[alert] {AppResources.Error}: {AppResources.ExternalError}", fixture.Send("answer OK"));
                Assert.Empty(fixture.Logged(() => fixture.Send("answer OK")));
                Assert.IsType<ReferenceSitesScreen>(fixture.Page);
            }
            finally
            {
                fixture.SignOut();
            }
        }

        [Fact]
        public void TechHubAndIncidentsTilesOpenTheirSitesInTheBrowser()
        {
            AsJaneSmith(() =>
            {
                Assert.Contains("[browser] https://techdocs.example/Docs/Index", fixture.Send("tap \"Tech Hub\""));
                fixture.Send("back");
                Assert.Contains("[browser] https://helpdesk.example/incident/new?user=JSMITH&bu=I0W01&email=jane.smith%40tarrow.example&order_number=&workorder=",
                    fixture.Send($"tap {AppResources.Incidents}"));
                fixture.Send("back");
            });
        }

        [Fact]
        public void TechVaultAsksForTheWorkOrderThenOpensTechVaultSignedIn()
        {
            AsJaneSmith(() =>
            {
                fixture.Send($"tap \"{AppResources.TechVault}\"");
                Assert.IsType<WO_Popup>(fixture.Phone.Screen.Top);
                fixture.Send("type WO_Text 84512001");
                var said = fixture.Send("tap Submit");

                Assert.Matches(@"\[browser\] https://techvault\.example/launch\?token=[0-9A-F]{32}&user=JSMITH&wotype=Reactive", said);
                fixture.Send("back");
            });
        }

        [Fact]
        public void OtherAppOpensAtTheWorkOrderOrAsksToInstallIt()
        {
            AsJaneSmith(() =>
            {
                Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.InstallUpdate}", fixture.Send("tap \"Launch Zenrilin MM\""));
                fixture.Send("answer OK");
                try
                {
                    fixture.Send("install zeusmaterialmanagement");
                    Assert.Contains("[launcher] zeusmaterialmanagement://", fixture.Send("tap \"Launch Zenrilin MM App\""));
                }
                finally
                {
                    DeviceStandIn.Apps.Remove("zeusmaterialmanagement");
                }
            });
        }

        [Fact]
        public void ContactUsDialsAndWritesToTheSitesContact()
        {
            AsJaneSmith(() =>
            {
                Assert.Contains("[dialer] 555-0100", fixture.Send("tap 555-0100"));
                Assert.Contains("[email] to facilities.help@tarrow.example", fixture.Send("tap facilities.help@tarrow.example"));
            });
        }

        [Fact]
        public void ReleaseNotesFromTheVersionLabelAndTheirHistoryPage()
        {
            AsJaneSmith(() =>
            {
                fixture.Send($"tap \"{AppResources.AppVersion}:1.0.0\"");
                Assert.IsType<ReleaseNotesPopup>(fixture.Phone.Screen.Top);
                var said = fixture.Send("tap \"icon U+E889\"");

                Assert.IsType<ReleaseNotesHistoryWebView>(fixture.Page);
                Assert.Contains("[webview] https://portal.example/ZEUSWM/ReleaseNotesHistory.aspx?qp_mob=", said);
                // The page has no flyout (no Logout): back to the home page.
                fixture.Send("back");
            });
        }

        [Fact]
        public void RefreshSignsInAgainAndReloadsHomeAfterTheConfirmationAndCancelLeavesAll()
        {
            AsJaneSmith(() =>
            {
                var token = fixture.Run(() => SecureStorage.GetAsync("auth_token").Result);
                fixture.Send("tap Refresh");
                Assert.DoesNotContain("[toast]", fixture.Send("answer Cancel"));
                Assert.Equal(token, fixture.Run(() => SecureStorage.GetAsync("auth_token").Result));

                string Flyout() => fixture.Send("show").Split('\n').First(line => line.Contains("Flyout:"));
                var flyout = Flyout();
                fixture.Send("tap Refresh");
                var said = fixture.Send($"answer {AppResources.Refresh}");

                Assert.Contains("[toast] Refreshing", said);
                Assert.Equal(flyout, Flyout());
                Assert.NotEqual(token, fixture.Run(() => SecureStorage.GetAsync("auth_token").Result));
                Assert.Equal("JSMITH", fixture.Run(() => App.Database.GetCurrentUserDetails().UserID));
                Assert.IsType<HomePageScreen>(fixture.Page);
            });
        }

        /// <summary>Ends a session a failed test left open, so that the link or push comes while signed out.</summary>
        void SignedOut()
        {
            if (fixture.Run(() => App.Database?.GetCurrentUserDetails()) != null)
            {
                fixture.SignOut();
            }
        }

        HomePageViewModel Home => (HomePageViewModel)fixture.Page.BindingContext;

        /// <summary>A link while signed in: taken when the home page appears again.</summary>
        void Link(string workOrder)
        {
            fixture.Send("tap \"Reference Sites\"");
            fixture.Send($"intent https://ordering-portal.example/track?trackingnumber={workOrder}");
            fixture.Send("tap Home");
            if (fixture.Phone.Screen.Top is WOPartsPopup)
            {
                fixture.Send("tap \"icon U+E5CD\"");
            }
        }

        [Fact]
        public void LinkWhileSignedOutSetsTheWorkOrderAtSignIn()
        {
            SignedOut();
            fixture.Send("intent nortatro://workorder?trackingnumber=84512002");
            AsJaneSmith(() =>
            {
                var home = Home;
                Assert.True(fixture.Run(() => home.WOVisibility));
                Assert.Equal("84512002", fixture.Run(() => home.TrackingNum));
            });
        }

        /// <summary>The rule's other half, another work order emptying the cart, is WorkOrderTests'.</summary>
        [Fact]
        public void LinkToTheWorkOrderAlreadySetKeepsTheCart()
        {
            AsJaneSmith(() =>
            {
                try
                {
                    Link("84512001");
                    fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", new SearchListBO
                    {
                        ItemId = "W01-300502", ShortDesc = "Pleated air filter, 20x25x2 in", Manufacturer = "Coolflow", MFGPartNumber = "CF-2025-2", UOM = "PK",
                        SupplierId = "V000303", SupplierPartNumber = "HH-9920", Quantity = 1, BasePrice = 52.8
                    }));

                    Link("84512001");

                    Assert.Single(fixture.Run(() => App.Database.GetCurrentCartOrder().LineItemBOs));
                    var home = Home;
                    Assert.Equal("84512001", fixture.Run(() => home.TrackingNum));
                }
                finally
                {
                    fixture.Run(() => App.Database.ClearShoppingCart());
                }
            });
        }

        [Theory]
        [InlineData("redirectscreen=OrderStatusScreen orderid=W1000102", typeof(OrderStatusScreen), "W1000102")]
        [InlineData("redirectscreen=FavoriteItemScreen orderid=W01-100234", typeof(FavItemScreen), "AQ-BV050")]
        [InlineData("redirectscreen=FavoriteOrderScreen orderid=W1000102", typeof(FavoriteOrder), "W1000102")]
        [InlineData("\"message=Order W1000103 is in the quote process\" orderid=W1000103", typeof(OrderStatusScreen), "W1000103")]
        public void PushTappedWhileSignedInOpensThePageItNames(string extras, Type page, string row)
        {
            AsJaneSmith(() =>
            {
                fixture.Send("intent " + extras);

                Assert.IsType(page, fixture.Page);
                Assert.Contains($"Label \"{row}\"", fixture.Send("show"));
                Assert.Null(fixture.Run(() => Application.Current.Properties["orderid"]));
            });
        }

        [Fact]
        public void PushTappedWhileSignedOutOpensItsPageAfterSignIn()
        {
            SignedOut();
            fixture.Send("intent redirectscreen=OrderStatusScreen orderid=W1000102");
            AsJaneSmith(() => Assert.IsType<OrderStatusScreen>(fixture.Page));
        }

        [Fact]
        public void PushServiceTokenIsSentAtSignInAPushRaisesTheBellAndItsNotificationOpensItsPage()
        {
            var start = fixture.Printed().Length;
            AsJaneSmith(() =>
            {
                Assert.Equal(PushService.Token, fixture.Run(() => SecureStorage.GetAsync("firebase_token").Result));
                var count = fixture.Run(() => App.Database.GetUnArchiveNotificationCount().NotificationCount);

                var said = fixture.Send("push \"title=Order Number W1000102 has shipped\" \"message=Your order W1000102 has shipped\" redirectscreen=OrderStatusScreen orderid=W1000102");

                Assert.Contains("[notification] Order Number W1000102 has shipped: Your order W1000102 has shipped", said);
                Assert.Equal(count + 1, fixture.Run(() => App.Database.GetUnArchiveNotificationCount().NotificationCount));
                fixture.Send("notification W1000102");
                Assert.IsType<OrderStatusScreen>(fixture.Page);
            });
            // Logout keeps the token for the next sign-in and ends on the sign-in page, not in an expiry.
            Assert.IsType<LoginScreen>(fixture.Page);
            Assert.DoesNotContain(AppResources.LoginTokenExpired, fixture.Printed().Substring(start));
            Assert.Equal(PushService.Token, fixture.Run(() => SecureStorage.GetAsync("firebase_token").Result));
        }
    }
}
