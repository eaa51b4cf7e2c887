extern alias server;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;
using Xunit;
using Data = server::NortaTro.Server.Data;
using FavItem = server::NortaTro.Server.FavItem;
using FavPage = server::NortaTro.Server.FavPage;
using Order = server::NortaTro.Server.Order;
using CartLine = server::NortaTro.Server.CartLine;

namespace NortaTro.Tests
{
    /// <summary>Favourite items (list, filter, search, edit, delete, buy, share, the hearts that add
    /// them), favourite orders (list, reorder, picture, delete, share) and favourite pages.</summary>
    [Collection("Phone")]
    public class FavouriteTests : System.IDisposable
    {
        readonly PhoneFixture fixture;
        readonly Dictionary<string, string> saved = new Dictionary<string, string>();
        static readonly string[] Users = { "JSMITH", "MBROWN", "RDIAZ", "RVEGA" };

        public FavouriteTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            foreach (var id in Users)
            {
                saved[id + " items"] = JsonSerializer.Serialize(Data.Current.FindUser(id).FavItems);
                saved[id + " pages"] = JsonSerializer.Serialize(Data.Current.FindUser(id).FavPages);
            }
            saved["orders"] = JsonSerializer.Serialize(Data.Current.Orders);
            saved["cart"] = JsonSerializer.Serialize(Data.Current.CartLines);
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        /// <summary>Empties the cart, signs out and puts the favourites, orders and server carts back as they were.</summary>
        public void Dispose()
        {
            fixture.Run(() => App.Database.ClearShoppingCart());
            fixture.Run(() => Xamarin.Forms.Application.Current.Properties["UniqueGuid"] = "");
            for (int i = 0; i < 2 && !(fixture.Phone.Screen.Top is Xamarin.Forms.Page); i++)
            {
                // A popup a failed step left open (the share popup) closes first.
                fixture.Send("back");
            }
            for (int i = 0; i < 4 && fixture.Run(() => Xamarin.Forms.Shell.Current.Navigation.NavigationStack.Count) > 1; i++)
            {
                // Back to the page the flyout's Logout is on.
                fixture.Send("back");
            }
            fixture.SignOut();
            foreach (var id in Users)
            {
                Data.Current.FindUser(id).FavItems = JsonSerializer.Deserialize<List<FavItem>>(saved[id + " items"]);
                Data.Current.FindUser(id).FavPages = JsonSerializer.Deserialize<List<FavPage>>(saved[id + " pages"]);
            }
            Data.Current.Orders = JsonSerializer.Deserialize<List<Order>>(saved["orders"]);
            Data.Current.CartLines = JsonSerializer.Deserialize<List<CartLine>>(saved["cart"]);
        }

        /// <summary>The number of the list item that shows the text.</summary>
        static int Item(string shown, string text)
        {
            int item = 0;
            foreach (var line in shown.Split('\n').Select(l => l.Trim()))
            {
                if (Regex.IsMatch(line, @"^#\d+$"))
                {
                    item = int.Parse(line.Substring(1));
                }
                else if (line.Contains($"\"{text}\""))
                {
                    return item;
                }
            }
            throw new Xunit.Sdk.XunitException($"no item shows {text}");
        }

        /// <summary>Opens a tab of the flyout's Favorites and returns what it shows.</summary>
        string Open(string tab)
        {
            fixture.Send("tap Home");
            fixture.Send("tap Favorites");
            fixture.Send($"tap \"{tab}\"");
            return fixture.Send("show");
        }

        /// <summary>Saves the add screen's favourite, with no picture.</summary>
        string Save()
        {
            var said = fixture.Send("tap Save");
            return said.Contains(AppResources.AddImagePromptMessage) ? said + fixture.Send("answer " + AppResources.No) : said;
        }

        static string Photo()
        {
            var photo = Path.Combine(Path.GetTempPath(), "nortatro-favourite-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAFklEQVR4nGPIy2QDIiDFyAAGQCEAAAcfAOkmTUdlAAAAAElFTkSuQmCC"));
            return photo;
        }

