extern alias server;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using NortaTro.BOs;
using NortaTro.Controls;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;
using Data = server::NortaTro.Server.Data;

namespace NortaTro.Tests
{
    /// <summary>An item's details from the search results, its tabs, suppliers, related items, alternates,
    /// picture and heart, and adding it to the cart.</summary>
    [Collection("Phone")]
    public class ItemDetailsTests : System.IDisposable
    {
        readonly PhoneFixture fixture;

        public ItemDetailsTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.SignOut();
        }

        /// <summary>Back to the home page, searches the words and shows the results.</summary>
        void Search(string words)
        {
            fixture.Search(words);
            Assert.IsType<SearchresultScreen>(fixture.Page);
        }

        /// <summary>Searches the words and opens result n.</summary>
        string Open(string words, int result)
        {
            Search(words);
            fixture.Send($"tap #{result}");
            Assert.IsType<CatalogItemDetailsScreen>(fixture.Page);
            return fixture.Send("show");
        }

        List<(string, double)> Cart() => fixture.Run(() => App.Database.GetCurrentCartOrder()?.LineItemBOs?.Select(l => (l.SupplierPartNum, l.QTY)).ToList()) ?? new List<(string, double)>();

        string Badge() => fixture.Run(() =>
        {
            var badge = ((TitleView)Shell.GetTitleView(Shell.Current.CurrentPage)).FindByName<AvatarView>("TotalCartItemsCount");
            return badge.IsVisible ? badge.Text : "";
        });

        [Fact]
        public void SearchResultOpensTheItemWithItsPicturesAndTheWarehouseStock()
        {
            var shown = Open("ball valve", 1);
            Assert.Contains("Label \"AQ-BV050\"", shown);
            Assert.Contains("Label \"Ball valve, 1/2 in, brass\"", shown);
            Assert.Contains("Label \"Aqualine\"", shown);
            Assert.Contains("Label \"Ridgeway Plumbing Supply\"", shown);
            Assert.Contains("Image AndroidItemImage (https://images.example/catalog/W01-100234-1.jpg)", shown);
            Assert.Contains("Image AndroidItemImage (https://images.example/catalog/W01-100234-2.jpg)", shown);
            Assert.Contains("Label \"1/2\"", shown);
            fixture.Send("tap https://images.example/catalog/W01-100234-1.jpg");
            Assert.IsType<ItemCarouselScreen>(fixture.Page);
            fixture.Send("back");

            shown = Open("faucet", 1);
            Assert.Contains("Label \"AQ-FC100\"", shown);
            Assert.Contains($"Label \"{AppResources.ItemDetQtyAvailable}:\"\n  Label \"14\"", shown.Replace("\r", ""));
        }

        /// <summary>Each tab asks for its own records (TabName) and its details page shows them.</summary>
        [Theory]
        [InlineData("Purchase History", "Purchase History", "W01-100234")]
        [InlineData("Transactions", "Transactions", "RECV")]
        [InlineData("Issues", "Issues", "Jane Smith")]
        [InlineData("Bin location", "Inventory Details", "6 EA")]
        [InlineData("Item Details", "Item Details", "No")]
        public void EachTabLoadsItsOwnRecords(string tab, string title, string record)
        {
            Open("ball valve", 2);
            fixture.Send($"tap \"{tab}\"");
            fixture.Send("tap \"View Details\"");
            var shown = fixture.Send("show");
            Assert.StartsWith($"SpecificItemDetScreen \"{title}\"", shown);
            Assert.Contains($"Label \"{record}\"", shown);
        }

