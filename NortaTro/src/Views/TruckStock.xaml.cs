/*
 * A Xamarin.Forms page that shows a searchable list of stock items held by a
 * SearchResultViewModel, which also serves as its binding context. The constructor creates the
 * view model and sets IsPagePushed, so OnAppearing loads data through BindData only while that
 * flag is true and then clears it. On every appearance, OnAppearing refreshes each item's
 * favourite marker from the local database. Typing in the search bar rebuilds the visible
 * SearchList from the full SearchResultList, which is never replaced here. Each handler logs
 * exceptions instead of rethrowing them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TruckStock : ContentPage
    {
        /// <summary>
        /// The handlers below treat SearchResultList as the full result set and SearchList as the
        /// filtered set the page displays.
        /// </summary>
        public SearchResultViewModel SearchResultVM;
        public bool IsPagePushed { get; set; }

        public TruckStock()
        {
            try
            {
                InitializeComponent();
                // Set before the first OnAppearing so that the first appearance triggers a load.
                IsPagePushed = true;

                SearchResultVM = new SearchResultViewModel("", true, this);
                this.BindingContext = SearchResultVM;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async Task BindData(string searchvalue)
        {
            try
            {
                // Both count refreshes are requested even when searchvalue is null and no load
                // follows.
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

                // Null skips the load, but an empty string, which OnAppearing passes, still loads.
                if (searchvalue != null)
                {
                    await SearchResultVM.PageLoad(searchvalue, false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString());
            }
        }

        private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With no full results, nothing is changed, so the visible list and error flag
                // keep their earlier values.
                if (SearchResultVM.SearchResultList != null && SearchResultVM.SearchResultList.Count > 0)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        // Blank or whitespace-only text restores a new collection copied from the
                        // full list.
                        SearchResultVM.SearchList = new ObservableCollection<SearchListBO>(SearchResultVM.SearchResultList.ToList());
                    }
                    else
                    {
                        // Case-insensitive substring match on any of five fields; for example,
                        // typing "Bolt" keeps an item whose CatalogDesc is "hex bolt".
                        SearchResultVM.SearchList = new ObservableCollection<SearchListBO>(
                            SearchResultVM.SearchResultList.Where(x => x.ItemId.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                                                       x.Supplier.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                                                       x.Manufacturer.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                                                       x.CatalogDesc.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                                                       x.MFGPartNumber.ToLower().Contains(e.NewTextValue.ToLower()))
                                                                       );
                    }

                    // The error flag is true exactly when the filter leaves no items.
                    SearchResultVM.SearchListErrMsg = SearchResultVM.SearchList.Count > 0 ? false : true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                if (IsPagePushed)
                {
                    await BindData("");
                }

                // Cleared so that returning to this page from another one does not reload the
                // data.
                IsPagePushed = false;

                if (SearchResultVM.SearchResultList != null && SearchResultVM.SearchResultList.Count > 0)
                {
                    foreach (SearchListBO searchObj in SearchResultVM.SearchResultList)
                    {
                        // Runs on every appearance, so favourite changes made elsewhere show up on
                        // return; Favicon holds an image name, and the next line stores the same
                        // lookup as a flag.
                        searchObj.Favicon = App.Database.IsFavItem(searchObj.Manufacturer, searchObj.MFGPartNumber, searchObj.SupplierId, searchObj.ItemId) ? "filled_heart" : "empty_heart";
                        searchObj.IsFav = App.Database.IsFavItem(searchObj.Manufacturer, searchObj.MFGPartNumber, searchObj.SupplierId, searchObj.ItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void searchThumbView_CollectionLayoutChanging(object sender, Sharpnado.CollectionView.RenderedViews.CollectionLayoutChangedEventArgs e)
        {
            try
            {
                // Grid shows two columns of 300-high items, and Vertical or any other layout falls
                // back to one column of 200-high items.
                switch (e.ListLayout)
                {
                    case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Grid:
                        searchThumbView.ColumnCount = 2;
                        searchThumbView.ItemHeight = 300;
                        break;
                    case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Vertical:
                        searchThumbView.ColumnCount = 1;
                        searchThumbView.ItemHeight = 200;
                        break;
                    default:
                        //default layout
                        searchThumbView.ColumnCount = 1;
                        searchThumbView.ItemHeight = 200;
                        break;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

    }
}
