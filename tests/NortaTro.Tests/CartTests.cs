using System.Linq;
using NortaTro.BOs;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.ViewModels;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace NortaTro.Tests
{
    /// <summary>The local cart (OrderDetailsTable and OrderLineItemsTable), as the search results, the
    /// cart page and the server cart's loads write it.</summary>
    [Collection("Phone")]
    public class CartTests : System.IDisposable
    {
        readonly PhoneFixture fixture;

        public CartTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        /// <summary>The ball valve of the seed catalogue, as a search result of one supplier.</summary>
        static SearchListBO Valve(string supplierId, string supplierPart, double quantity)
        {
            return new SearchListBO
            {
                ItemId = "W01-100234", ShortDesc = "Ball valve, 1/2 in, brass", Manufacturer = "Aqualine", MFGPartNumber = "AQ-BV050", UOM = "EA",
                SupplierId = supplierId, SupplierPartNumber = supplierPart, Quantity = quantity, BasePrice = 14.25
            };
        }

        string Add(SearchListBO item)
        {
            var start = fixture.Printed().Length;
            fixture.Run(() => CatItemDetViewModel.AddItemsToLocalDB("SearchList", item));
            return fixture.Printed().Substring(start);
        }

        OrderDetailsBO Cart() => fixture.Run(() => App.Database.GetCurrentCartOrder());

        [Fact]
        public void ItemAddedFromSearchResultsIsACartLineAndAddingItAgainRaisesItsQuantity()
        {
            Assert.Contains("[toast] " + AppResources.ItemAddedtoCart, Add(Valve("V000101", "RP-77812", 1)));
            Add(Valve("V000101", "RP-77812", 2));

            var cart = Cart();
            Assert.Equal("I0W01", cart.BusinessUnit);
            Assert.Equal("JSMITH", cart.OrderEnteredBy);
            var line = Assert.Single(cart.LineItemBOs);
            Assert.Equal(3, line.QTY);
            Assert.Equal(LineItemType.CatalogItem, line.ItemType);
            Assert.True((bool)fixture.Run(() => Application.Current.Properties["LocalOrder"]));
        }

        [Fact]
        public void AnotherSupplierIsALineOfItsOwnAndALineCannotPassTheStockAvailable()
        {
            Add(Valve("V000101", "RP-77812", 1));
            Add(Valve("W999999999", "W01-100234", 1));
            var more = Valve("W999999999", "W01-100234", 5);
            more.ActualQty = "3";
            Assert.Contains($"[toast] {AppResources.MaxQty} 3", Add(more));

            var lines = Cart().LineItemBOs;
            Assert.Equal(new[] { ("V000101", 1.0), ("W999999999", 1.0) }, lines.Select(l => (l.SupplierID, l.QTY)));
        }

        [Fact]
        public void ItemWithACoreChargeIsAddedOnlyWhenTheUserProceeds()
        {
            var item = Valve("V000101", "RP-77812", 1);
            item.Core_Charge = "25.00";
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.CoreChrgMsg} ({AppResources.Proceed} | {AppResources.Cancel})", Add(item));
            fixture.Send("answer " + AppResources.Cancel);
            Assert.Null(Cart());

            Add(item);
            fixture.Send("answer " + AppResources.Proceed);
            Assert.Equal(1, Assert.Single(Cart().LineItemBOs).QTY);
        }

        /// <summary>The server cart (sign-in, the cart page's load) sends whole quantities; the same line again
        /// sets its quantity rather than adding to it, while a local add still adds.</summary>
        [Fact]
        public void LineFromTheServerCartSetsTheQuantityWhileALocalAddRaisesIt()
        {
            OrderLineItemsTable FromServer(double quantity) => new OrderLineItemsTable
            {
                ItemID = "W01-100234", MfgName = "Aqualine", MfgPartNo = "AQ-BV050", SupplierID = "V000101", SupplierPartNum = "RP-77812",
                ItemType = LineItemType.Item, Quantity = quantity, CartTableQTY = quantity
            };
            fixture.Run(() => App.Database.AddToCart(new[] { FromServer(4) }.ToList(), false));
            fixture.Run(() => App.Database.AddToCart(new[] { FromServer(4) }.ToList(), false));
            Assert.Equal(4, Assert.Single(Cart().LineItemBOs).QTY);

            fixture.Run(() => App.Database.AddToCart(new[] { FromServer(7) }.ToList(), false));
            Assert.Equal(7, Assert.Single(Cart().LineItemBOs).QTY);

            fixture.Run(() => App.Database.AddToCart(FromServer(2), true));
            Assert.Equal(9, Assert.Single(Cart().LineItemBOs).QTY);
        }

        [Fact]
        public void CartPageChangesAQuantityAndRemovesALineInTheLocalCart()
        {
            Add(Valve("V000101", "RP-77812", 1));
            Add(new SearchListBO
            {
                ItemId = "W01-200340", ShortDesc = "Wall switch, single pole, white", Manufacturer = "Brightway", MFGPartNumber = "BW-SP15W",
                UOM = "EA", SupplierId = "V000202", SupplierPartNumber = "CE-1021", Quantity = 2, BasePrice = 3.75
            });

            fixture.Send("tap CartIcon");
            fixture.Send("tap #1 +");
            fixture.Send($"tap #2 {AppResources.Delete}");
            fixture.Send("tap " + AppResources.Yes);
            fixture.Send("back");

            var line = Assert.Single(Cart().LineItemBOs);
            Assert.Equal(("W01-100234", 2.0), (line.ItemID, line.QTY));
        }
    }
}
