extern alias server;

using System;
using System.IO;
using System.Linq;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;
using ServerData = server::NortaTro.Server.Data;

namespace NortaTro.Tests
{
    /// <summary>The non-catalog request (its work order, its form, the branch to the sourced entry), quick item
    /// entry, the sourced non-catalog entry's cart on the server, and punch-out to a supplier's shop. RVEGA (a third party)
    /// gets the form for the SamsClub work order 84512004; everyone else gets the sourced entry.</summary>
    [Collection("Phone")]
    public class NonCatalogTests : IDisposable
    {
        readonly PhoneFixture fixture;

        public NonCatalogTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        /// <summary>Non-Catalog Request from the flyout, answering its work order popup.</summary>
        string Open(string workOrder)
        {
            fixture.Send("tap \"Non-Catalog Request\"");
            fixture.Send("type WO_Text " + workOrder);
            return fixture.Send("tap Submit");
        }

        void Fill(string mfgPartNumber, string manufacturer, string description, string quantity)
        {
            fixture.Send($"type \"MFG Part Number\" \"{mfgPartNumber}\"");
            fixture.Send($"type \"Manufacturer Name\" \"{manufacturer}\"");
            fixture.Send($"type Description \"{description}\"");
            fixture.Send($"type Qty \"{quantity}\"");
        }

        [Fact]
        public void NonCatalogRequestPutsTheLineWithItsPhotoInTheCart()
        {
            fixture.SignIn("RVEGA", "Vendor#2024in");
            Open("84512004");
            Assert.IsType<NonCatalogRequestScreen>(fixture.Page);
            Fill("MS-2210", "Dunmore", "Mop sink faucet, wall mount", "2");
            fixture.Send("type Supplier \"Ridgeway Plumbing Supply\"");
            var photo = Path.Combine(Path.GetTempPath(), "faucet-" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            fixture.Send("tap Upload");
            fixture.Send("answer " + AppResources.CapturefromCamera);
            fixture.Send("answer " + photo);

            Assert.Contains("[toast] " + AppResources.ItemAddedtoCart, fixture.Send("tap Done"));
            Assert.IsType<ShoppingCartScreen>(fixture.Page);
            var line = Assert.Single(fixture.Run(() => App.Database.GetOrderLineItemsTable()));
            Assert.Equal(("Mop sink faucet, wall mount", "MS-2210", "Dunmore", 2.0, "EA", "Ridgeway Plumbing Supply"),
                (line.ItemDesc, line.MfgPartNo, line.MfgName, line.Quantity, line.UOM, line.RcmdSupplierName));
            var uploaded = line.FilePath.Trim('|');
            lock (ServerData.Current)
            {
                Assert.True(ServerData.Current.Uploads.ContainsKey(uploaded));
            }
        }

        /// <summary>Each required field left empty, or a quantity that is not a whole number above 0, keeps the line out of
        /// the cart with the form's message.</summary>
        [Fact]
        public void NonCatalogFormNeedsThePartNumberManufacturerDescriptionAndAWholeQuantity()
        {
            fixture.SignIn("RVEGA", "Vendor#2024in");
            Open("84512004");
            var vm = (NonCatReqViewModel)fixture.Page.BindingContext;
            Assert.Contains("[toast] " + AppResources.FillRequiredFileds, fixture.Send("tap Done"));
            Assert.True(vm.MFGNumError && vm.MFGNameError && vm.DescError && vm.QtyError);

            Fill("MS-2210", "Dunmore", "Mop sink faucet, wall mount", "");
            Assert.Contains("[toast] " + AppResources.FillRequiredFileds, fixture.Send("tap Done"));
            Assert.True(vm.QtyError);
            Assert.False(vm.MFGNumError || vm.MFGNameError || vm.DescError);
            Assert.Contains("[toast] " + AppResources.EnterValidQty, fixture.Send("type Qty 0") + fixture.Send("tap Done"));
            Assert.Contains("[toast] " + AppResources.NumericValidText, fixture.Send("type Qty 1.5") + fixture.Send("tap Done"));

            Assert.IsType<NonCatalogRequestScreen>(fixture.Page);
            Assert.Empty(fixture.Run(() => App.Database.GetOrderLineItemsTable()));
        }

        [Fact]
        public void WorkOrderThatIsNotThereIsAskedAgainAndCancelGoesHome()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            Assert.Contains("[toast] " + AppResources.InvalidWO, Open("99999"));
            Assert.IsType<WO_Popup>(fixture.Phone.Screen.Top);
            Assert.Null(fixture.Run(() => App.Database.GetOrderHeader()));
            fixture.Send("tap Cancel");
            Assert.IsType<HomePageScreen>(fixture.Page);
        }