        [Fact]
        public void FavouriteItemsListByCategoryAndPullingLoadsTheBackendsList()
        {
            var shown = Open(AppResources.FavoriteItems);
            Assert.True(Item(shown, "Janitorial") < Item(shown, "Lighting") && Item(shown, "Lighting") < Item(shown, "Plumbing"));
            Assert.True(Item(shown, "Valves") < Item(shown, "AQ-BV050BR"));
            Assert.Contains("Mop bucket wringer, 35 qt", shown);

            Data.Current.FindUser("JSMITH").FavItems.Add(new FavItem { ItemID = "W01-300502", SupplierID = "V000303", Category = "HVAC", SubCategory = "Filters" });
            fixture.Send("pull");
            shown = fixture.Send("show");
            Assert.True(Item(shown, "HVAC") < Item(shown, "Filters") && Item(shown, "Filters") < Item(shown, "CF-2025-2"));
        }

        [Fact]
        public void CategoryFilterAndSearchNarrowTheFavourites()
        {
            var shown = Open(AppResources.FavoriteItems);
            fixture.Send("tap Filter");
            shown = fixture.Send("show");
            fixture.Send($"tap #{Item(shown, "Janitorial")}");
            fixture.Send($"tap #{Item(shown, "Lighting")}");
            fixture.Send("tap Apply");
            shown = fixture.Send("show");
            Assert.DoesNotContain("\"Janitorial\"", shown);
            Assert.DoesNotContain("BW-T8-18", shown);
            Assert.Contains("AQ-BV050BR", shown);

            fixture.Send("type SearchTxt bronze\\n");
            shown = fixture.Send("show");
            Assert.Contains("AQ-BV050BR", shown);
            Assert.DoesNotContain("\"AQ-BV050\"", shown);

            fixture.Send("type SearchTxt \"shut-off\"");
            shown = fixture.Send("tap Search") + fixture.Send("show");
            Assert.Contains("\"AQ-BV050\"", shown);
            Assert.DoesNotContain("AQ-BV050BR", shown);
        }

        [Fact]
        public void EditSavesCategoryDescriptionAndPictureButNotWithTheCategoryEmpty()
        {
            var shown = Open(AppResources.FavoriteItems);
            fixture.Send($"tap #{Item(shown, "AQ-BV050")} Edit");
            Assert.IsType<EditFavItemScreen>(fixture.Page);
            fixture.Send("type \"Enter your category\" \"\"");
            Assert.Contains($"[toast] {AppResources.Pleasefill}", fixture.Send("tap Update"));
            Assert.IsType<EditFavItemScreen>(fixture.Page);

            var photo = Photo();
            try
            {
                fixture.Send("type \"Enter your category\" Restrooms");
                fixture.Send("type \"Enter your subcategory\" Valves");
                fixture.Send("type \"Enter your notes\" \"Men's room, 1/2 in\"");
                fixture.Send("tap \"Choose Your Image\"");
                fixture.Send("answer " + AppResources.PickFromPhotos);
                fixture.Send("answer " + photo);
                Assert.Contains($"[toast] {AppResources.Successfullyupdated}", fixture.Send("tap Update"));
            }
            finally
            {
                File.Delete(photo);
            }
            shown = fixture.Send("show");
            Assert.True(Item(shown, "Restrooms") < Item(shown, "AQ-BV050"));
            Assert.Contains("Mens room, 1/2 in", shown);
            Assert.Matches(@"Image \(https://images.example/favourites/JSMITH/IMG_\d+\.png\)", shown);
            var favourite = Data.Current.FindUser("JSMITH").FavItems.Single(f => f.ItemID == "W01-100234");
            Assert.Equal(("Restrooms", "Valves", "Mens room, 1/2 in"), (favourite.Category, favourite.SubCategory, favourite.Description));
        }

        [Fact]
        public void DeleteTakesOffOneFavouriteOrTheCheckedOnes()
        {
            var shown = Open(AppResources.FavoriteItems);
            fixture.Send($"tap #{Item(shown, "BW-T8-18")} Delete");
            Assert.IsType<RemoveItemPopup>(fixture.Phone.Screen.Top);
            Assert.Contains($"[toast] {AppResources.Itemremovedfromfavorites}", fixture.Send("tap Yes"));

            shown = fixture.Send("show");
            Assert.DoesNotContain("BW-T8-18", shown);
            fixture.Send($"tap #{Item(shown, "RB-35W")}");
            fixture.Send($"tap #{Item(shown, "AQ-BV050BR")}");
            Assert.Contains($"[alert] {AppResources.Confirmation}: {AppResources.RemoveItems}", fixture.Send("tap Delete"));
            fixture.Send("answer Yes");
            fixture.Send("pull");
            shown = fixture.Send("show");
            Assert.DoesNotContain("RB-35W", shown);
            Assert.Contains("\"AQ-BV050\"", shown);
            Assert.Equal(new[] { "W01-100234" }, Data.Current.FindUser("JSMITH").FavItems.Select(f => f.ItemID));
        }