        [Fact]
        public void RecommendedAndAlternateItemsOpenTheirOwnDetails()
        {
            var analytics = Data.Current.Analytics.Count;
            Open("ball valve", 1);
            fixture.Send("tap AQ-FK200");
            Assert.Contains("Label \"Flush valve repair kit\"", fixture.Send("show"));
            Assert.Equal(("RECOMMENDED ITEM", "W01-100871", "W01-100234"), Event(analytics));

            // The flush valve kit's alternate, the service kit, comes before the recommended items.
            Assert.Contains($"Label \"{AppResources.AlternateParts}\"", fixture.Send("show"));
            Assert.Contains("Label \"Restroom valve service kit\"", fixture.Send("tap AQ-KIT900") + fixture.Send("show"));
            Assert.Equal(("User Also Bought", "W01-100900", null), Event(analytics + 1));
        }

        (string, string, string) Event(int index)
        {
            var record = Data.Current.Analytics[index];
            return (record["USER_ACTIVITY"], record["VENDOR_ITEM_ID"], record["LAST_ITEM_VENDOR_ITEM_ID"]);
        }

        [Fact]
        public void SupplierListComparesTheSuppliersAndAddsOneToTheCart()
        {
            Open("ball valve", 1);
            fixture.Send("type QuantityEntry 2");
            fixture.Send("tap \"Select supplier\"");
            Assert.IsType<ItemSupplierList>(fixture.Page);
            fixture.Send("tap #2 \"Company Warehouse\"");
            var shown = fixture.Send("show");
            Assert.Contains("#1\n      Frame (tap)\n        Label \"Ridgeway Plumbing Supply\"", shown.Replace("\r", ""));
            Assert.Contains("Label \"6\"", shown);

            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap #2 \"Add to cart\""));
            Assert.IsType<CatalogItemDetailsScreen>(fixture.Page);
            Assert.Equal("1", Badge());
            Assert.Equal(("W01-100234", 2.0), Assert.Single(Cart()));
        }

