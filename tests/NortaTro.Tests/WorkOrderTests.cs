using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NortaTro.BOs;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Essentials;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>The work order (WO_Popup, the home page's banner), supplier call-in and advanced supplier
    /// order entry, over the seed's work orders 84512001 (store 0100, one part ordered) and 84512002 (store 0200).</summary>
    [Collection("Phone")]
    public class WorkOrderTests : System.IDisposable
    {
        readonly PhoneFixture fixture;

        public WorkOrderTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        public void Dispose()
        {
            DeviceStandIn.Location = null;
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        /// <summary>Asks for the work order on the page open, as its tile does, and shows the parts ordered against it.</summary>
        string EnterWorkOrder(string tile, string number)
        {
            fixture.Send("tap " + tile);
            fixture.Send("type WO_Text " + number);
            var said = fixture.Send("tap Submit");
            if (fixture.Phone.Screen.Top is WOPartsPopup)
            {
                said += fixture.Send("tap \"icon U+E5CD\"");
            }
            return said;
        }

        /// <summary>The number of the last list item that shows the text (a drop-down's row after the page's lists).</summary>
        int Item(string text)
        {
            var shown = fixture.Send("show");
            return Regex.Matches(shown, @"#(\d+)\n(?:[ ]*[^ #\n].*\n)*?[ ]*Label """ + Regex.Escape(text) + @"""").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Last();
        }

        [Fact]
        public void TileAsksForTheWorkOrderThenTheHomePageShowsItsBannerToCopyShowItsPartsAndClearIt()
        {
            EnterWorkOrder("\"Supplier Call-In\"", "84512001");
            fixture.Send("back");

            var home = Assert.IsType<HomePageScreen>(fixture.Page);
            var vm = (HomePageViewModel)home.BindingContext;
            Assert.True(vm.WOVisibility);
            Assert.Equal(("84512001", "Store 0100 Springfield"), (vm.TrackingNum, vm.WorkOrderDetails.ShipToAddress));
            Assert.True(vm.ShowHistoryBTnVisible);

            fixture.Send("tap \"icon U+E14D\"");
            Assert.Equal("84512001", fixture.Run(() => Clipboard.GetTextAsync().Result));

            fixture.Send("tap \"icon U+E889\"");
            var parts = (WOPartsPopupViewModel)Assert.IsType<WOPartsPopup>(fixture.Phone.Screen.Top).BindingContext;
            Assert.Equal("CF-2025-2", Assert.Single(parts.WOPartslist).Mfgpartno);
            fixture.Send("tap \"icon U+E5CD\"");

            Assert.Contains("[toast] " + AppResources.Workordercleared, fixture.Send("tap \"Clear WO#\""));
            Assert.False(vm.WOVisibility);
            Assert.True(string.IsNullOrEmpty(fixture.Run(() => App.Database.GetOrderHeader()?.WorkOrder)));
        }

        /// <summary>A work order that is not there (or of another business unit) is refused and asked again; Cancel goes home.</summary>
        [Fact]
        public void WorkOrderThatIsNotThereIsRefusedAndAskedAgainUntilCancel()
        {
            foreach (var number in new[] { "99999", "84512003" })
            {
                Assert.Contains("[toast] " + AppResources.InvalidWO, EnterWorkOrder("\"Supplier Call-In\"", number));
                Assert.IsType<WO_Popup>(fixture.Phone.Screen.Top);
                Assert.Null(fixture.Run(() => App.Database.GetOrderHeader()));
                fixture.Send("tap Cancel");
                Assert.IsType<HomePageScreen>(fixture.Page);
            }
        }

        /// <summary>A link with another work order (checked when the home page next appears) empties the cart and replaces
        /// the store, the parts ordered and the trade's category.</summary>
        [Fact]
        public void NewWorkOrderFromALinkClearsTheCartAndThePartsOfTheOldOne()
        {
            EnterWorkOrder("\"Supplier Call-In\"", "84512001");
            fixture.Send("back");
            fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", new SearchListBO
            {
                ItemId = "W01-300502", ShortDesc = "Pleated air filter", Manufacturer = "Coolflow", MFGPartNumber = "CF-2025-2", UOM = "PK",
                SupplierId = "V000303", SupplierPartNumber = "HH-9920", Quantity = 1, BasePrice = 52.8
            }));
            Assert.Equal("84512001", fixture.Run(() => App.Database.GetCurrentCartOrder()).WorkOrder);

            fixture.Send("intent https://ordering-portal.example/track?trackingnumber=84512002");
            fixture.Send("tap \"Truck Stock\"");
            fixture.Send("back");

            Assert.Null(fixture.Run(() => App.Database.GetCurrentCartOrder()));
            var header = fixture.Run(() => App.Database.GetOrderHeader());
            Assert.Equal(("84512002", "L0002"), (header.WorkOrder, header.ShipTo));
            Assert.Empty(fixture.Run(() => App.Database.GetWOParts()));
            Assert.Equal("PLUMBING", fixture.Run(() => App.Database.GetUserDictionary("Category").Value));
            Assert.Equal("84512002", ((HomePageViewModel)fixture.Page.BindingContext).TrackingNum);
        }

        [Fact]
        public void SupplierCallInOffersTheNearestBranchFirstAndSendsTheRequestWithItsPhoto()
        {
            var photo = Path.Combine(Path.GetTempPath(), "call-in-" + System.Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            fixture.Send("location 37.08 -94.51");
            EnterWorkOrder("\"Supplier Call-In\"", "84512001");
            var vm = (SupplierOrderEntryViewModel)Assert.IsType<SupplierOrderEntryScreen>(fixture.Page).BindingContext;
            Assert.Equal(("A-10021", "Coolflow", "CF-RTU-5"), (vm.ASSETID, vm.Make, vm.MODEL));

            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.PlsSelectVndr}", fixture.Send("tap Submit"));
            fixture.Send("answer OK");

            fixture.Send("tap Select");
            fixture.Send("tap \"Ridgeway Plumbing Supply\"");
            Assert.Equal(new[] { ("220 Range Line Road, Joplin, MO", true), ("80 Pipe Lane, Springfield, MO", true), ("9 Old Mill Road, Tulsa, OK", false) },
                vm.AddrList.Select(a => (a.Address, a.IsEnabled)));
            Assert.Equal("220 Range Line Road, Joplin, MO", vm.VendorAddr);
            fixture.Send("type Comments Fan seized");
            fixture.Send("tap Attach");
            fixture.Send($"answer \"{AppResources.CapturefromCamera}\"");
            fixture.Send("answer " + photo);
            Assert.Single(vm.FileNameList);

            var said = fixture.Send("tap Submit");
            Assert.Matches($@"\[alert\] {AppResources.Confirmation}: {AppResources.RequestID} 9\d+ {AppResources.IsSubmittedSuccess}", said);
            fixture.Send("answer OK");
            Assert.IsType<HomePageScreen>(fixture.Page);
        }

        [Fact]
        public void AdvancedSupplierOrderEntryListsTheSuppliersPOsAndCreatesOneWhoseNumberCanBeCopied()
        {
            EnterWorkOrder("\"Advanced Supplier Order Entry\"", "84512001");
            var vm = (AdvancedSupplierOrderEntryViewModel)Assert.IsType<AdvancedSupplierOrderEntry>(fixture.Page).BindingContext;
            Assert.Contains(vm.AdvancedSupplierOrderList, po => po.PO_ID == "PO700102");

            fixture.Send("tap Select");
            fixture.Send($"tap #{Item("Halden HVAC Parts")}");
            Assert.All(vm.AdvancedSupplierOrderList, po => Assert.Equal("Halden HVAC Parts", po.Vendor_Name));
            Assert.Contains(vm.AdvancedSupplierOrderList, po => po.PO_ID == "PO700101");

            fixture.Send("tap \"Create New\"");
            var popup = Assert.IsType<SuccessPOPopup>(fixture.Phone.Screen.Top);
            var number = vm.POID;
            Assert.StartsWith("PO", number);
            Assert.Contains("[toast] " + AppResources.POCopied, fixture.Send("tap \"icon U+E14D\""));
            Assert.Equal(number, fixture.Run(() => Clipboard.GetTextAsync().Result));
            fixture.Send("tap Done");
            Assert.Contains(vm.AdvancedSupplierOrderList, po => po.PO_ID == number && po.ISA_WORK_ORDER_NO == "84512001");
        }
    }
}