        [Fact]
        public void BuyPutsTheCheckedFavouritesInTheCartAndOffersAlternatesForOneNoLongerSold()
        {
            var shown = Open(AppResources.FavoriteItems);
            fixture.Send($"tap #{Item(shown, "BW-T8-18")}");
            fixture.Send($"tap #{Item(shown, "AQ-BV050BR")}");
            var said = fixture.Send($"tap \"{AppResources.BuyCheckedItems}\"");
            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", said);
            Assert.IsType<AlternatePartScreen>(fixture.Page);
            Assert.Contains("Alternate Parts for W01-100150", fixture.Send("show"));
            Assert.Equal(new[] { "W01-200115" }, fixture.Run(() => App.Database.GetCurrentCartOrder()).LineItemBOs.Select(l => l.ItemID));
        }

        [Fact]
        public void ShareGivesTheFavouriteToTheColleaguePickedButNotToNobody()
        {
            var shown = Open(AppResources.FavoriteItems);
            fixture.Send($"tap #{Item(shown, "BW-T8-18")} Share");
            Assert.IsType<SharePopup>(fixture.Phone.Screen.Top);
            Assert.Contains($"[toast] {AppResources.FillRequiredFileds}", fixture.Send("tap ShareButton"));

            fixture.Send("pick RegionPicker I0W01");
            fixture.Send("tap EmployeeDropDownButton");
            fixture.Send("tap \"Mark Brown - mark.brown@tarrow.example\"");
            fixture.Send("tap EmployeeDoneButton");
            Assert.Contains($"[toast] {AppResources.SharedSuccesfully}", fixture.Send("tap ShareButton"));
            Assert.Contains(Data.Current.FindUser("MBROWN").FavItems, f => f.ItemID == "W01-200115" && f.Category == "Lighting");

            // With no region, the colleague ticked in the drop-down stays picked when its button closes it before Done.
            fixture.Send($"tap #{Item(shown, "AQ-BV050")} Share");
            fixture.Send("tap EmployeeDropDownButton");
            fixture.Send("tap \"Mark Brown - mark.brown@tarrow.example\"");
            fixture.Send("tap EmployeeDropDownButton");
            fixture.Send("tap EmployeeDoneButton");
            Assert.Contains($"[toast] {AppResources.SharedSuccesfully}", fixture.Send("tap ShareButton"));
            Assert.Contains(Data.Current.FindUser("MBROWN").FavItems, f => f.ItemID == "W01-100234");
        }

        /// <summary>RDIAZ (Rosa Diaz) shares a favourite: typing Rosa offers Rosa Vega, not Rosa Diaz herself.</summary>
        [Fact]
        public void ShareSuggestsAColleagueWithTheUsersFirstNameButNotTheUser()
        {
            fixture.SignOut();
            fixture.SignIn("RDIAZ", "Cart#2024go");
            fixture.Send("tap CartIcon");
            fixture.Send("tap #2 empty_heart");
            fixture.Send("type CategoryEntry Plumbing");
            fixture.Send("type SubCategoryEntry Valves");
            Assert.Contains($"[toast] {AppResources.Itemaddedtofavorites}", Save());

            Open(AppResources.FavoriteItems);
            fixture.Send("pull");
            var shown = fixture.Send("show");
            fixture.Send($"tap #{Item(shown, "AQ-BV050")} Share");
            fixture.Send("type EmployeeSearchEntry Rosa");
            shown = fixture.Send("show");
            Assert.Contains("\"Rosa Vega - rosa.vega@servicepartner.example\"", shown);
            Assert.DoesNotContain("rosa.diaz@tarrow.example", shown);

            fixture.Send("tap \"Rosa Vega - rosa.vega@servicepartner.example\"");
            fixture.Send("tap EmployeeDoneButton");
            Assert.Contains($"[toast] {AppResources.SharedSuccesfully}", fixture.Send("tap ShareButton"));
            Assert.Contains(Data.Current.FindUser("RVEGA").FavItems, f => f.ItemID == "W01-100234");
        }

