using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>Order status (the list, its search and filters, an order's lines and their documents) and what
    /// follows an order (buy again, cancel, core return, picked up, incident), over JSMITH's orders of the seed. The tests
    /// that change an order each have an order of their own.</summary>
    [Collection("Phone")]
    public class OrderStatusTests : IDisposable
    {
        readonly PhoneFixture fixture;

        public OrderStatusTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            OpenOrderStatus();
        }

        /// <summary>Signs in and opens Order Status from the flyout.</summary>
        void OpenOrderStatus()
        {
            fixture.SignIn("JSMITH", "Parts#2024go");
            fixture.Send("tap \"Order Status\"");
        }

        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        List<NewOrderStatusBO> Orders()
        {
            var page = fixture.Page;
            return fixture.Run(() => ((OrderStatusViewModel)page.BindingContext).OrderStatusObj.ItemList.ToList());
        }

        List<(string, string)> Lines()
        {
            var page = fixture.Page;
            return fixture.Run(() => ((OrderStatusViewModel)page.BindingContext).OrderStatusObj.OdrList.Select(l => (l.Line, l.Status)).ToList());
        }

        /// <summary>Finds the order by its number and opens its lines.</summary>
        void Open(string orderNo)
        {
            fixture.Send($"type Searchbar {orderNo}");
            fixture.Send("tap #1");
            Assert.Equal(orderNo, fixture.Page.Title);
        }

        [Fact]
        public void OrderStatusListsTheUsersOrdersAndTheSearchFindsAnOrderByItsNumber()
        {
            var orders = Orders().Select(o => o.OrderNo).ToList();
            Assert.Contains("W1000101", orders);
            Assert.Contains("W1001606", orders);
            Assert.DoesNotContain("W1000103", orders);

            fixture.Send("type Searchbar W1000102");
            var order = Assert.Single(Orders());
            Assert.Equal(("W1000102", "WO-50002", "Shipped"), (order.OrderNo, order.WorkOrderNo, order.OrdStatus));

            // Another user's order is not in the list; Search asks the server for it.
            fixture.Send("type Searchbar W1000103");
            Assert.Empty(Orders());
            fixture.Send("tap Search");
            Assert.Equal("W1000103", Assert.Single(Orders()).OrderNo);
        }

        [Fact]
        public void AnOrderNumberThatIsNotThereShowsNoRecordsFound()
        {
            fixture.Send("type Searchbar W9999999");
            fixture.Send("tap Search");
            Assert.Empty(Orders());
            Assert.Contains($"Label \"{AppResources.NoRecFound}\"", fixture.Send("show"));
        }

        /// <summary>The saved filter is put back as it was (no status) at the end.</summary>
        [Fact]
        public void StatusFilterNarrowsTheListAndASavedFilterIsKeptForTheNextSignIn()
        {
            void AllShipped()
            {
                var orders = Orders();
                Assert.Contains(orders, o => o.OrderNo == "W1000102");
                Assert.All(orders, o => Assert.Equal("Shipped", o.OrdStatus));
            }
            fixture.Send("tap OrderStatusGearIcon");
            fixture.Send("tap Status");
            fixture.Send("tap Shipped");
            Assert.Contains("[toast] " + AppResources.PreferencesSavedSuccess, fixture.Send("tap \"Save Preferences\""));
            fixture.Send("tap \"Apply Filter\"");
            AllShipped();
            try
            {
                fixture.SignOut();
                OpenOrderStatus();
                AllShipped();
            }
            finally
            {
                fixture.Send("tap OrderStatusGearIcon");
                fixture.Send("tap Status");
                fixture.Send("tap #1");
                fixture.Send("tap \"Save Preferences\"");
                fixture.Send("back");
            }
        }

        [Fact]
        public void DateFilterKeepsTheOrdersOfThoseDays()
        {
            fixture.Send("tap OrderStatusFilterIcon");
            fixture.Send("pick dtorderFromdate 2024-02-15");
            fixture.Send("pick dtorderTodate 2024-03-06");
            fixture.Send("tap \"Apply Filter\"");

            var orders = Orders();
            Assert.Contains(orders, o => o.OrderNo == "W1000102");
            Assert.Contains(orders, o => o.OrderNo == "W1001601");
            Assert.DoesNotContain(orders, o => o.OrderNo == "W1000101" || o.OrderNo == "W1001606");
        }

        [Fact]
        public void OrderShowsItsLinesAndALineItsPODetailsShippingDocumentAndTracking()
        {
            Open("W1000102");
            Assert.Equal(new[] { ("1", "Shipped"), ("2", "Shipped") }, Lines());

            fixture.Send("tap #1");
            Assert.IsType<OrdStatItemDetailsScreen>(fixture.Page);
            string Document(string title)
            {
                var page = Assert.IsType<ShipDocScreen>(fixture.Page);
                Assert.Equal(title, page.Title);
                var html = fixture.Run(() => ((PDFToHtml)page.BindingContext).HTMLString);
                fixture.Send("back");
                return html;
            }
            fixture.Send("tap P10001021");
            var po = Document("PO Details");
            Assert.Contains("Carver Electrical", po);
            // The PO holds both lines: the second item block shows its own PO line number.
            Assert.Contains("<h3>Ln No</h3></td> <td style=\"float:left\">2</td>", po.Substring(po.IndexOf("Item: 2")));
            fixture.Send("tap \"Shipping Document\"");
            Assert.Contains("794612345001", Document("ShipDoc"));

            fixture.Send("tap TrackingNum");
            Assert.IsType<ASNPopup>(fixture.Phone.Screen.Top);
            Assert.Contains("[browser] https://tracking.example/track?number=794612345001", fixture.Send("tap 794612345001"));
            fixture.Send("back");
            fixture.Send("tap OK");
        }

        [Fact]
        public void PickupLineShowsTheStoreItIsPickedUpAt()
        {
            Open("W1001602");
            fixture.Send("tap #2");
            var page = fixture.Page;
            var shipTo = fixture.Run(() => ((OrderStatItemDetViewModel)page.BindingContext).ItemDetails.ShipTo);
            Assert.Equal("Lowe's Springfield" + Environment.NewLine + "3300 Glenstone Avenue , Springfield , MO", shipTo);
        }

        /// <summary>On a phone whose culture writes a decimal comma, the prices stay as they were ordered.</summary>
        [Fact]
        public void BuyAgainPutsAnOrdersLinesOrOneLineInTheCart()
        {
            List<(string, double, double)> Cart() => fixture.Run(() => App.Database.GetCurrentCartOrder().LineItemBOs.Select(l => (l.ItemID, l.QTY, l.UnitPrice)).OrderBy(l => l.ItemID).ToList());
            var culture = fixture.Run(() => CultureInfo.CurrentCulture);
            fixture.Run(() => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
            try
            {
                fixture.Send("type Searchbar W1000102");
                fixture.Send("tap #1 \"Buy Again\"");
                Assert.IsType<ShoppingCartScreen>(fixture.Page);
                Assert.Equal(new[] { ("W01-200115", 2.0, 64.0), ("W01-200340", 10.0, 3.75) }, Cart());
                fixture.Run(() => App.Database.ClearShoppingCart());
                fixture.Send("back");

                Open("W1000101");
                fixture.Send("tap #1 \"Buy Again\"");
                Assert.IsType<ShoppingCartScreen>(fixture.Page);
                Assert.Equal(new[] { ("W01-100234", 2.0, 14.25) }, Cart());
            }
            finally
            {
                fixture.Run(() => CultureInfo.CurrentCulture = culture);
            }
        }

        /// <summary>With no reason chosen the popup's Submit is off: nothing is sent and the popup asks on.</summary>
        [Fact]
        public void LineCancelledWithAReasonIsCancelledAtTheNextLoadAndTheOtherLineIsNot()
        {
            Open("W1001601");
            fixture.Send("tap #2 Cancel");
            fixture.Send("answer Yes");
            fixture.Send("tap Submit");
            Assert.IsType<CancelReasonPopup>(fixture.Phone.Screen.Top);

            fixture.Send("pick ReasonPicker \"Wrong Item Ordered\"");
            Assert.Contains("[alert] " + AppResources.Disclaimer, fixture.Send("tap Submit"));
            fixture.Send("answer OK");
            fixture.Send("back");
            fixture.Send("tap #1");
            Assert.Equal(new[] { ("1", "Approved"), ("2", "Cancelled") }, Lines());
        }

        [Fact]
        public void OrderCancelledWithAReasonHasAllItsLinesCancelledAtTheNextLoad()
        {
            fixture.Send("type Searchbar W1001604");
            fixture.Send("tap #1 \"CANCEL ORDER\"");
            fixture.Send("answer Yes");
            fixture.Send("pick ReasonPicker \"Part no longer needed\"");
            fixture.Send("tap Submit");
            fixture.Send("answer OK");
            fixture.Send("tap #1");
            Assert.Equal(new[] { ("1", "Cancelled"), ("2", "Cancelled") }, Lines());
        }

        [Fact]
        public void CoreReturnLabelShowsItsTrackingNumberToCopyAndIsSentAgainOnReprint()
        {
            Open("W1001603");
            fixture.Send("tap #2 \"Return Core\"");
            Assert.IsType<CoreChargeReturnPopup>(fixture.Phone.Screen.Top);
            fixture.Send("pick ServicePicker \"FedEx Ground\"");
            fixture.Send("type Weight 5");
            fixture.Send($"pick dtshipdate {DateTime.Today.AddDays(1):yyyy-MM-dd}");
            fixture.Send("pick PackagePicker \"FedEx Pak\"");
            fixture.Send("tap Submit");
            Assert.IsType<ShipmentResponsePopup>(fixture.Phone.Screen.Top);
            Assert.Contains("Label Tracking \"79100160302\"", fixture.Send("show"));
            Assert.Contains("[toast] " + AppResources.Trackingcopy, fixture.Send("tap \"icon U+E14D\""));
            Assert.Equal("79100160302", fixture.Run(() => Xamarin.Essentials.Clipboard.GetTextAsync().Result));
            fixture.Send("tap OK");

            fixture.Send("tap #2 \"Reprint Core\"");
            Assert.Contains($"Label MailTxt1 \"{AppResources.TrackingMailTxt1}\"", fixture.Send("show"));
            fixture.Send("tap OK");
        }

        [Fact]
        public void LinePickedUpIsDeliveredAndTheOtherLineIsNot()
        {
            Open("W1001605");
            fixture.Send("tap #1 \"Items Picked Up\"");
            Assert.Contains("[toast] Status updated successfully", fixture.Send("tap Yes"));
            fixture.Send("back");
            fixture.Send("tap #1");
            Assert.Equal(new[] { ("1", "Delivered"), ("2", "Ready to Pick Up") }, Lines());
        }

        [Fact]
        public void IncidentOpensTheHelpDesksPageForTheOrder()
        {
            fixture.Send("type Searchbar W1000102");
            var said = fixture.Send("tap #1 Incident");
            Assert.Contains("[browser] https://helpdesk.example/incident/new?user=JSMITH", said);
            Assert.Contains("order_number=W1000102", said);
            fixture.Send("back");
        }
    }
}
