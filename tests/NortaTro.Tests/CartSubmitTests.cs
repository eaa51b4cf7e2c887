extern alias server;

using System;
using System.Collections.Generic;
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
using Application = Xamarin.Forms.Application;
using Data = server::NortaTro.Server.Data;

namespace NortaTro.Tests
{
    /// <summary>The cart page over RDIAZ's cart kept on the server (a ball valve of Ridgeway, a non-catalog door
    /// closer), its delivery options and submitting it for work order 84512001. The server cart, RDIAZ's orders and survey
    /// answers are put back as they were at the end.</summary>
    [Collection("Phone")]
    public class CartSubmitTests : IDisposable
    {
        readonly PhoneFixture fixture;
        readonly List<server::NortaTro.Server.CartLine> serverCart;

        public CartSubmitTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            serverCart = Data.Current.CartLines.Where(l => l.UserID == "RDIAZ").Select(l => new server::NortaTro.Server.CartLine
            {
                UniqNum = l.UniqNum, UserID = l.UserID, ItemID = l.ItemID, SupplierID = l.SupplierID, Quantity = l.Quantity, Description = l.Description
            }).ToList();
            fixture.SignIn("RDIAZ", "Cart#2024go");
        }

        public void Dispose()
        {
            DeviceStandIn.Location = null;
            DeviceStandIn.PostalCode = DeviceStandIn.CountryCode = null;
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.Run(() => Application.Current.Properties["UniqueGuid"] = "");
            fixture.SignOut();
            var data = Data.Current;
            data.CartLines.RemoveAll(l => l.UserID == "RDIAZ");
            data.CartLines.AddRange(serverCart);
            data.CartLines.RemoveAll(l => l.UserID == "RVEGA");
            data.Orders.RemoveAll(o => o.UserID == "RDIAZ");
            data.SurveyAnswers.RemoveAll(a => a.UserID == "RDIAZ");
        }

        ShoppingCartViewModel Cart() => (ShoppingCartViewModel)fixture.Page.BindingContext;

        List<OrderLineItemBO> Lines()
        {
            var cart = Cart();
            return fixture.Run(() => cart.CurrentOrderDetails.LineItemBOs.ToList());
        }

        List<server::NortaTro.Server.CartLine> ServerCart() => Data.Current.CartLines.Where(l => l.UserID == "RDIAZ").ToList();

        /// <summary>Work order 84512001 (store 0100) from the home page, as its tile asks for it; then the cart.</summary>
        void OpenCartForTheWorkOrder()
        {
            fixture.SetWorkOrder();
            fixture.Send("tap CartIcon");
            Assert.IsType<ShoppingCartScreen>(fixture.Page);
        }

        void ChooseEmployee()
        {
            fixture.Send("type EmployeeID_Entry Rosa");
            fixture.Send("tap \"Rosa Diaz\"");
        }

        /// <summary>The cart holds only this line (none: empty), the server cart too, added as from the search results.</summary>
        void CartOf(SearchListBO item)
        {
            Data.Current.CartLines.RemoveAll(l => l.UserID == "RDIAZ");
            fixture.Run(() => App.Database.ClearShoppingCart());
            if (item != null)
            {
                fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", item));
            }
        }

        /// <summary>Submits (not as a favourite), answers the survey later and returns the order number shown.</summary>
        string PlaceOrder()
        {
            var said = fixture.Send("tap SubmitButton");
            if (said.Contains(AppResources.DiffSupplierAlert))
            {
                said = fixture.Send("answer " + AppResources.Ok);
            }
            said += fixture.Send("tap " + AppResources.No);
            return Placed(said);
        }

        /// <summary>The order number of the confirmation; then the survey's Maybe later, back to the home page.</summary>
        string Placed(string said)
        {
            var number = Regex.Match(said, $@"\[alert\] {AppResources.Confirmation}: {AppResources.OrdNum} (\w+) ").Groups[1].Value;
            Assert.NotEqual("", number);
            fixture.Send("answer " + AppResources.Ok);
            if (fixture.Phone.Screen.Top is FeedBackPopUp)
            {
                fixture.Send("tap \"Maybe later\"");
            }
            return number;
        }

        static server::NortaTro.Server.Order Order(string number) => Data.Current.Orders.Single(o => o.OrderNo == number);