        [Fact]
        public void HeartOnASupplierRowOrAStoreroomItemAddsAFavouriteListedNextTime()
        {
            fixture.Send("tap Search");
            fixture.Send("type SearchInputEntry extension cord\\n");
            if (fixture.Phone.Screen.Top is PickupSupplierPopup)
            {
                fixture.Send("tap Apply");
            }
            fixture.Send("tap #1 empty_heart");
            fixture.Send("type CategoryEntry Electrical");
            fixture.Send("type SubCategoryEntry Cords");
            Assert.Contains($"[toast] {AppResources.Itemaddedtofavorites}", Save());

            fixture.Send("type Searchbar ball valve\\n");
            fixture.Send("tap #1");
            fixture.Send("tap \"Select supplier\"");
            fixture.Send("tap #2 empty_heart");
            fixture.Send("type CategoryEntry Plumbing");
            fixture.Send("type SubCategoryEntry Stock");
            Assert.Contains($"[toast] {AppResources.Itemaddedtofavorites}", Save());

            var favourites = Data.Current.FindUser("JSMITH").FavItems;
            Assert.Contains(favourites, f => f.ItemID.StartsWith("NONCAT") && f.ItemDescription.StartsWith("Extension cord") && f.SubCategory == "Cords");
            Assert.Contains(favourites, f => f.ItemID == "W01-100234" && f.SupplierID == "W999999999" && f.SubCategory == "Stock");
            Open(AppResources.FavoriteItems);
            fixture.Send("pull");
            var shown = fixture.Send("show");
            Assert.True(Item(shown, "Cords") < Item(shown, "BW-EC25"));
            Assert.True(Item(shown, "Stock") < Item(shown, "AQ-BV050"));
        }

        [Fact]
        public void FavouriteOrdersListAndOneOpenedIsReorderedIntoTheCart()
        {
            var shown = Open(AppResources.FavoriteOrders);
            Assert.True(Item(shown, "Lighting") < Item(shown, "W1000102") && Item(shown, "Restrooms") < Item(shown, "W1000101"));
            Assert.Contains("Restroom valve restock", shown);
            Assert.DoesNotContain("W1000104", shown);

            fixture.Send("tap W1000102");
            Assert.IsType<ItemListScreen>(fixture.Page);
            fixture.Send("tap #2 CheckBox");
            Assert.Contains($"[toast] {AppResources.ItemAddedtoCart}", fixture.Send("tap Reorder"));
            var line = fixture.Run(() => App.Database.GetCurrentCartOrder()).LineItemBOs.Single();
            Assert.Equal(("W01-200340", 10.0), (line.ItemID, line.QTY));
        }

        /// <summary>RDIAZ submits the server cart for work order 84512001 as a favourite (Restrooms, Doors).</summary>
        [Fact]
        public void OrderSavedAsAFavouriteAtSubmitIsListed()
        {
            fixture.SignOut();
            fixture.SignIn("RDIAZ", "Cart#2024go");
            fixture.SetWorkOrder();
            fixture.Send("tap CartIcon");
            fixture.Send("type EmployeeID_Entry Rosa");
            fixture.Send("tap \"Rosa Diaz\"");
            fixture.Send("tap SubmitButton");
            fixture.Send("answer " + AppResources.Ok);
            fixture.Send("type PopupEntry Restroom door");
            fixture.Send("tap " + AppResources.Yes);
            fixture.Send("type Order_Id_Entry Restrooms");
            fixture.Send("type Sub_Order_Id_Entry Doors");
            fixture.Send("tap Submit");
            var number = Regex.Match(fixture.Send("answer " + AppResources.Cancel), $@"{AppResources.OrdNum} (\w+) {AppResources.FavOrders}").Groups[1].Value;
            fixture.Send("answer " + AppResources.Ok);
            fixture.Send("tap \"Maybe later\"");

            var shown = Open(AppResources.FavoriteOrders);
            Assert.True(Item(shown, "Restrooms") < Item(shown, "Doors") && Item(shown, "Doors") < Item(shown, number));
            Assert.Contains("Restroom door", shown);
            fixture.Send("tap " + number);
            Assert.Contains("Door closer, heavy duty, aluminium", fixture.Send("show"));
        }

