extern alias server;

using System;
using System.Linq;
using System.Net.Http;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Forms;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>The QR asset scan, the parts list, truck stock and interactive images, over the seed's assets A-10021
    /// (rooftop unit: filter, fan motor, capacitor, switch) and A-20045, and the warehouse's truck stock.</summary>
    [Collection("Phone")]
    public class AssetToolTests : IDisposable
    {
        readonly PhoneFixture fixture;

        public AssetToolTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        static string[] ItemIds(SearchResultViewModel vm) => vm.SearchList.Select(i => i.ItemId).Distinct().OrderBy(i => i).ToArray();

        /// <summary>The scanned asset is stored (make, model, serial, and as the parts list's choice) and shown by the info
        /// icon; a code that names no asset is refused and clears the one stored.</summary>
        [Fact]
        public void ScannedAssetIsStoredAndOffersItsToolsUntilClearedOrACodeOfNoAssetIsScanned()
        {
            fixture.Send("tap \"Scan QR Code\"");
            var said = fixture.Send("answer A-10021");
            Assert.Contains($"[action sheet] {AppResources.YouWantToGo}: ({AppResources.Partslist} | {AppResources.SupplierCallIn} | {AppResources.Cancel})", said);
            fixture.Send("answer " + AppResources.Cancel);
            var asset = fixture.Run(() => App.Database.GetAssetDetails());
            Assert.Equal(("A-10021", "Coolflow", "CF-RTU-5", "CF5T-88213"), (asset.AssetID, asset.Make, asset.Model, asset.SerialNo));
            Assert.Equal("A-10021", fixture.Run(() => App.Database.GetBOM()).AssetID);

            fixture.Send("tap \"icon U+E88E\"");
            var info = (AppShellViewModel)Assert.IsType<AssetInfoPopup>(fixture.Phone.Screen.Top).BindingContext;
            Assert.Equal(("A-10021", "Coolflow", "-"), (info.AssetID, info.Make, info.WOAssetID));
            fixture.Send($"tap \"{AppResources.ClearAssetID}\"");
            fixture.Send("tap \"icon U+E5CD\"");
            Assert.Null(fixture.Run(() => App.Database.GetAssetDetails()));

            fixture.Send("tap \"Scan QR Code\"");
            fixture.Send("answer A-20045");
            fixture.Send("answer " + AppResources.Cancel);
            fixture.Send("tap \"Scan QR Code\"");
            Assert.Contains($"[alert] {AppResources.QRScanner}: {AppResources.InvalidAssetID}", fixture.Send("answer X-999"));
            fixture.Send("answer OK");
            Assert.Null(fixture.Run(() => App.Database.GetAssetDetails()));
        }

        [Fact]
        public void PartsListSuggestsAssetIdsAndFindsTheAssetsPartsOneOfWhichGoesToTheCart()
        {
            fixture.Send("tap Search");
            fixture.Send($"tap \"{AppResources.Partslist}\"");
            var page = Assert.IsType<BillOfMaterialScreen>(fixture.Page);
            fixture.Send("type \"Asset ID\" A-");
            Assert.Equal(new[] { "A-10021", "A-20045" }, page.FindByName<ListView>("AssetIDSuggestionList").ItemsSource.Cast<string>().OrderBy(a => a));
            fixture.Send("tap A-10021");
            var bom = (BillOfMaterialViewModel)page.BindingContext;
            Assert.Equal(("Coolflow", "CF-RTU-5"), (bom.Make, bom.Model));

            fixture.Send($"tap {AppResources.Search}");
            var results = (SearchResultViewModel)Assert.IsType<SearchresultScreen>(fixture.Page).BindingContext;
            Assert.Equal(new[] { "W01-200340", "W01-300502", "W01-300620", "W01-300777" }, ItemIds(results));
            var motor = results.SearchList.ToList().FindIndex(i => i.ItemId == "W01-300777") + 1;
            if (fixture.Send($"tap #{motor} \"{AppResources.AddToCart}\"").Contains(AppResources.CoreChrgMsg))
            {
                fixture.Send("answer " + AppResources.Proceed);
            }
            Assert.Equal("W01-300777", Assert.Single(fixture.Run(() => App.Database.GetCurrentCartOrder()).LineItemBOs).ItemID);
        }

        [Fact]
        public void TruckStockListsWhatIsOnTheTruckAndFiltersItByText()
        {
            fixture.Send("tap \"Truck Stock\"");
            var vm = (SearchResultViewModel)Assert.IsType<TruckStock>(fixture.Page).BindingContext;
            Assert.Equal(new[] { "W01-200340", "W01-300620" }, ItemIds(vm));
            Assert.All(vm.SearchList, i => Assert.True(i.IsTruckStock));

            fixture.Send("type Searchbar capac");
            Assert.Equal(new[] { "W01-300620" }, ItemIds(vm));
            fixture.Send("type Searchbar zzz");
            Assert.True(vm.SearchListErrMsg);
        }

        [Fact]
        public void DiagramPartGoesToTheCartThroughThePagesCallbackAndTheBadgeFollows()
        {
            fixture.Send("tap \"Interactive Images\"");
            var page = Assert.IsType<InteracticeDiagram>(fixture.Page);
            var html = ((HtmlWebViewSource)page.FindByName<WebView>("webview").Source).Html;
            var script = new Uri(new Uri(Environment.GetEnvironmentVariable("NORTATRO_API_URL")), "StorePRODNew/Pikclix/pikclix.min.js");
            Assert.Contains(script + "?v=3.0.0", html);
            Assert.Contains("\"Coolflow\",\"part\":\"CF-FM033\"", new HttpClient().GetStringAsync(script).Result);

            fixture.Send("callback webview Coolflow|CF-FM033");
            fixture.Send("callback webview Coolflow|CF-FM033");
            var part = Assert.Single(fixture.Run(() => App.Database.GetAllInteractiveItems()));
            Assert.Equal(("Coolflow", "CF-FM033"), (part.MfgPartName, part.MfgPartNO));
            Assert.Matches(@"Grid CartIcon \(tap\)\n(    .*\n)*?    Label ""1""\n", fixture.Send("show"));

            // The widget's button put the part into the server cart, which the cart page loads.
            try
            {
                fixture.Send("tap CartIcon");
                var cart = (ShoppingCartViewModel)fixture.Page.BindingContext;
                var line = Assert.Single(fixture.Run(() => cart.CurrentOrderDetails.LineItemBOs.ToList()));
                Assert.Equal(("W01-300777", "Halden HVAC Parts (1)", 189.0), (line.ItemID, line.ExpanderName, line.UnitPrice));
                Assert.Empty(fixture.Run(() => App.Database.GetAllInteractiveItems()));
            }
            finally
            {
                server::NortaTro.Server.Data.Current.CartLines.RemoveAll(l => l.UserID == "JSMITH");
            }
        }
    }
}
