/*
 * Runs a product search results page. Each constructor builds a SearchResultViewModel, makes it
 * the binding context and then calls BindData, which asks the title view to refresh its cart and
 * notification counts and loads results through PageLoad. Filter check boxes and the "did you
 * mean" taps reload through PageLoad using the view model's current search text. OnAppearing
 * re-reads favourite flags, ship-to and work order part data from App.Database each time the page
 * shows. The view model must exist before BindData runs, because BindData and the handlers all
 * read it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using System;
using System.Net.Http;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchresultScreen : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Set once by a constructor and read by the handlers and OnAppearing; it stays null if a
        /// constructor fails before the view model is created.
        /// </summary>
        public SearchResultViewModel SearchResultVM;
        /// <summary>
        /// The view model also receives this page, and the image search details travel on to
        /// BindData, which decides whether they are used.
        /// </summary>
        public SearchresultScreen(string searchvalue, bool IsPickupSuppliersOnly, bool IsImageSearch, ImageUploaddetailsBO ItemDetails)
        {
            try
            {
                InitializeComponent();
                SearchResultVM = new SearchResultViewModel(searchvalue, IsPickupSuppliersOnly, this, IsImageSearch, ItemDetails);
                BindingContext = SearchResultVM;
                // BindData is async void, so the constructor returns before results arrive and the
                // page can show while loading is still under way.
                BindData(searchvalue, IsImageSearch, ItemDetails);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }

        }

        /// <summary>
        /// Make, model and asset go only to the view model; BindData then gets empty text and no
        /// image search, so PageLoad is called with "", false and null.
        /// </summary>
        public SearchresultScreen(string make, string model, string asset)
        {
            try
            {
                InitializeComponent();
                SearchResultVM = new SearchResultViewModel(make, model, asset, this);

                BindingContext = SearchResultVM;
                BindData("", false, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// A plain text search with no pickup filter and no image search.
        /// </summary>
        public SearchresultScreen(string searchvalue)
        {
            try
            {
                InitializeComponent();
                SearchResultVM = new SearchResultViewModel(searchvalue, false, this, false, null);
                BindingContext = SearchResultVM;
                BindData(searchvalue, false, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// Typed text takes precedence over an image search: for searchvalue "filter" with
        /// IsImageSearch true, PageLoad gets ("filter", false, null). Null or empty text becomes ""
        /// and only then are the image search values passed on. Load failures are caught here,
        /// because callers of an async void method cannot catch them.
        /// </summary>
        public async void BindData(string searchvalue, bool IsImageSearch, ImageUploaddetailsBO ItemDetails)
        {
            try
            {
                // The sender string and message names must match those the title view subscribes
                // to, or the counts are not refreshed.
                MessagingCenter.Send("TitleView", "UpdateCartCount");
                MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
                if (searchvalue != null && searchvalue != "")
                {
                    await SearchResultVM.PageLoad(searchvalue, false, null);
                }
                else
                {
                    searchvalue = "";
                    await SearchResultVM.PageLoad(searchvalue, IsImageSearch, ItemDetails);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only typing asks for suggestions: the text the page opens with (or that a search
                // sets) is not being typed, and its late answer would cover the results.
                if (Searchbar.IsFocused)
                {
                    SearchResultVM.SearchTextChanged();
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        private void HeaderView_OnSearchbarTextChangedReload(object sender, TextChangedEventArgs e)
        {
        }

        private void HeaderView_OnSearchbarTextReload(string obj)
        {
        }

        /// <summary>
        /// Runs on every showing, including a return from another page, so favourites and store
        /// changes made elsewhere appear here.
        /// </summary>
        protected override void OnAppearing()
        {
            // Hides the suggestion list left over from earlier typing.
            SearchResultVM.SugListVisible = false;
            base.OnAppearing();
            MessagingCenter.Send("TitleView", "UpdateCartCount");
            MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");

            if (SearchResultVM.SearchResultList != null && SearchResultVM.SearchResultList.Count > 0)
            {
                foreach (SearchListBO item in SearchResultVM.SearchResultList)
                {
                    // The heart image name comes from the same favourite lookup that sets IsFav on
                    // the next line.
                    item.Favicon = App.Database.IsFavItem(item.Manufacturer, item.MFGPartNumber, item.SupplierId, item.ItemId) ? "filled_heart" : "empty_heart";
                    item.IsFav = App.Database.IsFavItem(item.Manufacturer, item.MFGPartNumber, item.SupplierId, item.ItemId);
                }
            }

            var OrderHeader = App.Database.GetOrderHeader();
            

            // A ship-to that is whitespace only counts as no store, and the two visibility flags
            // are always set to opposite values.
            if (OrderHeader != null && !string.IsNullOrWhiteSpace(OrderHeader.ShipTo))
            {
                SearchResultVM.StoreLocation = OrderHeader.ShipTo;
                SearchResultVM.SelectStoreVisible = false;
                SearchResultVM.StoreLocationVisible = true;
            }
            else
            {
                SearchResultVM.StoreLocationVisible = false;
                SearchResultVM.SelectStoreVisible = true;
            }
            var wopart = App.Database.GetWOParts();
            // The history button needs stored work order parts and a chosen store; it reads
            // StoreLocationVisible, so it must stay after the block above.
            if (wopart != null && wopart.Count > 0 && SearchResultVM.StoreLocationVisible)
            {
                SearchResultVM.ShowHistoryBTnVisible = true;
            }
            else
            {
                SearchResultVM.ShowHistoryBTnVisible = false;
            }
        }

        /// <summary>
        /// Reloads with the current SearchTxt and with image search off, so changing a filter drops
        /// any image search values.
        /// </summary>
        private async void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                await SearchResultVM.PageLoad(SearchResultVM.SearchTxt, false, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        private async void WarehouseItemsOnly_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            await SearchResultVM.PageLoad(SearchResultVM.SearchTxt, false, null);
        }


        private void WarehouseItems_Tapped(object sender, EventArgs e)
        {
            // Only flips the view model flag; this handler does not reload results itself.
            SearchResultVM.WarehouseItemsOnlyChecked = !SearchResultVM.WarehouseItemsOnlyChecked;
        }

        private void TruckstockOnlyLabel_Tapped(object sender, EventArgs e)
        {
            SearchResultVM.TruckstockOnly = !SearchResultVM.TruckstockOnly;
        }

        private async void Truckstock_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            await SearchResultVM.PageLoad(SearchResultVM.SearchTxt, false, null);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // SearchTxt is set first, so later filter reloads reuse the suggested text and not
                // the old query.
                SearchResultVM.SearchTxt = SearchResultVM.DidYouMeanTxt;
                await SearchResultVM.PageLoad(SearchResultVM.DidYouMeanTxt, false, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            SearchResultVM.SearchTxt = SearchResultVM.DidYouMeanTxt2;
            await SearchResultVM.PageLoad(SearchResultVM.DidYouMeanTxt2, false, null);
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            SearchResultVM.SearchTxt = SearchResultVM.DidYouMeanTxt3;
            await SearchResultVM.PageLoad(SearchResultVM.DidYouMeanTxt3, false, null);
        }

        /// <summary>
        /// Grid shows two columns with 390-high items; Vertical and every other layout show one
        /// column with 280-high items.
        /// </summary>
        private void searchThumbView_ListLayoutChanging(object sender, Sharpnado.CollectionView.RenderedViews.CollectionLayoutChangedEventArgs e)
        {
            switch (e.ListLayout)
            {
                case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Grid:
                    {
                        searchThumbView.ColumnCount = 2;
                        searchThumbView.ItemHeight = 390;
                    }
                    break;

                case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Vertical:
                    {
                        searchThumbView.ColumnCount = 1;
                        searchThumbView.ItemHeight = 280;
                    }
                    break;

                default:
                    {
                        searchThumbView.ColumnCount = 1;
                        searchThumbView.ItemHeight = 280;
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects ship-to and clears pickup, so the pair acts like radio buttons; tapping an
        /// option that is already selected changes nothing.
        /// </summary>
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            try
            {
                if (!SearchResultVM.IsShipto)
                {
                    SearchResultVM.IsShipto = true;
                    SearchResultVM.PickupSupplier = false;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// The mirror of the ship-to tap: selects pickup from supplier and clears ship-to.
        /// </summary>
        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            try
            {
                if (!SearchResultVM.PickupSupplier)
                {
                    SearchResultVM.PickupSupplier = true;
                    SearchResultVM.IsShipto = false;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
    }
}