        [Fact]
        public void FavouriteOrderTakesAPictureIsSharedAndDeletedOneOrSeveral()
        {
            var shown = Open(AppResources.FavoriteOrders);
            var photo = Photo();
            try
            {
                fixture.Send($"tap #{Item(shown, "W1000102")} Edit");
                fixture.Send("answer " + AppResources.PickFromPhotos);
                Assert.Contains($"[toast] {AppResources.Successfullyupdated}", fixture.Send("answer " + photo));
            }
            finally
            {
                File.Delete(photo);
            }
            Assert.Matches(@"Image \(https://images.example/favourites/W1000102/IMG_\d+\.png\)", fixture.Send("show"));

            fixture.Send($"tap #{Item(shown, "W1000102")} Share");
            fixture.Send("pick RegionPicker I0W01");
            fixture.Send("tap EmployeeDropDownButton");
            fixture.Send("tap \"Mark Brown - mark.brown@tarrow.example\"");
            fixture.Send("tap EmployeeDoneButton");
            Assert.Contains($"[toast] {AppResources.SharedSuccesfully}", fixture.Send("tap ShareButton"));
            Assert.Contains("MBROWN", Data.Current.Orders.Single(o => o.OrderNo == "W1000102").FavSharedWith);

            fixture.Send($"tap #{Item(shown, "W1000102")} Delete");
            Assert.Contains($"[toast] {AppResources.OrdRemoved}", fixture.Send("tap Yes"));
            shown = fixture.Send("show");
            Assert.DoesNotContain("W1000102", shown);
            fixture.Send($"tap #{Item(shown, "W1000101")} CheckBox");
            fixture.Send("tap Delete");
            Assert.Contains($"[toast] {AppResources.OrdRemoved}", fixture.Send("answer Yes"));
            Assert.DoesNotContain("W1000101", fixture.Send("show"));
            Assert.DoesNotContain(Data.Current.Orders, o => o.UserID == "JSMITH" && o.FavCategory != null);
        }

        [Fact]
        public void PageHeartAddsTheFavouritePageThatFavoritePagesListsAndOpens()
        {
            // The shell a sign-out replaced gets the message that picks a Favorites tab too, until it is collected.
            var replaced = fixture.Run(() => Xamarin.Forms.Shell.Current);
            fixture.SignOut();
            fixture.SignIn("JSMITH", "Parts#2024go");
            Open(AppResources.FavoriteOrders);
            fixture.Send("tap empty_heart");
            Assert.Contains($"[toast] {AppResources.PageAdded}", fixture.Send("answer Yes"));
            fixture.Send($"tap \"{AppResources.FavoritePages}\"");
            var shown = fixture.Send("show");
            Assert.Contains("Label FavoritePagesList \"Favorite Order Maintenance\"", shown);
            Assert.Contains("Label FavoritePagesList \"Check Order Status\"", shown);

            fixture.Send("tap \"Check Order Status\"");
            Assert.IsType<OrderStatusScreen>(fixture.Page);
            fixture.Send("back");
            fixture.Send("tap \"Favorite Order Maintenance\"");
            Assert.IsType<FavoriteOrder>(fixture.Page);
            System.GC.KeepAlive(replaced);

            fixture.Send("tap filled_heart");
            Assert.Contains($"[toast] {AppResources.PageRemoved}", fixture.Send("answer Yes"));
            Assert.Contains("ImageButton (empty_heart)", fixture.Send("show"));
            Assert.DoesNotContain(Data.Current.FindUser("JSMITH").FavPages, p => p.Title == "Favorite Order Maintenance");
        }

        [Fact]
        public void PageHeartFollowsTheBackendsListOnTheHomePage()
        {
            Assert.Contains("ImageButton (empty_heart)", Open(AppResources.FavoriteItems));
            Data.Current.FindUser("JSMITH").FavPages.Add(new FavPage { PageID = "90", Title = "Favorite Item Maintenance" });
            Assert.Contains("ImageButton (filled_heart)", Open(AppResources.FavoriteItems));

            Data.Current.FindUser("JSMITH").FavPages.RemoveAll(p => p.PageID == "90");
            Assert.Contains("ImageButton (empty_heart)", Open(AppResources.FavoriteItems));
        }
    }
}
