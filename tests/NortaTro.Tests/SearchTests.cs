using System;
using System.IO;
using System.Linq;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.ViewModels;
using NortaTro.Views;
using SkiaSharp;
using Xunit;

namespace NortaTro.Tests
{
    /// <summary>The catalogue search from the home tile Search: suggestions, results, the result filter, the
    /// search preferences and the image search, against the seed catalogue.</summary>
    [Collection("Phone")]
    public class SearchTests : IDisposable
    {
        readonly PhoneFixture fixture;

        public SearchTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            fixture.SignIn("JSMITH", "Parts#2024go");
            fixture.Send("tap Search");
        }

        /// <summary>Logout drops the preferences and the shipment method with the user's records.</summary>
        public void Dispose()
        {
            fixture.SignOut();
        }

        HomePageViewModel SearchPage()
        {
            var page = Assert.IsType<SearchPageScreen>(fixture.Page);
            return fixture.Run(() => (HomePageViewModel)page.BindingContext);
        }

        /// <summary>The rows of the results page as (item, supplier).</summary>
        (string, string)[] Results()
        {
            var page = Assert.IsType<SearchresultScreen>(fixture.Page);
            return fixture.Run(() => page.SearchResultVM.SearchList.Select(x => (x.ItemId, x.SupplierId)).ToArray());
        }

        /// <summary>Searches from the search page; the first time, Ship To is applied in the shipment-method popup.</summary>
        void Search(string text)
        {
            fixture.Send($"type SearchInputEntry {text}\\n");
            if (fixture.Phone.Screen.Top is PickupSupplierPopup)
            {
                fixture.Send("tap Apply");
            }
        }

        static readonly (string, string)[] Valves =
        {
            ("W01-100234", "V000101"), ("W01-100234", "W999999999"), ("W01-100871", "V000101"), ("W01-100900", "V000101"),
            ("W01-300915", "V000303")
        };

        [Fact]
        public void TypedTextIsSuggestedFromTheCatalogueAndASuggestionListsTheItemsThatMatchIt()
        {
            fixture.Send("type SearchInputEntry val");
            var vm = SearchPage();
            Assert.True(fixture.Run(() => vm.SugListVisible));
            Assert.Equal(new[]
            {
                "Ball valve, 1/2 in, brass", "Flush valve repair kit", "Restroom valve service kit", "Ball valve, 1/2 in, bronze (no longer sold)",
                "Gas valve, 1/2 in, 24 V"
            }, fixture.Run(() => vm.SugList.ToArray()));

            fixture.Send("tap \"Gas valve, 1/2 in, 24 V\"");
            fixture.Send("tap Apply");
            Assert.Equal(new[] { ("W01-300915", "V000303") }, Results());

            fixture.Send("type Searchbar valve\\n");
            Assert.Equal(Valves, Results());
            var page = (SearchresultScreen)fixture.Page;
            // The suggestions asked for while typing are not shown over the rows searched.
            Assert.False(fixture.Run(() => page.SearchResultVM.SugListVisible));
            fixture.Send("tap SRGridViewImg");
            Assert.True(fixture.Run(() => page.SearchResultVM.IsGridView));
            Assert.Equal(Valves, Results());
        }

        [Fact]
        public void WordThatMatchesNothingShowsNoRecordsAndAMisspellingOffersTheCataloguesWord()
        {
            Search("zzqx");
            Assert.Empty(Results());
            Assert.Contains($"Label \"{AppResources.NoRecFound}\"", fixture.Send("show"));

            fixture.Send("type Searchbar vavle\\n");
            Assert.Empty(Results());
            fixture.Send("tap valve");
            Assert.Equal(Valves, Results());
        }

        [Fact]
        public void SuggestionsStartAtTheFirstLetterAndFollowEachChangeAtOnceButNotBlankText()
        {
            var vm = SearchPage();
            var both = new[] { "Ball valve, 1/2 in, brass", "Ball valve, 1/2 in, bronze (no longer sold)", "Brightway" };
            fixture.Send("type SearchInputEntry b");
            Assert.Equal(both, fixture.Run(() => vm.SugList.ToArray()));
            fixture.Send("type SearchInputEntry br");
            Assert.Equal(both, fixture.Run(() => vm.SugList.ToArray()));
            fixture.Send("type SearchInputEntry bri");
            Assert.Equal(new[] { "Brightway" }, fixture.Run(() => vm.SugList.ToArray()));
            Assert.True(fixture.Run(() => vm.SugListVisible));

            fixture.Send("type SearchInputEntry \"   \"");
            Assert.False(fixture.Run(() => vm.SugListVisible));
        }