        /// <summary>The form is for a third party (company ID of 100 or more) on a SamsClub work order; any other user or
        /// work order goes to the sourced entry.</summary>
        [Fact]
        public void ThirdPartyOnASamsClubWorkOrderGetsTheFormAnyOtherGetsTheSourcedEntry()
        {
            fixture.SignIn("RVEGA", "Vendor#2024in");
            Open("84512004");
            Assert.True(((NonCatReqViewModel)Assert.IsType<NonCatalogRequestScreen>(fixture.Page).BindingContext).MaingridVisible);
            fixture.Send("tap Home");
            fixture.Send("tap \"Clear WO#\"");
            Open("84512001");
            Assert.IsType<SourceNonCatEntryScreen>(fixture.Page);
            fixture.SignOut();

            fixture.SignIn("JSMITH", "Parts#2024go");
            Open("84512004");
            Assert.IsType<SourceNonCatEntryScreen>(fixture.Page);
        }

        /// <summary>An item ID, or a manufacturer and part number that the catalogue has (Check Catalog), opens the item,
        /// which goes to the cart in the quantity asked.</summary>
        [Fact]
        public void QuickItemEntryFindsTheItemByItsIdOrByCheckCatalogAndPutsItInTheCart()
        {
            fixture.SignIn("RVEGA", "Vendor#2024in");
            Open("84512004");
            fixture.Send("tap CatalogCheck");
            fixture.Send("type \"Item ID\" 999");
            Assert.Contains("[toast] " + AppResources.InvalidItemId, fixture.Send("tap Search"));
            fixture.Send("type \"Item ID\" 100871");
            fixture.Send("tap Search");
            var item = (QuickItemEntryViewModel)Assert.IsType<QuickItemEntryScreen>(fixture.Page).BindingContext;
            Assert.Equal(("W01-100871", "Flush valve repair kit", "Aqualine"), (item.ItemID, item.ItemDesc, item.Manufacturer));
            fixture.Send("type Quantity 3");
            Assert.Contains("[toast] Item W01-100871 " + AppResources.addedtocart, fixture.Send("tap Submit"));
            var line = Assert.Single(fixture.Run(() => App.Database.GetOrderLineItemsTable()));
            Assert.Equal(("W01-100871", 3.0, "V000101"), (line.ItemID, line.Quantity, line.SupplierID));

            fixture.Send("type \"MFG Part Number\" AQ-BV050");
            fixture.Send("type \"Manufacturer Name\" Aqualine");
            fixture.Send("tap \"Check Catalog\"");
            Assert.Equal("W01-100234", ((QuickItemEntryViewModel)Assert.IsType<QuickItemEntryScreen>(fixture.Page).BindingContext).ItemID);
            fixture.Send("tap Cancel");
            fixture.Send("type \"MFG Part Number\" AQ-BV099");
            Assert.Contains("[toast] " + AppResources.InvalidMfgandPartNum, fixture.Send("tap \"Check Catalog\""));
        }

        /// <summary>Lines are added, changed (quantity, priority) and removed on the server's cart, and the order submitted
        /// from it; CANCEL ORDER empties the cart.</summary>
        [Fact]
        public void SourcedEntryAddsChangesRemovesAndSubmitsTheLinesOfTheServersCart()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            Open("84512002");
            var page = Assert.IsType<SourceNonCatEntryScreen>(fixture.Page);
            void Add(string mfgPartNumber, string manufacturer, string description, string quantity)
            {
                fixture.Send($"type MFG_Entry {mfgPartNumber}");
                fixture.Send($"type MFG_Name_Entry {manufacturer}");
                fixture.Send("type Supplier_Entry \"Halden HVAC Parts\"");
                fixture.Send($"type Desc_Entry \"{description}\"");
                fixture.Send($"type Qty_Entry {quantity}");
                Assert.Contains("[toast] Item added successfully", fixture.Send("tap \"Submit and Add to Cart\""));
            }
            var server = ServerData.Current;
            Add("FM-4410", "Coolflow", "Blower wheel, 10 in", "1");
            fixture.Send("tap \"CANCEL ORDER\"");
            fixture.Send("answer " + AppResources.Yes);
            Assert.IsType<HomePageScreen>(fixture.Page);
            lock (server)
            {
                Assert.DoesNotContain(server.NonCatalogLines, l => l.UserID == "JSMITH");
            }