        [Fact]
        public void CartShowsTheServerCartAndChangesAQuantityADescriptionALineAndCancelsTheOrder()
        {
            fixture.Send("tap CartIcon");
            var lines = Lines();
            Assert.Equal(new[] { ("Door closer, heavy duty, aluminium", "Non-Catalog (1)", 1.0, 0.0), ("Ball valve, 1/2 in, brass", "Ridgeway Plumbing Supply (1)", 2.0, 14.25) },
                lines.Select(l => (l.ItemDesc, l.ExpanderName, l.QTY, l.UnitPrice)));
            var cart = Cart();
            Assert.Contains(fixture.Run(() => cart.RecItems.ToList()), r => r.ItemID == "W01-100871");

            // A line's total follows its quantity.
            Assert.Contains("Label \"= $ 28.50\"", fixture.Send("show"));
            fixture.Send("tap #2 +");
            fixture.Send("tap #2 +");
            fixture.Send("tap #2 -");
            Assert.Equal((3.0, 42.75), (lines[1].QTY, lines[1].ExtPrice));
            Assert.Contains("Label \"= $ 42.75\"", fixture.Send("show"));

            fixture.Send("tap #1 Edit");
            fixture.Send("type Description Door closer with hold-open arm");
            fixture.Send("tap Submit");
            fixture.Send("tap #1 Notes");
            fixture.Send("tap #1 LineEmployeeFrame");
            fixture.Send("tap \"Rosa Diaz\"");
            Assert.Equal(("Door closer with hold-open arm", "E1006"), (lines[0].ItemDesc, lines[0].EmployeeID));

            fixture.Send("tap #1 Delete");
            fixture.Send("tap " + AppResources.Yes);
            Assert.Equal("2001", Assert.Single(ServerCart()).UniqNum);
            fixture.Send("back");
            Assert.Equal(3, Assert.Single(ServerCart()).Quantity);

            fixture.Send("tap CartIcon");
            fixture.Send("tap CancelOrderButton");
            fixture.Send("answer " + AppResources.Yes);
            Assert.Empty(ServerCart());
            Assert.Null(fixture.Run(() => App.Database.GetCurrentCartOrder()));
        }

        /// <summary>An offer with no minimum order quantity (0) leaves the line's quantity as it is when the cart loads.</summary>
        [Fact]
        public void CartLoadKeepsTheQuantityOfALineWhoseOfferHasNoMinimum()
        {
            var offer = Data.Current.FindItem("W01-100234").Offers.Single(o => o.SupplierID == "V000101");
            offer.MinOrderQty = 0;
            try
            {
                fixture.Send("tap CartIcon");
                Assert.Equal(2.0, Lines().Single(l => l.ItemID == "W01-100234").QTY);
            }
            finally
            {
                offer.MinOrderQty = 1;
            }
        }

