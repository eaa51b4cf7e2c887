using System.Linq;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>
    /// RGRANT's notifications (no other test uses them; archiving is kept by the backend stand-in, so a test finds a
    /// notification under New or, once tapped or cleared, under Read).
    /// </summary>
    [Collection("Phone")]
    public class NotificationTests
    {
        const string Holidays = "Store deliveries over the holidays";

        readonly PhoneFixture fixture;

        public NotificationTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BellListsTheNewOnesATapOpensAndArchivesOneClearAllTheRestAndTheCountFollows()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                var before = Count();
                fixture.Send("tap NotificationBellIcon");
                Assert.IsType<NotificationScreen>(fixture.Page);
                Assert.Equal(before, Listed().Length);
                Assert.Contains(Holidays, Listed());

                var shown = fixture.Send($"tap \"{Holidays}\"") + fixture.Send("show");
                Assert.IsType<NotificationDetailScreen>(fixture.Page);
                Assert.Contains("Deliveries pause on public holidays.", shown);
                fixture.Send("back");
                Assert.DoesNotContain(Holidays, Listed());
                Assert.Equal(before - 1, Count());

                fixture.Send($"tap \"{AppResources.ClearAll}\"");
                Assert.Empty(Listed());
                Assert.Equal(0, Count());
                fixture.Send($"tap {AppResources.Read}");
                Assert.Contains(Holidays, Listed());

                fixture.Send("back");
                fixture.Send($"tap {AppResources.Notifications}");
                Assert.Empty(Listed());
            }
            finally
            {
                fixture.SignOut();
            }
        }

        /// <summary>ORD opens Order Status on the order, FORD the favourite orders on the order, FITM the favourite items on the item.</summary>
        [Fact]
        public void ATappedNotificationGoesWhereItsTypePoints()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                fixture.Send($"tap {AppResources.Notifications}");
                Open("Order Number WM1019005 has shipped");
                var orderStatus = Assert.IsType<OrderStatusScreen>(fixture.Page);
                Assert.Equal("WM1019005", fixture.Run(() => ((Xamarin.Forms.Entry)orderStatus.FindByName("Searchbar")).Text));
                fixture.Send("back");

                Open("Favorite Order : W1000101 shared");
                Assert.IsType<FavoriteOrder>(fixture.Page);
                Assert.Equal("W1000101", fixture.Run(() => ((FavouriteOrderVM)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).Searchtext));
                Assert.Contains("Label \"W1000101\" (tap)", fixture.Send("show"));
                fixture.Send("back");

                Open("Favorite Item : W01-100234 shared");
                Assert.IsType<FavItemScreen>(fixture.Page);
                Assert.Equal("W01-100234", fixture.Run(() => ((FavItemViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).SerachText));
                Assert.Contains("Label \"AQ-BV050\" (tap)", fixture.Send("show"));
            }
            finally
            {
                fixture.SignOut();
            }
        }

        /// <summary>Taps the notification under New, or under Read once it is archived.</summary>
        void Open(string title)
        {
            if (!Listed().Contains(title))
            {
                fixture.Send($"tap {AppResources.Read}");
            }
            fixture.Send($"tap \"{title}\"");
        }

        /// <summary>The bell's unread count, as the app keeps it.</summary>
        double Count() => fixture.Run(() => App.Database.GetUnArchiveNotificationCount()?.NotificationCount ?? 0);

        string[] Listed() => fixture.Run(() => ((NotificationViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).GroupedNotificationsByDateTime.SelectMany(g => g).Select(n => n.NotifyTitle).ToArray());
    }
}