            fixture.Send("tap \"Non-Catalog Request\"");
            page = Assert.IsType<SourceNonCatEntryScreen>(fixture.Page);
            Add("FM-4410", "Coolflow", "Blower wheel, 10 in", "1");
            Add("TS-100", "Brightway", "Timer switch", "3");
            fixture.Send("tap #1 IncreaseQtyBtn");
            fixture.Send("tap #2 \"Is this priority?\"");
            lock (server)
            {
                Assert.Equal(new[] { ("Blower wheel, 10 in", 2.0, " "), ("Timer switch", 3.0, "R") },
                    server.NonCatalogLines.Where(l => l.UserID == "JSMITH").Select(l => (l.Description, l.Quantity, l.Priority)));
            }
            fixture.Send("tap #1 trash");
            fixture.Send("tap Yes");
            Assert.Equal("Timer switch", Assert.Single(fixture.Run(() => ((SourceNonCatEntryViewModel)page.BindingContext).ShowCartItems.ToList())).ItemDesc);

            Assert.Contains($"[alert] {AppResources.Confirmation}: {AppResources.WalNoncatOrderSub}", fixture.Send("tap Submit"));
            fixture.Send("answer OK");
            Assert.IsType<HomePageScreen>(fixture.Page);
            lock (server)
            {
                var order = server.Orders.Last();
                try
                {
                    Assert.Equal(("JSMITH", "84512002", "New"), (order.UserID, order.WorkOrder, order.Status));
                    Assert.Equal(("Timer switch", 3.0), order.Lines.Select(l => (l.Description, l.Quantity)).Single());
                    Assert.DoesNotContain(server.NonCatalogLines, l => l.UserID == "JSMITH");
                }
                finally
                {
                    server.Orders.Remove(order);
                }
            }
        }

        /// <summary>The shop's page opens for a basket; the parts the user puts in it come back to the cart through the link
        /// back.</summary>
        [Fact]
        public void PunchOutBringsTheBasketOfTheSuppliersShopIntoTheCart()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            fixture.Send("tap Punch-Out");
            var shops = fixture.Run(() => ((System.Collections.Generic.List<NortaTro.BOs.PunchoutBO>)Xamarin.Forms.Application.Current.Properties["PunchoutVList"]).Select(v => v.VendorId).ToList());
            Assert.Equal(new[] { "V000202", "V000303" }, shops);

            fixture.Send("tap #2 VendorFrame");
            Assert.IsType<PunchoutDetailScreen>(fixture.Page);
            fixture.Send("tap \"Thermostat, programmable, 7 day\"");
            fixture.Send("tap \"Thermostat, programmable, 7 day\"");
            fixture.Send("tap \"Contactor, 2 pole, 30 A\"");
            Assert.Contains("[toast] " + AppResources.ItemToShoppingCart, fixture.Send("tap \"Return the basket\""));

            Assert.IsType<ShoppingCartScreen>(fixture.Page);
            var lines = fixture.Run(() => App.Database.GetOrderLineItemsTable()).OrderBy(l => l.SupplierPartNum).ToList();
            Assert.Equal(new[] { ("HH-4410", 2.0, 88.0), ("HH-4420", 1.0, 24.75) }, lines.Select(l => (l.SupplierPartNum, l.Quantity, l.UnitPrice)));
            Assert.All(lines, l => Assert.True(l.IsPunchoutItem && l.SupplierID == "V000303"));
            Assert.StartsWith("THERMOSTAT, PROGRAMMABLE, 7 DAY", lines[0].ItemDesc);
        }
    }
}