        /// <summary>Add to cart on the details page and on the results: the badge counts the lines, the usage analytics
        /// names the item; no more than the warehouse holds, and a quantity the code takes as valid.</summary>
        [Fact]
        public void AddToCartCountsOnTheBadgeAndSendsTheItemToTheAnalytics()
        {
            var analytics = Data.Current.Analytics.Count;
            Open("faucet", 1);
            fixture.Send("type QuantityEntry 20");
            Assert.Contains($"[toast] {AppResources.MaxQty} 14", fixture.Send("tap \"Add to cart\""));
            fixture.Send("type QuantityEntry 0");
            Assert.Contains($"[toast] {AppResources.EnterValidQty}", fixture.Send("tap \"Select supplier\""));
            Assert.Empty(Cart());

            fixture.Send("type QuantityEntry 3");
            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap \"Add to cart\""));
            Assert.Equal("1", Badge());
            var added = Data.Current.Analytics.Skip(analytics).Single(a => a["USER_ACTIVITY"] == "ADDED TO CART");
            Assert.Equal(("JSMITH", "W999999999", "W01-100420"), (added["USER_ID"], added["VENDOR_ID"], added["VENDOR_ITEM_ID"]));

            Search("valve");
            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap #3 \"Add to cart\""));
            Assert.Equal(new[] { ("W01-100420", 3.0), ("RP-80341", 1.0) }, Cart());
        }

        /// <summary>Select supplier on a kit adds its parts, each its quantity a kit times the kits asked for.</summary>
        [Fact]
        public void KitAddsItsParts()
        {
            Open("service kit", 1);
            fixture.Send("type QuantityEntry 2");
            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap \"Select supplier\""));
            Assert.Equal(new[] { ("RP-77812", 4.0), ("RP-80341", 2.0) }, Cart());
        }

        [Fact]
        public void ItemWithACoreChargeIsAddedFromItsDetailsOnlyWhenTheUserProceeds()
        {
            Open("condenser fan", 1);
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.CoreChrgMsg}", fixture.Send("tap \"Add to cart\""));
            fixture.Send("answer " + AppResources.Cancel);
            Assert.Empty(Cart());
            fixture.Send("tap \"Add to cart\"");
            fixture.Send("answer " + AppResources.Proceed);
            Assert.Equal(("HH-1733", 1.0), Assert.Single(Cart()));
        }

        /// <summary>A favourite no longer sold (as the favourites' Buy finds it) opens its alternates; one goes to the cart.</summary>
        [Fact]
        public void ItemNotAvailableOffersItsAlternatesAndOneIsAddedInstead()
        {
            var favourite = new FavItemListBO { ItemID = "W01-100150", SupplierID = "V000101", Manufacturer = "Aqualine", MFGPartNum = "AQ-BV050BR" };
            fixture.Run(() => App.Database.AddFavItem(new FavoriteItemsTable { ItemID = favourite.ItemID, SUPPLIER_ID = favourite.SupplierID, Manufacturer = favourite.Manufacturer, MFGPartNum = favourite.MFGPartNum }));
            try
            {
                fixture.Run(() => Shell.Current.Navigation.PushAsync(new AlternatePartScreen(new List<FavItemListBO> { favourite })));
                var shown = fixture.Send("show");
                Assert.Contains("Label \"Alternate Parts for W01-100150\"", shown);
                Assert.Contains("Label \"W01-100234\" (tap)", shown);
                fixture.Send("tap #2 plus");
                Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap #2 \"icon U+E854\""));
                Assert.Equal(("RP-77812", 2.0), Assert.Single(Cart()));
                fixture.Send("back");
            }
            finally
            {
                fixture.Run(() => App.Database.RemoveFavItem(favourite.MFGPartNum, favourite.Manufacturer, favourite.SupplierID, favourite.ItemID));
            }
        }

        [Fact]
        public void EditedPictureIsUploadedAndShownOnTheNextLoad()
        {
            var item = Data.Current.FindItem("W01-100234");
            var pictures = item.Images.ToList();
            var photo = Path.Combine(Path.GetTempPath(), "nortatro-photo-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAFklEQVR4nGPIy2QDIiDFyAAGQCEAAAcfAOkmTUdlAAAAAElFTkSuQmCC"));
            try
            {
                Open("ball valve", 1);
                Assert.Contains("[screen] popup AlternateImageRequriedPopup", fixture.Send("tap 1/2"));
                fixture.Send("tap \"Got it\"");
                fixture.Send("answer \"" + AppResources.PickFromPhotos + "\"");
                Assert.Contains($"[toast] {AppResources.UploadSuccess}", fixture.Send("answer " + photo));
                var shown = Open("ball valve", 1);
                Assert.Matches(@"Image AndroidItemImage \(https://images.example/uploads/W01-100234/IMG_\d+\.png\)", shown);
                Assert.DoesNotContain("W01-100234-1.jpg", shown);
            }
            finally
            {
                item.Images = pictures;
                File.Delete(photo);
            }
        }

        [Fact]
        public void HeartAddsTheItemToTheFavouritesAndTakesItOff()
        {
            var user = Data.Current.FindUser("JSMITH");
            Open("faucet", 1);
            fixture.Send("tap empty_heart");
            Assert.IsType<AddFavItemScreen>(fixture.Page);
            fixture.Send("type CategoryEntry Plumbing");
            fixture.Send("type SubCategoryEntry Faucets");
            Assert.Contains($"[alert] {AppResources.Confirmation}: {AppResources.AddImagePromptMessage}", fixture.Send("tap Save"));
            Assert.Contains($"[toast] {AppResources.Itemaddedtofavorites}", fixture.Send("answer " + AppResources.No));
            Assert.Contains("Image (filled_heart) (tap)", fixture.Send("show"));
            Assert.Contains(user.FavItems, f => f.ItemID == "W01-100420" && f.SubCategory == "Faucets");

            fixture.Send("tap filled_heart");
            Assert.Contains($"[toast] {AppResources.RemovefromFavpage}", fixture.Send("answer " + AppResources.Yes));
            Assert.Contains("Image (empty_heart) (tap)", fixture.Send("show"));
            Assert.DoesNotContain(user.FavItems, f => f.ItemID == "W01-100420");
        }
    }
}
