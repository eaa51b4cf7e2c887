using System.Collections.Generic;
using System.Linq;
using NortaTro.BOs;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>
    /// Requestor approval and order approval as the seed approver RGRANT, whose orders W1019001-W1019004 no other
    /// test uses (approving and declining are kept by the backend stand-in).
    /// </summary>
    [Collection("Phone")]
    public class ApprovalTests
    {
        readonly PhoneFixture fixture;

        public ApprovalTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void RequestorApprovalFromTheTileApprovesTheTickedOrderAndTheTileCountFollows()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                var before = int.Parse(ApprovalTile().NotifCount);
                fixture.Send($"tap #{Tiles().FindIndex(t => t.TileName == AppResources.RequestorApproval) + 1} \"{AppResources.RequestorApproval}\"");
                Assert.IsType<OrderListScreen>(fixture.Page);
                Assert.Equal(new[] { "W1019001", "W1019002" }, Orders());

                fixture.Send("tap #2 CheckBox");
                var said = fixture.Send("tap APPROVE");

                Assert.Contains("[toast] " + AppResources.Approved, said);
                Assert.Equal(new[] { "W1019001" }, Orders());
                fixture.Send("back");
                Assert.IsType<HomePageScreen>(fixture.Page);
                Assert.Equal((before - 1).ToString(), ApprovalTile().NotifCount);
            }
            finally
            {
                fixture.SignOut();
            }
        }

        /// <summary>Declining a line keeps the order's other line waiting; approving one order keeps the other.</summary>
        [Fact]
        public void ApproveAndDeclineChangeOnlyWhatWasChosenAndADeclineNeedsAReason()
        {
            fixture.SignIn("RGRANT", "Approve#2024ok");
            try
            {
                fixture.Send($"tap \"{AppResources.ApproveOrder}\"");
                Assert.Equal(new[] { "W1019003", "W1019004" }, Orders());
                fixture.Send("tap W1019003");
                Assert.Equal(new[] { "W01-300777", "W01-200115" }, Lines());

                fixture.Send("tap #1 CheckBox");
                fixture.Send("tap DECLINE");
                Assert.Contains("is disabled", fixture.Send("tap DeclineBtn"));
                fixture.Send("pick ReasonPicker \"Too expensive\"");
                fixture.Send("tap DeclineBtn");

                Assert.IsType<DeclinePopup>(fixture.Phone.Screen.Top);
                fixture.Send("tap Done");
                Assert.IsType<OrderListScreen>(fixture.Phone.Screen.Top);
                Assert.Equal(new[] { "W1019003", "W1019004" }, Orders());
                fixture.Send("tap W1019003");
                Assert.Equal(new[] { "W01-200115" }, Lines());
                fixture.Send("back");

                fixture.Send("tap #2 CheckBox");
                var said = fixture.Send("tap APPROVE");
                Assert.Contains("[toast] " + AppResources.Approved, said);
                Assert.Equal(new[] { "W1019003" }, Orders());
            }
            finally
            {
                fixture.SignOut();
            }
        }

        List<HomePageTile> Tiles() => fixture.Run(() => ((HomePageViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).TileList.ToList());

        HomePageTile ApprovalTile() => Tiles().Single(t => t.TileName == AppResources.RequestorApproval);

        List<string> Orders() => fixture.Run(() => ((OrderListViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).OrderList.Select(o => o.OrderNo).ToList());

        List<string> Lines() => fixture.Run(() => ((ItemListViewModel)Xamarin.Forms.Shell.Current.CurrentPage.BindingContext).ItemList.Select(l => l.ItemID).ToList());
    }
}