        /// <summary>At submit, Apply Change lowers the company warehouse's line that asks for more than its stock (6) to the
        /// stock; the same item of another supplier keeps its quantity.</summary>
        [Fact]
        public void ApplyChangeLowersTheWarehouseLineToItsStockButNotTheSameItemOfAnotherSupplier()
        {
            fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", new SearchListBO
            {
                ItemId = "W01-100234", ShortDesc = "Ball valve, 1/2 in, brass", Manufacturer = "Aqualine", MFGPartNumber = "AQ-BV050", UOM = "EA",
                SupplierId = "W999999999", SupplierPartNumber = "W01-100234", Quantity = 10, BasePrice = 12.9
            }));
            fixture.Send("tap CartIcon");
            fixture.Send("tap SubmitButton");
            fixture.Send($"tap \"{AppResources.ApplyChange}\"");
            Assert.Equal(new[] { ("V000101", 2.0), ("W999999999", 6.0) },
                Lines().Where(l => l.ItemID == "W01-100234").Select(l => (l.SupplierID, l.QTY)).OrderBy(l => l.SupplierID));
        }

        /// <summary>A quantity of 0 (the item details' add to cart takes it) stops the order.</summary>
        [Fact]
        public void AQuantityOfNoneIsRefusedWhenTheOrderIsSubmitted()
        {
            OpenCartForTheWorkOrder();
            fixture.Send("tap \"Flush valve repair kit\"");
            fixture.Send("type QuantityEntry 0");
            fixture.Send("tap \"Add to cart\"");
            fixture.Send("back");
            ChooseEmployee();
            fixture.Send("tap SubmitButton");
            Assert.Contains("[toast] " + AppResources.EnterValidQty, fixture.Send("answer " + AppResources.Ok));
            Assert.DoesNotContain(Data.Current.Orders, o => o.UserID == "RDIAZ");
        }

        /// <summary>A cart submitted without a work order stops at the work order's label; an empty cart without one shows the
        /// label when its field is tapped and left untouched, and is an order with no lines that shows the work order set before
        /// it. Nothing is logged.</summary>
        [Fact]
        public void SubmitWithoutAWorkOrderStopsAtItsLabelAndAnEmptyCartShowsTheWorkOrder()
        {
            CartOf(new SearchListBO
            {
                ItemId = "W01-100420", ShortDesc = "Faucet cartridge, single handle", Manufacturer = "Aqualine", MFGPartNumber = "AQ-FC100", UOM = "EA",
                SupplierId = "W999999999", SupplierPartNumber = "W01-100420", Quantity = 1, BasePrice = 22.4
            });
            fixture.Send("tap CartIcon");
            ChooseEmployee();
            Assert.Empty(fixture.Logged(() => fixture.Send("tap SubmitButton")));
            Assert.Contains($"Label \"{AppResources.EnterValidWO}\"", fixture.Send("show"));
            Assert.DoesNotContain(Data.Current.Orders, o => o.UserID == "RDIAZ");

            fixture.Send("back");
            CartOf(null);
            fixture.Send("tap CartIcon");
            Assert.DoesNotContain($"Label \"{AppResources.EnterValidWO}\"", fixture.Send("show"));
            fixture.Send("tap WO_Entry");
            Assert.Empty(fixture.Logged(() => fixture.Send("tap WO")));
            Assert.Contains($"Label \"{AppResources.EnterValidWO}\"", fixture.Send("show"));
            fixture.Send("back");
            Assert.Empty(fixture.Logged(OpenCartForTheWorkOrder));
            var shown = fixture.Send("show");
            Assert.Contains($"Label \"{AppResources.Nodatafound}\"", shown);
            Assert.Contains("Entry WO_Entry = \"84512001\"", shown);
        }

        /// <summary>An item with a core charge gets a line of its own at the core charge's price.</summary>
        [Fact]
        public void CoreChargeLineCarriesTheCoreCharge()
        {
            CartOf(new SearchListBO
            {
                ItemId = "W01-300777", ShortDesc = "Condenser fan motor, 1/3 HP", Manufacturer = "Coolflow", MFGPartNumber = "CF-FM033", UOM = "EA",
                SupplierId = "V000303", SupplierPartNumber = "HH-1733", Quantity = 1, BasePrice = 189.0, Core_Charge = "25.0"
            });
            fixture.Send("answer " + AppResources.Proceed);
            fixture.Send("tap CartIcon");
            fixture.Send("tap #2 +");
            Assert.Equal(new[] { (189.0, 378.0, false), (25.0, 50.0, true) }, Lines().Select(l => (l.UnitPrice, l.ExtPrice, l.IsCoreCharge)));
        }

        /// <summary>Refresh answered No to clearing the cart: the cart keeps its lines and its work order, nothing logged.</summary>
        [Fact]
        public void RefreshKeepingTheCartKeepsItsLinesAndWorkOrder()
        {
            OpenCartForTheWorkOrder();
            fixture.Send("back");
            fixture.Send("tap Refresh");
            fixture.Send($"answer {AppResources.Refresh}");
            Assert.Empty(fixture.Logged(() => fixture.Send("answer " + AppResources.No)));
            fixture.Send("tap CartIcon");
            Assert.Equal(2, Lines().Count);
            Assert.Contains("Entry WO_Entry = \"84512001\"", fixture.Send("show"));
        }

        [Fact]
        public void PickupAtTheSuppliersNearestStoreShowsItsPhoneAndTheOrderIsPickedUpThere()
        {
            OpenCartForTheWorkOrder();
            fixture.Send("tap #1 Delete");
            fixture.Send("tap " + AppResources.Yes);
            fixture.Send("location 37.20 -93.29 65802 US");
            fixture.Send("tap Pickup");
            fixture.Send("tap PickupShopDDown");
            var cart = Cart();
            var store = fixture.Run(() => cart.PickupDDList.First().StoreAddress);
            Assert.StartsWith("80 Pipe Lane, MO", store);
            fixture.Send($"tap \"{store}\"");
            Assert.Contains("Label StorePhoneLabel \"555-0300\"", fixture.Send("show"));
            Assert.Contains("[toast] " + AppResources.PhoneNoCopied, fixture.Send("tap \"icon U+E14D\""));
            Assert.Equal("555-0300", fixture.Run(() => Clipboard.GetTextAsync().Result));

            ChooseEmployee();
            var line = Assert.Single(Order(PlaceOrder()).Lines);
            Assert.Equal(("W01-100234", "SPR01"), (line.ItemID, line.Location));
        }

        /// <summary>A hold-at-location site near the store (the phone there), near the phone elsewhere, or by ZIP without a
        /// location; a phone in a country the carrier does not serve is refused.</summary>
        [Fact]
        public void HoldAtLocationFindsTheCarriersSitesByPlaceOrZipAndTheOrderIsHeldAtTheOneChosen()
        {
            CartOf(new SearchListBO
            {
                ItemId = "W01-300915", ShortDesc = "Gas valve, 1/2 in, 24 V", Manufacturer = "Coolflow", MFGPartNumber = "CF-GV050", UOM = "EA",
                SupplierId = "V000303", SupplierPartNumber = "HH-5150", Quantity = 1, BasePrice = 96.4
            });
            OpenCartForTheWorkOrder();
            var cart = Cart();
            List<string> Sites() => fixture.Run(() => cart.halstoreList.Select(h => h.StoreAddress).ToList());

            fixture.Send("location 25.67 -100.31 64000 MX");
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.CountryCodeIsNotValid}", fixture.Send("tap HALcheckbox"));
            fixture.Send("answer " + AppResources.Ok);

            fixture.Send("location 37.20 -93.29 65802 US");
            fixture.Send("tap HALcheckbox");
            Assert.Equal(new[] { "1900 S Glenstone Avenue, MO ~ 2.15 miles", "1425 E Battlefield Road, MO ~ 2.97 miles" }, Sites());
            fixture.Send("tap HALDDown");
            var shown = fixture.Send("show");
            var item = Regex.Match(shown, @"#(\d+)\n[ ]*Grid \(tap\)\n[ ]*Label ""1425 E Battlefield Road").Groups[1].Value;
            fixture.Send($"tap #{item} \"icon U+E88E\"");
            Assert.Contains("Label \"08:00 - 20:00\"", fixture.Send("show"));
            fixture.Send("tap \"icon U+E5CD\"");
            fixture.Send("tap HALcheckbox");

            DeviceStandIn.Location = null;
            fixture.Send("tap HALcheckbox");
            Assert.IsType<ZipcodePoupup>(fixture.Phone.Screen.Top);
            fixture.Send("type zipcode 64801");
            fixture.Send("tap downwardgrey");
            fixture.Send("tap US");
            fixture.Send("tap OK");
            var site = Assert.Single(Sites());
            fixture.Send("tap HALDDown");
            fixture.Send($"tap \"{site}\"");

            ChooseEmployee();
            Assert.Equal("2602 S Main Street, Joplin, MO, 64804", Order(PlaceOrder()).HoldAtLocation);
        }

        /// <summary>The first supplier (Ridgeway) picked up at its store, the other (Carver) shipped.</summary>
        [Fact]
        public void DeliveryOptionsSendEachSuppliersChoice()
        {
            OpenCartForTheWorkOrder();
            fixture.Send("tap #1 Delete");
            fixture.Send("tap " + AppResources.Yes);
            fixture.Send("back");
            fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", new SearchListBO
            {
                ItemId = "W01-200340", ShortDesc = "Wall switch, single pole, white", Manufacturer = "Brightway", MFGPartNumber = "BW-SP15W", UOM = "EA",
                SupplierId = "V000202", SupplierPartNumber = "CE-1021", Quantity = 1, BasePrice = 3.75
            }));
            fixture.Send("tap CartIcon");
            ChooseEmployee();
            fixture.Send("location 37.20 -93.29 65802 US");
            fixture.Send("tap DeliveryOptionButton");
            Assert.IsType<DeliveryOptionScreen>(fixture.Page);
            fixture.Send("tap DeliveryMethodText");
            fixture.Send("tap Pick-Up");
            fixture.Send("tap PickupShopDDown");
            fixture.Send("tap \"80 Pipe Lane, MO ~ 0.88 miles\"");
            var said = fixture.Send("tap SubmitButton");
            said += fixture.Send("tap " + AppResources.No);
            var lines = Order(Placed(said)).Lines;
            Assert.Equal(new[] { ("W01-100234", "SPR01"), ("W01-200340", null) }, lines.Select(l => (l.ItemID, l.Location)));
        }

        /// <summary>Submit with the employee missing, then placed: the order is there for Order Status, the cart (and the server's),
        /// the order's GUID, the pickup choice and the work order's trade are cleared; the survey answer and a later one are kept.</summary>
        [Fact]
        public void SubmitPlacesTheOrderForOrderStatusClearsTheCartAndTakesTheSurvey()
        {
            OpenCartForTheWorkOrder();
            Assert.Contains(AppResources.DiffSupplierAlert, fixture.Send("tap SubmitButton"));
            Assert.Contains("[toast] " + AppResources.PleaseFillRequiredFields, fixture.Send("answer " + AppResources.Ok));
            ChooseEmployee();
            fixture.Send("tap SubmitButton");
            fixture.Send("answer " + AppResources.Ok);
            var said = fixture.Send("tap " + AppResources.No);
            var number = Regex.Match(said, $@"{AppResources.OrdNum} (\w+) {AppResources.Placed}").Groups[1].Value;
            fixture.Send("answer " + AppResources.Ok);
            fixture.Send("tap Star8");
            fixture.Send("type \"Write your comments\" Quick and clear");
            fixture.Send("tap Next");
            fixture.Send("tap \"Maybe later\"");

            var order = Order(number);
            Assert.Equal(("RDIAZ", "84512001", "L0001", "New"), (order.UserID, order.WorkOrder, order.ShipTo, order.Status));
            Assert.Equal(new[] { (1.0, "Door closer, heavy duty, aluminium"), (2.0, "W01-100234") }, order.Lines.Select(l => (l.Quantity, l.Description ?? l.ItemID)));
            Assert.Empty(ServerCart());
            Assert.Null(fixture.Run(() => App.Database.GetCurrentCartOrder()));
            Assert.Equal("", fixture.Run(() => Application.Current.Properties["UniqueGuid"]));
            Assert.Equal("NotSelected", fixture.Run(() => Preferences.Get("IspickupSupplier", "")));
            Assert.Null(fixture.Run(() => App.Database.GetUserDictionary("Trade")));
            Assert.Equal(new[] { (1, 8, "Quick and clear"), (2, 0, "Selected may be later") },
                Data.Current.SurveyAnswers.Where(a => a.UserID == "RDIAZ").Select(a => (a.QuestionNo, a.Score, a.Comments)));

            fixture.Send("tap \"Order Status\"");
            fixture.Send($"type Searchbar {number}");
            var page = fixture.Page;
            var listed = fixture.Run(() => ((OrderStatusViewModel)page.BindingContext).OrderStatusObj.ItemList.ToList());
            Assert.Equal((number, "84512001", "New"), (Assert.Single(listed).OrderNo, listed[0].WorkOrderNo, listed[0].OrdStatus));
        }

        /// <summary>Yes to a favourite: its category and sub-category are asked for (none: the page says so) and kept with the
        /// order, as the favourite orders list them.</summary>
        [Fact]
        public void OrderSavedAsAFavouriteKeepsItsCategory()
        {
            OpenCartForTheWorkOrder();
            ChooseEmployee();
            fixture.Send("tap SubmitButton");
            fixture.Send("answer " + AppResources.Ok);
            fixture.Send("type PopupEntry Restroom door");
            fixture.Send("tap " + AppResources.Yes);
            Assert.IsType<FavouriteOrderDetail>(fixture.Page);
            fixture.Send("tap Submit");
            Assert.Contains($"Label Order_Detail_Error \"{AppResources.Pleasefill}\"", fixture.Send("show"));
            fixture.Send("type Order_Id_Entry Restrooms");
            fixture.Send("type Sub_Order_Id_Entry Doors");
            fixture.Send("tap Submit");
            var said = fixture.Send("answer " + AppResources.Cancel);
            Assert.Contains(AppResources.FavOrders, said);

            var order = Order(Placed(said));
            Assert.Equal(("Restrooms", "Doors"), (order.FavCategory, order.FavSubCategory));
        }

        /// <summary>The air filter was ordered for 84512001 already: a reason is asked for (none chosen: asked again), then the
        /// order is placed once, each line once.</summary>
        [Fact]
        public void ReorderOfAnItemForTheSameWorkOrderAsksForAReason()
        {
            CartOf(new SearchListBO
            {
                ItemId = "W01-300502", ShortDesc = "Pleated air filter, 20x25x2 in", Manufacturer = "Coolflow", MFGPartNumber = "CF-2025-2", UOM = "PK",
                SupplierId = "V000303", SupplierPartNumber = "HH-9920", Quantity = 1, BasePrice = 52.8
            });
            OpenCartForTheWorkOrder();
            ChooseEmployee();
            fixture.Send("tap SubmitButton");
            fixture.Send("tap " + AppResources.No);
            Assert.IsType<ReorderReasonsPopup>(fixture.Phone.Screen.Top);
            Assert.DoesNotContain(Data.Current.Orders, o => o.UserID == "RDIAZ");
            Assert.Contains("[toast] Please select a reason", fixture.Send("tap SubmitButton"));
            fixture.Send("pick ReasonsPicker \"Part failed again\"");
            fixture.Send("type ReasonsEntryBox Clogged after a week");
            var order = Order(Placed(fixture.Send("tap SubmitButton")));
            Assert.Equal("W01-300502", Assert.Single(order.Lines).ItemID);
        }

        /// <summary>A non-catalog line with its photo (RVEGA, the SamsClub work order's form) beside a catalogue line: the cart
        /// page left twice for the catalogue line's details saves the photo's path once in the line's image path.</summary>
        [Fact]
        public void CartLeftTwiceSavesTheAttachedPhotoPathOnce()
        {
            fixture.SignOut();
            fixture.SignIn("RVEGA", "Vendor#2024in");
            fixture.Send("tap \"Non-Catalog Request\"");
            fixture.Send("type WO_Text 84512004");
            fixture.Send("tap Submit");
            fixture.Send("tap CatalogCheck");
            fixture.Send("type \"Item ID\" 100871");
            fixture.Send("tap Search");
            fixture.Send("type Quantity 1");
            fixture.Send("tap Submit");
            fixture.Send("type \"MFG Part Number\" MS-2210");
            fixture.Send("type \"Manufacturer Name\" Dunmore");
            fixture.Send("type Supplier \"Ridgeway Plumbing Supply\"");
            fixture.Send("type Description \"Mop sink faucet, wall mount\"");
            fixture.Send("type Qty 2");
            var photo = Path.Combine(Path.GetTempPath(), "faucet-" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            fixture.Send("tap Upload");
            fixture.Send("answer " + AppResources.CapturefromCamera);
            fixture.Send("answer " + photo);
            fixture.Send("tap Done");
            var path = Assert.Single(Lines().Single(l => l.FilePath.Count > 0).FilePath);

            for (int i = 0; i < 2; i++)
            {
                fixture.Send("tap \"Flush valve repair kit\"");
                Assert.IsType<CatalogItemDetailsScreen>(fixture.Page);
                fixture.Send("back");
            }
            var saved = Lines().Single(l => l.FilePath.Count > 0).ItemImagePath;
            Assert.Equal(new[] { path }, saved.Split('|', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>A submit whose answer was lost leaves its GUID: the next submit asks the server (GetOrderNum), which has the
        /// order already, so it is shown and the cart cleared, not placed again.</summary>
        [Fact]
        public void SubmitAgainOfAnOrderAlreadyPlacedIsNotPlacedTwice()
        {
            OpenCartForTheWorkOrder();
            ChooseEmployee();
            var guid = Guid.NewGuid().ToString();
            Data.Current.Orders.Add(new server::NortaTro.Server.Order { OrderNo = "W1099001", UserID = "RDIAZ", BusinessUnit = "I0W01", UniqueGuid = guid, Status = "New", OrderDate = DateTime.Now });
            fixture.Run(() => Application.Current.Properties["UniqueGuid"] = guid);

            fixture.Send("tap SubmitButton");
            var said = fixture.Send("answer " + AppResources.Ok);
            Assert.Contains($"[alert] {AppResources.Confirmation}: {AppResources.OrdNum} W1099001 {AppResources.Placed}", said);
            fixture.Send("answer " + AppResources.Ok);
            Assert.Equal("W1099001", Assert.Single(Data.Current.Orders, o => o.UserID == "RDIAZ").OrderNo);
            Assert.Null(fixture.Run(() => App.Database.GetCurrentCartOrder()));
        }
    }
}