        [Fact]
        public void ShipmentMethodIsAskedAtTheFirstSearchOnlyAndPickUpKeepsToPickupSuppliers()
        {
            fixture.Send("type SearchInputEntry valve\\n");
            Assert.IsType<PickupSupplierPopup>(fixture.Phone.Screen.Top);
            fixture.Send("tap \"Pick Up\"");
            fixture.Send("tap Apply");
            Assert.Equal("Pickup", fixture.Run(() => Xamarin.Essentials.Preferences.Get("IspickupSupplier", "")));
            // The company warehouse has no pickup.
            Assert.Equal(Valves.Where(v => v.Item2 != "W999999999"), Results());

            fixture.Send("back");
            fixture.Send("type SearchInputEntry valve\\n");
            Assert.IsType<SearchresultScreen>(fixture.Phone.Screen.Top);
            Assert.Equal(Valves.Where(v => v.Item2 != "W999999999"), Results());
            fixture.Send("tap \"Ship To\"");
            Assert.Equal(Valves, Results());
        }

        [Fact]
        public void FilterOffersTheSuppliersAndAttributesOfTheResultsAndNarrowsToTheChosen()
        {
            Search("valve");
            fixture.Send("tap filter_icon");
            fixture.Send("tap Supplier");
            Assert.Contains("Label \"Halden HVAC Parts\"", fixture.Send("show"));
            Assert.DoesNotContain("Carver Electrical", fixture.Send("show"));
            fixture.Send("tap \"Ridgeway Plumbing Supply\"");
            fixture.Send("tap \"Apply Filter\"");
            Assert.Equal(new[] { ("W01-100234", "V000101"), ("W01-100871", "V000101"), ("W01-100900", "V000101") }, Results());

            fixture.Send("tap filter_icon");
            fixture.Send("tap Attribute");
            fixture.Send("tap Size");
            fixture.Send("tap \"1/2 in\"");
            fixture.Send("tap \"Apply Filter\"");
            Assert.Equal(new[] { ("W01-100234", "V000101") }, Results());
        }

        [Fact]
        public void PreferencesNarrowTheNextSearchesUntilCleared()
        {
            fixture.Send("tap CategoryBtn");
            fixture.Send("tap Plumbing");
            fixture.Send("tap \"Save Preferences\"");
            Search("valve");
            Assert.Equal(Valves.Take(4), Results());
            fixture.Send("back");

            fixture.Send("tap \"Clear Preferences\"");
            fixture.Send("answer Yes");
            fixture.Send("tap SupplierBtn");
            fixture.Send("tap \"Halden HVAC Parts\"");
            fixture.Send("tap \"Save Preferences\"");
            Search("valve");
            Assert.Equal(Valves.Skip(4), Results());
            fixture.Send("back");

            fixture.Send("tap \"Clear Preferences\"");
            fixture.Send("answer Yes");
            fixture.Send("tap ManufacturerBtn");
            fixture.Send("type Searchbar aqua\\n");
            fixture.Send("tap Aqualine");
            fixture.Send("tap \"Save Preferences\"");
            var vm = SearchPage();
            Assert.Equal("Aqualine", fixture.Run(() => vm.SelectedManfText));
            Search("valve");
            Assert.Equal(Valves.Take(4), Results());
            fixture.Send("back");

            fixture.Send("tap \"Clear Preferences\"");
            fixture.Send("answer Yes");
            Search("valve");
            Assert.Equal(Valves, Results());
            fixture.Send("back");

            // A ticked category that the page's search then hides is saved too.
            fixture.Send("tap CategoryBtn");
            fixture.Send("tap Plumbing");
            fixture.Send("type Searchbar hvac");
            fixture.Send("tap \"Save Preferences\"");
            Search("valve");
            Assert.Equal(Valves.Take(4), Results());
        }

        [Fact]
        public void PhotoOfAPartsLabelFindsThatPartAndAPhotoWithoutOneFindsNothing()
        {
            fixture.Send("tap capture_icon_black");
            fixture.Send("tap Apply");
            fixture.Send("answer \"Pick from Photos\"");
            fixture.Send($"answer {Path.Combine(AppContext.BaseDirectory, "photos", "ball-valve-label.png")}");
            Assert.Equal(Valves.Take(2), Results());

            var blank = Path.Combine(Path.GetTempPath(), "nortatro-no-label.png");
            using (var white = new SKBitmap(60, 60))
            {
                white.Erase(SKColors.White);
                File.WriteAllBytes(blank, white.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            }
            fixture.Send("tap capture_icon_black");
            fixture.Send("answer \"Pick from Storage\"");
            fixture.Send($"answer {blank}");
            Assert.Empty(Results());
            File.Delete(blank);
        }
    }
}
