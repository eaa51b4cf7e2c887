/*
 * Runs the favourite-items screen. It fetches the user's favourites from the server into local
 * storage, reads them back into a working list (templist1) and groups that list into one flat
 * sequence of category headers, subcategory headers and item rows (NewFavItemList), plus a
 * category filter list (FavItemList). Search, the category filter and select-all rebuild or walk
 * the shown rows. The checkbox handlers copy state back into templist1 by matching item keys, so
 * choices survive regrouping. A refresh must run Favitempageload, then Loadtable, then
 * Searchtextonchange, in that order. Other commands remove favourites, edit one favourite's labels
 * and image, share checked items, and turn checked items and kit components into cart lines after
 * a catalog lookup.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Sharpnado.CollectionView.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
   /// <summary>
   /// Extends FavItemModel, which provides the bindable members used here without being declared
   /// here, such as NewFavItemList, FavItemList, SerachText, MultiSelectMode, Index and the edit
   /// fields. The two constructors differ mainly in whether the view is a tab page or a page pushed
   /// for one item ID.
   /// </summary>
   public class FavItemViewModel : FavItemModel
   {
        #region Properties
        /// <summary>
        /// Working copy of every favourite read from local storage, minus truck-stock items.
        /// Search, Apply and both remove handlers read from it. The checkbox, select-all and update
        /// handlers write changes into it by key so they survive the next regroup. Loadtable
        /// replaces it with a new collection on each load rather than clearing it.
        /// </summary>
        private ObservableCollection<FavItemListBO> templist1 = new ObservableCollection<FavItemListBO>();
        /// <summary>
        /// Used only by Loadtable, which fills it from local rows, checks image URLs, reverses it
        /// and copies it into templist1. Sharetapped and OnBuyItemsTapped declare locals with the
        /// same name that hide this field.
        /// </summary>
        private List<FavItemListBO> list = new List<FavItemListBO>();
        /// <summary>
        /// One progress popup shared by every async step in this class. Each method pairs its own
        /// show and hide calls. IsPageLoadAfterAPI decides whether Loadtable and Searchtextonchange
        /// show or hide it while a server load is running.
        /// </summary>
        PopupScreens.ProgressBarView progressBar = new PopupScreens.ProgressBarView();
        /// <summary>
        /// Holds the row whose delete icon was tapped. OnDeleteTapped sets it before opening the
        /// confirmation popup, and OnRemoveItemTapped reads its four keys when the user confirms.
        /// </summary>
        FavItemListBO FavItemObj;
        /// <summary>
        /// Built by OnBuyItemsTapped from the checked plain items plus one entry per kit component.
        /// It is reassigned to smaller filtered lists as the core-charge and catalog checks run.
        /// </summary>
        public List<FavItemListBO> SelectedItems;
        /// <summary>
        /// Current user, read once in the constructor. Its ID and business unit go into the remove
        /// and update requests, and the favourite-page toggle receives it.
        /// </summary>
        private UserProfileTable User;
        public int SelectedCount;
        public bool IsFavPage;
        public bool StoreIDAvailable = false;
        private bool _areallitemschecked;
        /// <summary>
        /// Raw favourite rows as Loadtable last read them from local storage.
        /// GetWarehouseAvailability collects warehouse item IDs from this field, so Loadtable must
        /// fill it first. Favitempageload builds a local list with the same name and leaves this
        /// field alone.
        /// </summary>
        private List<FavoriteItemsTable> FavTabObj = new List<FavoriteItemsTable>();
        private string _heartIcon;
        private bool _issearched;
        private bool _IsPageLoadAfterAPI;
        private string _ddtap;
        private bool _isrefresh;
        private string _removeConfirmationText;
        private bool _YourCategoryExists;
        /// <summary>
        /// Base prefix placed before a relative image name, after backslashes are turned into
        /// forward slashes. Loadtable uses it for favourites, and OnBuyItemsTapped uses it for kit
        /// components.
        /// </summary>
        string itemimgurl = "https://catalog.example/catalogImages/DETAIL_PAGE/";
        /// <summary>
        /// Holds the warehouse test for the row Loadtable is converting at that moment. It feeds
        /// the running count and that row's IsCheckBoxEnabled.
        /// </summary>
        private bool IsWarehouseItem;
        /// <summary>
        /// Running count of warehouse rows seen in the current Loadtable pass. A value above zero
        /// is what makes Loadtable call GetWarehouseAvailability.
        /// </summary>
        private int warehouseItemCount = 0;
        /// <summary>
        /// Path of the image picked for upload. It is null after a pick that returned no image, and
        /// an empty string after construction, undo or cancel. Uploadtapped derives FileName from
        /// it.
        /// </summary>
        public string FilePath;
        /// <summary>
        /// Category names cached from local storage in the constructor. The drop-down and
        /// suggestion handlers show filtered copies of it and also remove empty entries from the
        /// cached list itself.
        /// </summary>
        public List<string> TempFavCategoryList { get; set; }
        /// <summary>
        /// Subcategory names. The list starts with every subcategory. It is replaced with one
        /// category's subcategories whenever a category is typed, chosen from the drop-down, or its
        /// field loses focus.
        /// </summary>
        public List<string> TempFavSubCategoryList { get; set; }

        public ObservableCollection<GroupedFavItemByCategory> list1 { get; set; } = new ObservableCollection<GroupedFavItemByCategory>();
        /// <summary>
        /// State of the select-all checkbox. Apply, search and both checkbox handlers recompute it
        /// from NewFavItemList. OnSelectAllTapped reads it to decide whether a tap checks or
        /// unchecks everything.
        /// </summary>
        public bool AreAllItemsChecked { get { return _areallitemschecked; } set { SetProperty(ref _areallitemschecked, value); } }
        /// <summary>
        /// Heart icon name, filled when this screen is a favourite page and empty otherwise. The
        /// constructors and OnFavPageTapped set it from IsFavPage.
        /// </summary>
        public string HeartIcon { get { return _heartIcon; } set { SetProperty(ref _heartIcon, value); } }
        public bool IsSearched { get { return _issearched; } set { SetProperty(ref _issearched, value); } }
        /// <summary>
        /// Set true at the start of Favitempageload. It is cleared there only when the server
        /// returns a non-blank response, and cleared by Searchtextonchange when no search text is
        /// set. While it is true, Loadtable neither shows nor hides the progress bar.
        /// </summary>
        public bool IsPageLoadAfterAPI { get { return _IsPageLoadAfterAPI; } set { SetProperty(ref _IsPageLoadAfterAPI, value); } }
        /// <summary>
        /// The setter runs the drop-down command, then resets the value to null and raises the
        /// change, so choosing the same entry again still counts as a new change. A null assignment
        /// only stores null and does nothing else.
        /// </summary>
        public string DDTap
        {
            get => _ddtap;
            set
            {
                _ddtap = value;
                if (_ddtap == null)
                    return;
                DropDownListCmd.Execute(_ddtap);
                _ddtap = null;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Commands the views bind to, wired to the handlers below by each constructor. DeleteCmd,
        /// EditCmd, CancelCmd, UpdateCmd, the quantity commands and SelectAllCmd are assigned in
        /// the constructors as well but come from the base type.
        /// </summary>
        public ICommand FavPageCmd { get; set; }
        public ICommand DontRemoveCmd { get; set; }
        public ICommand RemoveCmd { get; set; }
        public ICommand OutSideTapped { get; set; }
        public ICommand FilterIconTapped { get; set; }
        public ICommand ApplyTapped { get; set; }
        public ICommand CategorySelectTapped { get; set; }
        public ICommand CategoryEntryUnFoucused { get; set; }
        public ICommand CategorySearchTextChange { get; set; }
        public ICommand SubCategorySelectTapped { get; set; }
        public ICommand SubCategoryEntryUnFoucused { get; set; }
        public ICommand SubCategorySearchTextChange { get; set; }
        public ICommand CategoryListTapped { get; set; }
        public ICommand SubCategoryListTapped { get; set; }
        public ICommand CloseDDownListCmd { get; set; }
        public ICommand DropDownCmd { get; set; }
        public ICommand DropDownListCmd { get; set; }
        public ICommand SearchTextChangecmd { get; set; }
        public ICommand ShareIconCmd { get; set; }
        public ICommand CategoryCheckboxcmd { get; set; }
        public ICommand UploadTapped { get; set; }
        public ICommand UndoTapped { get; set; }
        public ICommand ShareCmd { get; set; }
        public ICommand RefreshCmd { get; set; }
        public ICommand  DeleteFavItemsCmd { get; set; }
        /// <summary>
        /// Raised while a refresh or load is running. Loadtable, the end of each refresh command
        /// and several catch blocks clear it.
        /// </summary>
        public bool IsRefresh { get { return _isrefresh; } set { SetProperty(ref _isrefresh, value); } }
        public string RemoveConfirmationText { get { return _removeConfirmationText; } set { SetProperty(ref _removeConfirmationText, value); } }
        /// <summary>
        /// False while the category field is blank. It becomes true when a category is typed,
        /// picked from the suggestions, or any drop-down entry is chosen.
        /// </summary>
        public bool YourCategoryExists { get { return _YourCategoryExists; } set { SetProperty(ref _YourCategoryExists, value); } }
        /// <summary>
        /// Loadtable checks this flag. Handlers set it false before a reload and true after.
        /// Because Loadtable also runs whenever SerachText is not null, this flag alone rarely
        /// prevents a reload.
        /// </summary>
        public bool IsAlreadyLoaded { get; set; }

        /// <summary>
        /// Image file types for a file picker, per platform: the generic image type on iOS, and
        /// JPEG, PNG and HEIF/HEIC MIME types on Android.
        /// </summary>
        readonly FilePickerFileType CustomFileType =
                                              new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>> { { DevicePlatform.iOS, new[] { "public.image" } },
                                                                                                { DevicePlatform.Android, new[] { "image/jpeg", "image/png", "image/heif", "image/heic" } },
                            });


        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Builds the tab-page instance, with the tab bar shown and the page not marked as pushed.
        /// It reads the user, order header, favourite-page flag and category lists from local
        /// storage and wires every command. It loads no items itself; items appear when RefreshCmd
        /// runs.
        /// </summary>
        public FavItemViewModel()
        {
            try
            {
                IsTabBarVisible = true;
                IsPagePushed = false;
                IsAlreadyLoaded = false;
                // The user read here is reused by the remove, update and favourite-page handlers.
                // Favitempageload reads the user again on each call.
                User = App.Database.GetCurrentUserDetails();
                // Store availability means the current order header has a non-blank ship-to.
                StoreIDAvailable = !string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo);
                list1 = new ObservableCollection<GroupedFavItemByCategory>();
                FilePath = "";
                ImageByteCode = null;
                IsSearched = false;
                IsUndovisible = false;
                ImgUrl = "";
                Image = "";
                FileName = "";
                IsListEmpty = false;
                AppplyVisibility = false;
                // CateChange and ItemChange start true so the first checkbox events are handled.
                // The checkbox handlers turn them off only while they rewrite rows themselves.
                CateChange = true;
                ItemChange = true;
                ShareCmd = new Command(Sharetapped);
                DeleteCmd = new Command<FavItemListBO>(OnDeleteTapped);
                ShareIconCmd = new Command<FavItemListBO>(Shareicontapped);
                EditCmd = new Command<FavItemListBO>(OnEditTapped);
                CancelCmd = new Command(OnCancelTapped);
                UpdateCmd = new Command(OnUpdateTapped);
                QtyIncreaseCmd = new Command<FavItemListBO>(OnIncreaseTapped);
                QtyDecreaseCmd = new Command<FavItemListBO>(OnDecreaseTapped);
                SelectAllCmd = new Command(OnSelectAllTapped);
                BuyItemsCmd = new Command(OnBuyItemsTapped);
                FavPageCmd = new Command(OnFavPageTapped);
                RemoveCmd = new Command(OnRemoveItemTapped);
                DontRemoveCmd = new Command(OnDontRemoveTapped);
                GoToItemDetails = new Command<FavItemListBO>(OnGoToItemDetailsTapped);
                OutSideTapped = new Command(Outsidetapped);
                FilterIconTapped = new Command(Filtericontapped);
                DeleteFavItemsCmd = new Command(Deletefavitems);
                ApplyTapped = new Command(Applytapped);
                CategoryCheckboxcmd = new Command<FavItemCategory>(Categorycheckboxcheckedchanged);
                CategorySelectTapped = new Command<GroupedFavItemByCategory>(Categoryselecttapped);
                UploadTapped = new Command(Uploadtapped);
                UndoTapped = new Command(Undotapped);
                // The order matters. Server data must be written to local storage before Loadtable
                // reads it, and Searchtextonchange then regroups and hides the progress bar kept
                // open during the load.
                RefreshCmd = new Command(async () =>
                {
                    // IsRefresh stays raised for the whole refresh. Clearing SerachText and
                    // FavItemList first means the final regroup takes the no-search path and
                    // rebuilds the category filter with every category checked.
                    IsRefresh = true;
                    IsAlreadyLoaded = false;
                    IsListEmpty = false;
                    AreAllItemsChecked = false;
                    SerachText = string.Empty;
                    FavItemList = null;
                    await Favitempageload();
                    await Loadtable();
                    // The page is marked loaded before regrouping. Searchtextonchange does not
                    // read IsAlreadyLoaded, so swapping these two steps, as the pushed-page
                    // constructor does, gives the same result.
                    IsAlreadyLoaded = true;
                    Searchtextonchange();
                    MultiSelectMode = false;
                    IsRefresh = false;
                });
                // The favourite-page flag is looked up in local storage by this screen key.
                // OnFavPageTapped later changes it through FavoritesHelper.
                IsFavPage = App.Database.IsFavPage($"FavItemScreen");
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                FavIcon = "filled_heart";
                RemoveConfirmationText = AppResources.Removeitemfromfavorites;
                MultiSelectMode = false;
                ShowCategoryList = false;
                // Category and subcategory names are read once here. FavCateGoryList and DDownList
                // are separate copies, so later removals from the cached list do not reach them
                // until they are rebuilt.
                TempFavCategoryList = App.Database.GetFavoriteItemCategory();
                TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory();
                FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList);
                DDownList = new ObservableCollection<string>(TempFavCategoryList);
                // Suggestion list height starts at 0 and is later set by the search-text handlers,
                // at 27 per row capped at 300.
                Heighttosuglist = 0;
                ShowCategorySuggestion = false;
                ShowSubCategorySuggestion = false;
                DDownVisible = false;
                CategoryEntryUnFoucused = new Command(Categoryentryunfoucused);
                SubCategoryEntryUnFoucused = new Command(SubCategoryentryunfoucused);
                DropDownListCmd = new Command<string>(DropDownListTapped);
                CategoryListTapped = new Command<string>(Categorylisttapped);
                CategorySearchTextChange = new Command(Categorysearchtextchange);
                SubCategoryListTapped = new Command<string>(SubCategorylisttapped);
                SubCategorySearchTextChange = new Command(SubCategorysearchtextchange);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                DropDownCmd = new Command<string>(Dropdowntapped);
                SearchTextChangecmd = new Command(Searchtextonchange);
                SerachText = "";
                CheckAll = new Command(SelectAllCheck);
                Select = false;
                YourCategoryExists = true;
                // NewFavItemList holds the flat rows of headers and items; FavItemList holds the
                // category filter entries. Both start empty, and NewGroupedFavItem replaces them
                // when items are grouped.
                NewFavItemList = new ObservableRangeCollection<ISharpnadoCollectionView>();
                IsScrolled = false;
                ScrollBeganCmd = new Command(scrollBegins);
                ScrollEndCmd = new Command(ScrollEnds);
                FavItemList = new ObservableRangeCollection<ISharpnadoFilter>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Opened as a pushed page for one item. The tab bar is hidden, and the search text is
        /// preset to the item ID so only matching favourites show after loading.
        /// </summary>
        public FavItemViewModel(string ItemID)
        {
            try
            {
                IsTabBarVisible = false;
                IsPagePushed = true;
                // Unlike the tab-page constructor, IsRefresh starts raised here. It stays on until
                // a refresh or Loadtable clears it.
                IsRefresh = true;
                IsAlreadyLoaded = false;
                User = App.Database.GetCurrentUserDetails();
                StoreIDAvailable = !string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo);
                list1 = new ObservableCollection<GroupedFavItemByCategory>();
                FilePath = "";
                ImageByteCode = null;
                IsSearched = false;
                IsUndovisible = false;
                ImgUrl = "";
                Image = "";
                FileName = "";
                IsListEmpty = false;
                CateChange = true;
                ItemChange = true;
                ShareCmd = new Command(Sharetapped);
                DeleteCmd = new Command<FavItemListBO>(OnDeleteTapped);
                ShareIconCmd = new Command<FavItemListBO>(Shareicontapped);
                EditCmd = new Command<FavItemListBO>(OnEditTapped);
                CancelCmd = new Command(OnCancelTapped);
                UpdateCmd = new Command(OnUpdateTapped);
                QtyIncreaseCmd = new Command<FavItemListBO>(OnIncreaseTapped);
                QtyDecreaseCmd = new Command<FavItemListBO>(OnDecreaseTapped);
                SelectAllCmd = new Command(OnSelectAllTapped);
                BuyItemsCmd = new Command(OnBuyItemsTapped);
                FavPageCmd = new Command(OnFavPageTapped);
                RemoveCmd = new Command(OnRemoveItemTapped);
                DontRemoveCmd = new Command(OnDontRemoveTapped);
                GoToItemDetails = new Command<FavItemListBO>(OnGoToItemDetailsTapped);
                OutSideTapped = new Command(Outsidetapped);
                DeleteFavItemsCmd = new Command(Deletefavitems);
                FilterIconTapped = new Command(Filtericontapped);
                ApplyTapped = new Command(Applytapped);
                CategoryCheckboxcmd = new Command<FavItemCategory>(Categorycheckboxcheckedchanged);
                CategorySelectTapped = new Command<GroupedFavItemByCategory>(Categoryselecttapped);
                UploadTapped = new Command(Uploadtapped);
                UndoTapped = new Command(Undotapped);
                RefreshCmd = new Command(async () =>
                {
                    IsRefresh = true;
                    IsAlreadyLoaded = false;
                    SerachText = string.Empty;
                    FavItemList = null;
                    IsListEmpty = false;
                    AreAllItemsChecked = false;
                    await Favitempageload();
                    await Loadtable();
                    Searchtextonchange();
                    IsAlreadyLoaded = true;
                    MultiSelectMode = false;
                    IsRefresh = false;
                });
                IsFavPage = App.Database.IsFavPage($"FavItemScreen");
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                FavIcon = "filled_heart";
                RemoveConfirmationText = AppResources.Removeitemfromfavorites;
                MultiSelectMode = false;
                ShowCategoryList = false;
                TempFavCategoryList = App.Database.GetFavoriteItemCategory();
                TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory();
                FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList);
                DDownList = new ObservableCollection<string>(TempFavCategoryList);
                Heighttosuglist = 0;
                ShowCategorySuggestion = false;
                ShowSubCategorySuggestion = false;
                DDownVisible = false;
                CategoryEntryUnFoucused = new Command(Categoryentryunfoucused);
                DropDownListCmd = new Command<string>(DropDownListTapped);
                SubCategoryEntryUnFoucused = new Command(SubCategoryentryunfoucused);
                CategoryListTapped = new Command<string>(Categorylisttapped);
                CategorySearchTextChange = new Command(Categorysearchtextchange);
                SubCategoryListTapped = new Command<string>(SubCategorylisttapped);
                SubCategorySearchTextChange = new Command(SubCategorysearchtextchange);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                DropDownCmd = new Command<string>(Dropdowntapped);
                SearchTextChangecmd = new Command(Searchtextonchange);
                CheckAll = new Command(SelectAllCheck);
                Select = false;
                NewFavItemList = new ObservableRangeCollection<ISharpnadoCollectionView>();
                // RefreshCmd in this constructor clears SerachText before it loads. This preset
                // therefore filters only loads started without RefreshCmd, where Loadtable leaves
                // the grouping to Searchtextonchange.
                SerachText = ItemID;               
                IsScrolled = false;
                ScrollBeganCmd = new Command(scrollBegins);
                ScrollEndCmd = new Command(ScrollEnds);
                FavItemList = new ObservableRangeCollection<ISharpnadoFilter>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion

        /// <summary>
        /// IsScrolled is raised while the list scrolls, so Categorycheckboxcheckedchanged ignores
        /// checkbox events raised while rows rebind. Apply and search also clear it.
        /// </summary>
        public void scrollBegins()
        {
            IsScrolled = true;
        }

        /// <summary>
        /// Clears the scroll flag when scrolling stops, so category checkbox taps take effect
        /// again.
        /// </summary>
        public void ScrollEnds()
        {
            IsScrolled = false;
        }

        /// <summary>
        /// Select works inverted. When it is true, the next tap checks every category and sets it
        /// false, and the tap after that unchecks them all.
        /// </summary>
        private void SelectAllCheck()
        {
            try
            {
                // Only the pending IsChecked of the filter entries changes here. The shown rows
                // and AreAllItemsChecked stay as they are until Applytapped applies the filter.
                if (FavItemList != null)
                {
                    if (Select)
                    {
                        foreach (var item in FavItemList.OfType<GroupedFavItemByCategory>())
                        {
                            item.IsChecked = true;
                        }

                        Select = false;
                    }
                    else
                    {
                        foreach (var item in FavItemList.OfType<GroupedFavItemByCategory>())
                        {
                            item.IsChecked = false;
                        }
                        Select = true;
                    }
                }                
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Asks the server for page 1 with up to 500 favourites, with no search or sort, and writes
        /// the rows to local storage. It empties the shown list but does not rebuild templist1 or
        /// the rows, so Loadtable must run next to display anything.
        /// </summary>
        public async Task Favitempageload()
        {
            try
            {
                IsPageLoadAfterAPI = true;
                await progressBar.ShowProgressBar();
                NewFavItemList = new ObservableRangeCollection<ISharpnadoCollectionView>();
                // This local User hides the field, so each load sends the user row as it is in
                // local storage at that moment.
                var User = App.Database.GetCurrentUserDetails();
                MultiSelectMode = false;
                // The user name is sent as last name, a comma, then first name. Both agent fields
                // are blank, and the user type is sent in the employee field.
                FavItemIBO favItemIBO = new FavItemIBO()
                {
                    SessionUserid = User.UserID,
                    SessionBusunit = User.BusinessUnit,
                    SessionAgentuserbu = "",
                    SessionAgentuserid = "",
                    SessionSdiemp = User.UserType,
                    SessionUserName = User.LastName + "," + User.FirstName,
                    PageNo = 1,
                    ItemCount = 500,
                    SearchText = "",
                    SearchColumn = "",
                    SortColumn = "",
                    SortValue = ""
                };
                // A blank or whitespace response skips everything below. That includes hiding the
                // progress bar and clearing IsPageLoadAfterAPI, and the local cache is left
                // untouched.
                var jsonresultAPI = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.FavItemMaintenance, GARDETRA.Jalvavia.API.constants.methodNames.FavItemMaintenance_PageLoad, favItemIBO, Enums.APIType.GARDETRASecure);
                if (!string.IsNullOrWhiteSpace(jsonresultAPI))
                {
                    // The response is first unwrapped into a string, which holds a serialized
                    // DataSet and is parsed a second time.
                    var result = JsonConvert.DeserializeObject<string>(jsonresultAPI);
                    DataSet webresult = JsonConvert.DeserializeObject<DataSet>(result);
                    if (webresult.Tables.Count > 0)
                    {
                        // Only the first table is read. Every column named below must exist in it,
                        // because a missing column makes the row access throw and the catch ends
                        // the load.
                        DataTable tab = webresult.Tables[0];
                        // The local cache is cleared as soon as the server returns a table, even
                        // an empty one. This keeps removed favourites from showing again. If no
                        // table comes back, the cache is kept.
                        App.Database.RemoveFavItems();
                        if (tab != null && tab.Rows.Count > 0)
                        {
                            // This local list hides the FavTabObj field, which keeps whatever
                            // Loadtable last read from local storage.
                            List<FavoriteItemsTable> FavTabObj = new List<FavoriteItemsTable>();
                            foreach (DataRow row in tab.Rows)
                            {
                                // Prices are parsed with invariant culture, so "12.50" reads the
                                // same on every device locale. Unparsable prices become 0.0.
                                bool result1 = double.TryParse(Convert.ToString(row["PRICE"]), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double price);
                                // IDs beginning with "noncat" in any case become non-catalog
                                // items. Blank comments and blank kit fields are stored as a
                                // single space, and IS_KIT_ITEM is true only when the kit field
                                // has text. The core-charge flag is true only when CORECHARGES
                                // reads "core" in any case. MIN_ORD_QTY is set to 1 for every row
                                // loaded here.
                                FavTabObj.Add(new FavoriteItemsTable
                                {
                                    ItemID = row["ISA_CP_ITEM_ID"].ToString(),
                                    ItemType = row["ISA_CP_ITEM_ID"].ToString().ToLower().StartsWith("noncat") ? LineItemType.NonCatalogItem : LineItemType.CatalogItem,
                                    ImageUrl = row["IMAGE_NAME"] != null ? row["IMAGE_NAME"].ToString() : "",
                                    YourCategory = row["ISA_FAVS_CATEGORY"].ToString(),
                                    YourSubCategory = row["ISA_FAVS_SUBCATEGORY"].ToString(),
                                    YourDescription = row["ISA_CP_FAV_ALT_DSC"].ToString(),
                                    Manufacturer = row["MANUFACTURER"].ToString(),
                                    MFGPartNum = row["CLIENT_MFG_PART"].ToString(),
                                    ItemDescription = row["ITEM_DESC"].ToString(),
                                    ItemCategory = row["ITEM_CATEGORY"].ToString(),
                                    UOM = (row["UNIT_OF_MEASURE"] != null) ? row["UNIT_OF_MEASURE"].ToString() : "",
                                    SUPPLIER_ID = (row["SUPPLIER_ID"] != null) ? row["SUPPLIER_ID"].ToString() : "",
                                    SAPArticleNumber = (row["ISA_NONCAT_KEY"] != null) ? row["ISA_NONCAT_KEY"].ToString() : "",
                                    SUPPLIER_PART_NUM = (row["SUPPLIER_PART_NUM"] != null) ? row["SUPPLIER_PART_NUM"].ToString() : "",
                                    SUPPLIER_NAME = (row["SUPPLIER_NAME"] != null) ? row["SUPPLIER_NAME"].ToString() : "-",
                                    BasePrice = (row["PRICE"] != null) ? result1 == true ? price : 0.0 : 0.0,
                                    MIN_ORD_QTY = 1,
                                    Isa_Catalog_Flag = (row["ISA_CATALOG_FLAG"] != null) ? row["ISA_CATALOG_FLAG"].ToString() : string.Empty,
                                    ISA_COMMENTS = (row["ISA_COMMENTS"] != null) ? string.IsNullOrEmpty(row["ISA_COMMENTS"].ToString()) ? " " : row["ISA_COMMENTS"].ToString() : " ",
                                    ISA_KIT_COMPONENTS = (row["ISA_KIT_COMPONENTS"] != null) ? string.IsNullOrWhiteSpace(Convert.ToString(row["ISA_KIT_COMPONENTS"])) ? " " : row["ISA_KIT_COMPONENTS"].ToString() : " ",
                                    IS_KIT_ITEM = (row["ISA_KIT_COMPONENTS"] != null)  ? !string.IsNullOrWhiteSpace(Convert.ToString(row["ISA_KIT_COMPONENTS"])) : false,
                                    DTIsCoreCharge = (row["CORECHARGES"] != null && !string.IsNullOrWhiteSpace(Convert.ToString(row["CORECHARGES"]))) && row["CORECHARGES"].ToString().ToLower() == "core" 
                                });
                            }
                            // Rows are written only after the whole table has been parsed. A parse
                            // error on any row therefore leaves the local cache empty, because it
                            // was cleared above.
                            foreach (var row in FavTabObj)
                            {
                                App.Database.AddFavItem(row);
                            }
                        }
                    }
                    MultiSelectMode = false;
                    IsPageLoadAfterAPI = false;
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                // On failure the refresh flag is cleared and the progress bar hidden.
                // IsPageLoadAfterAPI keeps its true value, so a later Searchtextonchange with no
                // search text is what clears it.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                IsRefresh = false;
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Removes every checked row in the shown list in one server call, after a yes/no
        /// confirmation, then deletes the matching local rows and reloads. Only shown rows are
        /// collected, so items hidden by a search or filter stay favourites even if they were
        /// checked before being hidden.
        /// </summary>
        public async void Deletefavitems()
        {
            try
            {
                List<FavItemListBO> fav = new List<FavItemListBO>();
                // At least one checked item is required before the confirmation is shown.
                if ((NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked == true) > 0))
                {
                    foreach (var item in NewFavItemList.OfType<FavItemListBO>())
                    {
                        if (item.IsChecked)
                        {
                            fav.Add(item);
                        }
                    }

                    // Declining the confirmation does nothing further, and every checkbox stays as
                    // it was.
                    if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemoveItems, AppResources.Yes, AppResources.No))
                    {
                        // The request carries, for each checked row, its manufacturer, supplier,
                        // item ID, part number, catalog flag and comments.
                        // session_isallistemsdelete is sent true here and on the single-item path.
                        var api_input = new
                        {
                            session_userid = User.UserID,
                            session_BUSUNIT = User.BusinessUnit,
                            session_isallistemsdelete = true,

                            lstItemsRemoved = fav.Select(x => new DeleteFavItemIBO
                            {
                                MFG = x.Manufacturer,
                                SupplierId = x.SupplierID,
                                ItemId = x.ItemID,
                                MFGpartnum = x.MFGPartNum,
                                ISA_CATALOG_FLAG = x.Isa_Catalog_Flag,
                                ISA_COMMENTS = x.ISA_COMMENTS
                            })
                          .ToList()
                        };
                        await progressBar.ShowProgressBar();
                        var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.FavItemMaintenance, GARDETRA.Jalvavia.API.constants.methodNames.DeleteMultipleFavItems, api_input, Enums.APIType.GARDETRASecure);
                        await progressBar.HideProgressBar();
                        var webresult = JsonConvert.DeserializeObject(APIResponse);
                        string Response = (string)webresult;
                        // Deletion counts as successful only when the response text contains
                        // "success", ignoring case.
                        if (!string.IsNullOrWhiteSpace(Response) && Response.ToLower().Contains("success"))
                        {
                            // After the server confirms, matching rows are removed from local
                            // storage by the same four keys. Then the list is reloaded with the
                            // search cleared.
                            foreach (var item in api_input.lstItemsRemoved)
                            {
                                var favData = templist1.Where(x => x.Manufacturer == item.MFG && x.MFGPartNum == item.MFGpartnum && x.SupplierID == item.SupplierId && x.ItemID == item.ItemId).ToList();
                                if (favData != null)
                                {
                                    foreach (var fitem in favData)
                                    {
                                        App.Database.RemoveFavItem(fitem.MFGPartNum, fitem.Manufacturer, fitem.SupplierID, fitem.ItemID);

                                    }
                                }
                            }
                            MultiSelectMode = false;
                            AreAllItemsChecked = false;
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Itemremovedfromfavorites);
                            SerachText = string.Empty;
                            IsAlreadyLoaded = false;
                            // SerachText was just set to an empty string, which sends Loadtable
                            // down its reload branch and lets it regroup the full list itself.
                            Loadtable();
                            IsAlreadyLoaded = true;
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + "," + AppResources.PleaseTryAgainLater);
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseSelectAnyOneItem);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public void Outsidetapped()
        {
            try
            {
                // Closing the filter without Apply discards unapplied checkbox changes.
                FavItemList.OfType<GroupedFavItemByCategory>().ForEach(x => x.IsChecked = x.IsSelected);
                // Only the filter panel closes. The shown rows are not regrouped, so they keep the
                // last applied filter.
                ShowCategoryList = false;
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                ShowCategoryList = false;
            }
        }

        public void Filtericontapped()
        {
            try
            {
                if (!string.IsNullOrEmpty(SerachText))
                {
                    SerachText = "";
                    Searchtextonchange();
                    // Opening the filter while a search is active clears the search and resets
                    // every category to checked and selected.
                    FavItemList.OfType<GroupedFavItemByCategory>().ForEach(x => { x.IsChecked = true; x.IsSelected = true; });
                }
                // AppplyVisibility is only ever turned on here. When templist1 is empty it keeps
                // its previous value, which is false after construction or after a load that found
                // no rows.
                if (templist1.Any())
                {
                    AppplyVisibility = true;
                }
                ShowCategoryList = true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void Applytapped()
        {
            try
            {
                // With no loaded items or no filter entries, nothing is filtered, but the panel
                // still closes below.
                if (templist1 != null && templist1?.Count > 0 && FavItemList != null && FavItemList?.Count > 0)
                {
                    // These are the category names checked in the filter panel. Items are kept
                    // below when their YourCategory equals one of them exactly.
                    ObservableCollection<GroupedFavItemByCategory> templist = new ObservableCollection<GroupedFavItemByCategory>((from g in FavItemList.OfType<GroupedFavItemByCategory>()
                                                                    where g.IsChecked
                                                                    select g));
                    // Keeps only items whose category is still checked in the filter. If none
                    // remain, the list is cleared and the empty state is shown.
                    ObservableCollection<FavItemListBO> templist2 = new ObservableCollection<FavItemListBO>((from p in templist1 where (from g in templist where g.FavItemGroupedCategory == p.YourCategory select g).Any() select p));
                    if (templist2 != null && templist2.Count > 0)
                    {
                        NewGroupedFavItem(templist2.ToList(), false);
                        IsListEmpty = false;
                    }
                    else
                    {
                        NewFavItemList?.Clear();
                        IsListEmpty = true;
                    }
                    
                    // Applying commits the checked filter choices as selected. Outsidetapped
                    // reverts to the last committed choice.
                    FavItemList.OfType<GroupedFavItemByCategory>().ForEach(x => x.IsSelected = x.IsChecked);
                    // NewGroupedFavItem builds every header unselected, so right after this
                    // regroup only a checked item row can turn multi-select on.
                    if (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) > 0 ||
                                    NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) > 0)
                    {
                        MultiSelectMode = true;
                    }
                    else
                    {
                        MultiSelectMode = false;
                    }
                    // Each header's selected state is rebuilt from the items under it, matched by
                    // category ignoring case and surrounding spaces. For example, a header over
                    // three items with two checked stays unselected, and checking the third
                    // selects it.
                    foreach (FavItemCategory item1 in NewFavItemList.OfType<FavItemCategory>().ToList())
                    {
                        List<FavItemListBO> templist3 = new List<FavItemListBO>();
                        int check = 0;
                        int itemindex = NewFavItemList.IndexOf(item1);
                        foreach (var item2 in NewFavItemList.OfType<FavItemListBO>().Where(x=>x.YourCategory.Trim().ToLower() == item1. FavItemGroupedCategory.Trim().ToLower()).ToList())
                        {
                            templist3.Add(item2);
                            if (item2.IsChecked)
                            {
                                check++;
                            }
                        }
                        ItemChange = false;

                        // A category header counts as selected only when every item under it is
                        // checked. A category with no shown items counts as selected.
                        item1.IsSelected = check == templist3.Count();
                        NewFavItemList[itemindex] = item1;
                        ItemChange = true;
                    }
                    // Select-all is set when every shown item is checked, or when every category
                    // header is selected.
                    if (NewFavItemList.Count > 0 && (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) == NewFavItemList.OfType<FavItemListBO>().Count() || NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) == NewFavItemList.OfType<FavItemCategory>().Count()))
                    {
                        AreAllItemsChecked = true;
                    }
                    else
                    {
                        AreAllItemsChecked = false;
                    }
                }
                ShowCategoryList = false;
                IsScrolled = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                IsRefresh = false;
                ShowCategoryList = false;
            }
        }

        /// <summary>
        /// Rebuilds templist1 from local storage and, when no search text is set, groups it for
        /// display. The three parameters only set SubListVisible. It is true just for items whose
        /// subcategory equals subcategory and whose category equals maincat, and only when
        /// isClicked is true. With the defaults, every row gets false.
        /// </summary>
        public async Task Loadtable(string subcategory = "", bool isClicked = false, string maincat = "")
        {
            // Reloads from local storage when the page is not marked loaded, or whenever a search
            // text exists; an empty string still counts as existing.
            if (!IsAlreadyLoaded || (SerachText != null))
            {
                try
                {
                    // While Favitempageload is running, it owns the progress bar, so this method
                    // neither shows nor hides it.
                    if (!IsPageLoadAfterAPI)
                    {
                        await progressBar.ShowProgressBar();
                    }
                    // The shown rows are emptied before reading, so a failed read leaves an empty
                    // list on screen.
                    NewFavItemList = new ObservableRangeCollection<ISharpnadoCollectionView>();
                    FavTabObj = App.Database.GetFavoriteItems();
                    MultiSelectMode = false;
                    if (FavTabObj.Count > 0)
                    {
                        // Pickup vendors are read once per load. They name the supplier of rows
                        // that have no stored supplier name.
                        List<PickupVendorListTable> pickupVendors = App.Database.GetPickupVendors();
                        list = new List<FavItemListBO>();
                        foreach (var item in FavTabObj)
                        {
                            // Warehouse items are recognised by this supplier ID alone. They start
                            // with the checkbox disabled until the availability call reports
                            // stock.
                            IsWarehouseItem = !string.IsNullOrWhiteSpace(item.SUPPLIER_ID) && item.SUPPLIER_ID == "W999999999" ? true : false;
                            warehouseItemCount = warehouseItemCount + (IsWarehouseItem == true ? 1 : 0);
                            if (string.IsNullOrWhiteSpace(item.YourSubCategory))
                            {
                                // An empty subcategory is stored as "Miscellaneous", so every item
                                // gets a subcategory header when grouped.
                                item.YourSubCategory = "Miscellaneous";
                            }
                            // Image choice: a value containing "http" and no default marker is
                            // kept. A default marker or a literal backslash-n gives the default
                            // image, and a blank value gives the default too. Anything else is
                            // treated as relative: backslashes become slashes and the base prefix
                            // is added, so "dir\a.jpg" becomes the prefix plus "dir/a.jpg". A
                            // blank UOM becomes "EA" and a blank description becomes "-". The
                            // supplier name falls back to the first pickup vendor with the same
                            // ID, then to "-".
                            list.Add(new FavItemListBO()
                            {
                                ItemID = item.ItemID,
                                ImageUrl = !string.IsNullOrWhiteSpace(item.ImageUrl)
                                    ? item.ImageUrl.Contains("http") && !item.ImageUrl.ToLower().Contains("zenrilin_default")
                                    ? item.ImageUrl
                                    : item.ImageUrl.ToLower().Contains("zenrilin_default")
                                    ? "zenrilin_default"
                                    : item.ImageUrl.ToLower().Contains("\\n")
                                    ? "zenrilin_default"
                                    : itemimgurl + item.ImageUrl.Replace("\\", "/")
                                    : "zenrilin_default",
                                YourCategory = item.YourCategory.Trim(),
                                YourSubCategory = string.IsNullOrWhiteSpace(item.YourSubCategory) ? "Miscellaneous " : item.YourSubCategory.Trim(),
                                YourDescription = !string.IsNullOrWhiteSpace(item.YourDescription) ? item.YourDescription.Trim() : "-",
                                Manufacturer = item.Manufacturer,
                                MFGPartNum = item.MFGPartNum,
                                ItemDescription = item.ItemDescription,
                                ItemCategory = item.ItemCategory,
                                SubListVisible = (!string.IsNullOrWhiteSpace(subcategory) ? !string.IsNullOrWhiteSpace(maincat) ? subcategory.Equals(item.YourSubCategory) ? maincat.Equals(item.YourCategory) ? true : false : false : false : false) && isClicked ? true : false,
                                UOM = string.IsNullOrWhiteSpace(item.UOM) ? "EA" : item.UOM,
                                Quantity = 1,
                                ItemType = item.ItemType,
                                SupplierID = item.SUPPLIER_ID,
                                SupplierPartNo = item.SUPPLIER_PART_NUM,
                                SAP_Article_no = item.SAPArticleNumber,
                                Supplier = (!string.IsNullOrWhiteSpace(item.SUPPLIER_NAME)) ? item.SUPPLIER_NAME : (pickupVendors.Where(x => x.VendorId == item.SUPPLIER_ID).Count() > 0 ? pickupVendors.FirstOrDefault(x => x.VendorId == item.SUPPLIER_ID).VendorName : "-"),
                                IsCheckBoxEnabled = !IsWarehouseItem,
                                BasePrice = item.BasePrice,
                                MIN_ORD_QTY = item.MIN_ORD_QTY,
                                Isa_Catalog_Flag = item.Isa_Catalog_Flag,
                                ISA_COMMENTS = item.ISA_COMMENTS,
                                IS_COMMENTS_available = !string.IsNullOrWhiteSpace(item.ISA_COMMENTS) ? true : false,
                                IS_KIT_ITEM = item.IS_KIT_ITEM,
                                ISA_KIT_COMPONENTS = item.ISA_KIT_COMPONENTS,
                                DTIsCoreCharge = item.DTIsCoreCharge,
                            });
                        }

                        foreach (var item in list)
                        {
                            try
                            {
                                // A URL whose last segment has no file extension is replaced with
                                // the default image. A string that Uri cannot parse throws here
                                // and also falls back to the default.
                                if (item.ImageUrl != "zenrilin_default" && !new Uri(item.ImageUrl).Segments.LastOrDefault().Contains("."))
                                {
                                    item.ImageUrl = "zenrilin_default";
                                }
                            }
                            catch (Exception)
                            {
                                item.ImageUrl = "zenrilin_default";
                            }
                        }
                        // Items are reversed, so the order from local storage is shown back to
                        // front before grouping.
                        list.Reverse();                        
                        // IsListEmpty is cleared whenever local storage has rows. This happens
                        // before truck-stock items are removed below.
                        IsListEmpty = false;
                        templist1 = new ObservableCollection<FavItemListBO>(list);
                        // The availability call runs only when at least one warehouse item was
                        // seen, because it marks items in templist1 and must follow its creation.
                        if (warehouseItemCount > 0)
                        {
                            await GetWarehouseAvailability();
                            // After the availability call, the warehouse logo is recomputed for
                            // every item: true when the supplier equals the warehouse ID ignoring
                            // case, false otherwise. This replaces what the call itself set.
                            templist1.ForEach(x => x.WarehouseLogoVisible = !string.IsNullOrWhiteSpace(x.SupplierID) && x.SupplierID.ToLower() == "w999999999");
                        }
                        // Truck stock items are removed from the working list after availability
                        // is known, so they never appear on this screen.
                        templist1 = new ObservableCollection<FavItemListBO>(templist1.Where(x => !x.IsTruckStock).ToList());
                        // With a search term set, grouping is left to Searchtextonchange. The full
                        // list is not shown first.
                        if (string.IsNullOrEmpty(SerachText))
                        {
                            NewGroupedFavItem(templist1.ToList());
                        }
                    }
                    else
                    {
                        // With no local rows, the working list, the category filter and the Apply
                        // button are cleared. The shown rows were already emptied above.
                        IsListEmpty = true;
                        templist1 = new ObservableCollection<FavItemListBO>();
                        MultiSelectMode = false;
                        if (FavItemList != null && FavItemList.Count > 0)
                        {
                            FavItemList.Clear();
                        }
                        AppplyVisibility = false;
                    }
                    // IsRefresh is cleared here even when RefreshCmd called this method; the
                    // command clears it again when it finishes.
                    IsRefresh = false;
                    if (!IsPageLoadAfterAPI)
                    {
                        await progressBar.HideProgressBar();
                    }
                }
                catch (Exception ex)
                {
                   await progressBar.HideProgressBar();
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                    IsRefresh = false;
                }
            }
        }
        /// <summary>
        /// Turns a flat item list into shown rows and, when asked, a fresh category filter list. A
        /// null list leaves both as they were. For example, items in categories B and A, where A
        /// has subcategories x and y, become: A header, x header, x items, y header, y items, B
        /// header, and then B's subcategories.
        /// </summary>
        public void NewGroupedFavItem(List<FavItemListBO> list, bool ResetCategoryFilterList = true)
        {
            try
            {
                ObservableRangeCollection<ISharpnadoCollectionView> obser = new ObservableRangeCollection<ISharpnadoCollectionView>();
                ObservableRangeCollection<ISharpnadoFilter> obser2 = new ObservableRangeCollection<ISharpnadoFilter>();
                if (list != null)
                {
                    // When true, the category filter list is rebuilt with every category checked.
                    // Filtering and searching pass false, so the user's filter choices are kept.
                    if (  ResetCategoryFilterList)
                    {
                        // The filter list is emptied first. An empty input list then leaves it
                        // empty rather than stale, and a non-empty one replaces it below.
                        FavItemList = new ObservableRangeCollection<ISharpnadoFilter>();                        
                    }
                    // The flat list is built as a category header, then for each subcategory a
                    // subcategory header, then that subcategory's items, all sorted by name.
                    // Checkbox code relies on this order when it looks up headers by index.
                    foreach (var groupedData in list.OrderBy(a => a.YourCategory).GroupBy(a => a.YourCategory))
                    {
                        if (ResetCategoryFilterList)
                        {
                            obser2.Add(new GroupedFavItemByCategory()
                            {
                                FavItemGroupedCategory = groupedData.Key,
                                IsChecked = true,
                                IsSelected = true
                            });
                        }
                            // Headers always start unselected here. Applytapped and
                            // OnCheckedChanged recompute header selection from the item rows
                            // afterwards; a search does not.
                            obser.Add(new FavItemCategory
                            {
                                FavItemGroupedCategory = groupedData.Key,
                                IsChecked = true,
                                IsSelected = false
                            });
                            foreach (var item in groupedData.OrderBy(a => a.YourSubCategory).GroupBy(a => a.YourSubCategory))
                        {
                            obser.Add(new FavItemSubCategory
                            {
                                FavItemGroupedSubCategory = item.Key
                            });
                            // Items are copied, so checkbox state in the shown list is separate
                            // from templist1. The handlers below sync it by matching on keys.
                            obser.AddRange(item.Select(inner => new FavItemListBO(inner)));
                        }
                    }
                    // The shown rows are replaced as a whole. Positions in the old collection,
                    // such as the Index that OnEditTapped stores, refer to it only until the next
                    // regroup.
                    NewFavItemList = new ObservableRangeCollection<ISharpnadoCollectionView>(obser);
                    if (obser2.Count > 0)
                    {
                        FavItemList = new ObservableRangeCollection<ISharpnadoFilter>(obser2);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Flips only the pending check of a filter entry. Nothing is applied until Applytapped
        /// copies IsChecked into IsSelected.
        /// </summary>
        public void Categoryselecttapped(GroupedFavItemByCategory favs)
        {
            try
            {
                favs.IsChecked = !favs.IsChecked;
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Shares one row by wrapping it in a one-element list for the same popup that Sharetapped
        /// uses.
        /// </summary>
        public async void Shareicontapped(FavItemListBO favItemIBO)
        {
            try
            {
                List<FavItemListBO> FavItemIBOList = new List<FavItemListBO>() { favItemIBO };
                await Shell.Current.Navigation.ShowPopupAsync(new SharePopup(FavItemIBOList));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Collects the checked item rows in display order and opens the share popup. When none are
        /// checked, only a short message appears.
        /// </summary>
        public async void Sharetapped()
        {
            List<FavItemListBO> list = new List<FavItemListBO>();         
            if (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) > 0)
            {
                foreach (var item in NewFavItemList.OfType<FavItemListBO>())
                {
                    if (item.IsChecked)
                    {
                        list.Add(item);
                    }
                }
                await Shell.Current.Navigation.ShowPopupAsync(new SharePopup(list));
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseSelectAnyOneItem);
            }
        }

        /// <summary>
        /// Offers camera, photos or storage, hands the choice to ImageUploadHelper, and on success
        /// stages the image, its bytes and a file name. OnUpdateTapped sends them on the next save.
        /// </summary>
        public async void Uploadtapped()
        {
            ImageUploadHelper imageUploadHelper = new ImageUploadHelper();
            try
            {
                // FilePath is cleared first, so the undo button appears only when a new image was
                // actually chosen.
                FilePath = null;
                var selectTask = await Shell.Current.DisplayActionSheet($"{AppResources.PleaseSelectTxt}:", $"{AppResources.Cancel}", null, new[] { AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage });

                var FileInformation = await imageUploadHelper.ImageAction(selectTask);
                if (FileInformation != null && FileInformation.Image != null)
                {
                    Image = FileInformation.Image;
                    ImageByteCode = FileInformation.ImageByteCode;
                    FilePath = FileInformation.FilePath;
                    // Names ending in .jpg, .jpeg or .png are kept. Anything else is renamed to
                    // its base name plus ".jpg". For example, "IMG_1.heic" becomes "IMG_1.jpg".
                    FileName = (Path.GetFileName(FilePath)).ToLower().EndsWith(".jpg") || (Path.GetFileName(FilePath)).ToLower().EndsWith(".jpeg") || (Path.GetFileName(FilePath)).ToLower().EndsWith(".png") ? Path.GetFileName(FilePath) : Path.GetFileName(FilePath).Split('.')[0] + ".jpg";
                }
                // When the helper returns nothing or no image, FilePath stays null and the undo
                // button stays hidden.
                if(FilePath != null)
                {
                    IsUndovisible = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        public void Undotapped()
        {
            try
            {
                // Undo puts back the image URL captured at edit time and drops the pending upload
                // bytes.
                Image = ImgUrl;
                IsUndovisible = false;
                ImageByteCode = null;
                FileName = "";
                FilePath = "";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Asks the availability service about every warehouse item in FavTabObj, sending the home
        /// store as ship-to and the current user ID. Matching templist1 items are then marked with
        /// quantity, location and truck-stock or crib flags. Loadtable calls it after building
        /// templist1 and removes truck-stock items afterwards.
        /// </summary>
        private async Task GetWarehouseAvailability()
        {
            bool IsLoaderVisible = false;
            try
            {
                await progressBar.ShowProgressBar();
                IsLoaderVisible = true;
                WarehouseAvailBO warehouseAvailBO = new WarehouseAvailBO();
                warehouseAvailBO.supplier_part_number = new List<string>();
                // IDs come from FavTabObj, which Loadtable filled in the same pass, rather than
                // from templist1.
                foreach (var item in FavTabObj)
                {
                    if (item.SUPPLIER_ID == "W999999999")
                    {
                        warehouseAvailBO.supplier_part_number.Add(item.ItemID.Trim());
                    }
                }
                var user = App.Database.GetUserDictionary("HomeStore");
                // An empty home store is sent as an empty ship-to rather than omitted.
                if ((user == null || string.IsNullOrEmpty(user.Value) || string.IsNullOrWhiteSpace(user.Value)))
                {
                    warehouseAvailBO.shipto_id = "";
                }
                else
                {
                    warehouseAvailBO.shipto_id = user.Value;
                }
                warehouseAvailBO.User_Id = App.Database.GetCurrentUserDetails()?.UserID;
                // The reply is a JSON string holding a serialized DataSet. Only its first table is
                // read, with the item ID in column 0 and the caret-separated availability text in
                // column 1.
                var result = JsonConvert.DeserializeObject<string>(await NortaTro.Common.APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.WarehouseAvailability, GARDETRA.Jalvavia.API.constants.methodNames.GetWarehouseAvailablity, warehouseAvailBO, Enums.APIType.SDIAPI));

                if (!string.IsNullOrWhiteSpace(result))
                {
                    DataSet warehouseAvail = JsonConvert.DeserializeObject<DataSet>(result);
                    string[] splitString = { "", "" };
                    foreach (DataRow aRow in warehouseAvail.Tables[0].Rows)
                    {
                        // Only rows whose first column matches a loaded item ID are applied. Other
                        // rows are ignored.
                        if (templist1.Where(x => x.ItemID == Convert.ToString(aRow[0])).Count() > 0)
                        {
                            // FirstOrDefault applies each reply row to the first loaded item with
                            // that ID only. Another favourite sharing the ID keeps its values from
                            // Loadtable.
                            templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).WarehouseLogoVisible = true;
                            if (!Convert.IsDBNull(aRow[1]) && !string.IsNullOrWhiteSpace(Convert.ToString(aRow[1])))
                            {
                                // Warehouse availability is "quantity^location^flag". A flag of
                                // "t" marks truck stock and "c" marks a crib. For example,
                                // "5^B2^c" gives 5 available at B2 and marks it as a crib. A
                                // quantity of "0" leaves the checkbox state as set in Loadtable.
                                if (aRow[1].ToString().Split('^').Count() > 0)
                                {
                                    splitString = aRow[1].ToString().Split('^');
                                    if (splitString.Count() > 2 && splitString[2].ToLower() == "t")
                                    {
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).IsTruckStock = true;
                                    }
                                    if (splitString.Count() > 2 && splitString[2].ToLower() == "c")
                                    {
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).IsCrib = true;
                                    }
                                    // Any quantity other than "0" enables the checkbox, so
                                    // warehouse items can be selected only when stock is reported.
                                    // A non-numeric quantity throws, and the catch shows the fetch
                                    // error.
                                    if (splitString[0] != "0")
                                    {
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).IsCheckBoxEnabled = true;
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).QtyAvailable = Convert.ToDouble(splitString[0], System.Globalization.CultureInfo.InvariantCulture);
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).ItemLocation = splitString.Length > 1 ? splitString[1] : "";
                                    }
                                    else
                                    {
                                        templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).QtyAvailable = 0;
                                    }
                                }
                                else
                                {
                                    templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).QtyAvailable = 0;
                                }
                            }
                            else
                            {
                                templist1.FirstOrDefault(x => x.ItemID == Convert.ToString(aRow[0])).QtyAvailable = 0;
                            }
                        }
                    }
                }
                if (IsLoaderVisible)
                {
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a quantity that is not a number, stops processing of the
                // remaining rows. Items already marked keep their values, and Loadtable carries on
                // with them after this method returns.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccuredFetchingItem + "," + AppResources.ErrorCode);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            // The warehouse count builds up in Loadtable across the item loop. It is reset after
            // every attempt, including failures, so the next load starts from zero.
            warehouseItemCount = 0; // reset warehouse item counter

        }
        /// <summary>
        /// Removes the single favourite held in FavItemObj. The local rows matching its
        /// manufacturer, part number, supplier and item ID are sent for deletion. They are removed
        /// locally once the response reports success, and the list reloads with the search cleared.
        /// If no local row matches, an empty list is sent.
        /// </summary>
        public async void OnRemoveItemTapped()
        {            
            try
            {
                var api_input = new
                {
                    session_userid = User.UserID,
                    session_BUSUNIT = User.BusinessUnit,
                    session_isallistemsdelete = true,

                    lstItemsRemoved = App.Database.GetFavoriteItems(FavItemObj.Manufacturer, FavItemObj.MFGPartNum, FavItemObj.SupplierID, FavItemObj.ItemID).Select(x => new DeleteFavItemIBO
                    {
                        MFG = x.Manufacturer,
                        MFGpartnum = x.MFGPartNum,
                        SupplierId = x.SUPPLIER_ID,
                        ItemId = x.ItemID,
                        ISA_COMMENTS = x.ISA_COMMENTS,
                        ISA_CATALOG_FLAG = x.Isa_Catalog_Flag
                    }).ToList()

                };
                
                // The confirmation popup is closed before the request starts, so it does not stay
                // up behind the progress bar.
                await PopupNavigation.Instance.PopAsync(true);
                await progressBar.ShowProgressBar();
                var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.FavItemMaintenance, GARDETRA.Jalvavia.API.constants.methodNames.DeleteMultipleFavItems, api_input, Enums.APIType.GARDETRASecure);
                await progressBar.HideProgressBar();
                var webresult = JsonConvert.DeserializeObject(APIResponse);
                string Response = (string)webresult;
                // A null response throws on ToLower, and the catch shows the same try-again
                // message as a failed delete.
                if (Response.ToLower().Contains("success"))
                {
                    foreach (var item in api_input.lstItemsRemoved)
                    {
                        var favData = templist1.Where(x=>x.Manufacturer == item.MFG && x.MFGPartNum == item.MFGpartnum && x.SupplierID == item.SupplierId && x.ItemID == item.ItemId).ToList();
                        if (favData != null)
                        {
                            foreach (var fitem in favData)
                            {
                                App.Database.RemoveFavItem(fitem.MFGPartNum, fitem.Manufacturer, fitem.SupplierID, fitem.ItemID);

                            }
                        }
                    }
                    MultiSelectMode = false;
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Itemremovedfromfavorites);
                    SerachText = string.Empty;
                    IsAlreadyLoaded = false;
                    AreAllItemsChecked = false;
                    Loadtable();
                    IsAlreadyLoaded = true;
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + "," + AppResources.PleaseTryAgainLater);
                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + "," + AppResources.PleaseTryAgainLater);
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Closes the confirmation popup. FavItemObj stays set until the next delete tap replaces
        /// it.
        /// </summary>
        public async void OnDontRemoveTapped()
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// If the helper throws, the assignment does not complete, so IsFavPage and the heart icon
        /// keep their previous state.
        /// </summary>
        public async void  OnFavPageTapped()
        {
            try
            {
                // The helper decides the new favourite-page state. The heart icon follows whatever
                // it returns.
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Favorite Item Maintenance", "Favorite Item Maintenance", "FavItemScreen", "/favorites", User);
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Turns the checked rows into cart lines. Checked plain items and the components of
        /// checked kits form SelectedItems, and a catalog lookup fills in or confirms their
        /// details. The user may then drop core-charge items, and warehouse lines are checked
        /// against stock. Passing lines go to the cart, refused lines to a popup, and unmatched
        /// items to the alternate part screen.
        /// </summary>
        public async void OnBuyItemsTapped()
        {
            try
            {
                List<string> UnavailableItems = new List<string>();
                List<string> Is_Kit_Item_list = new List<string>();
                // The progress bar is shown before any check, and every exit path below, including
                // the catch, hides it again.
                await progressBar.ShowProgressBar();
                bool isCoreChrg = false;
                bool isKitCotainingCoreChrg = false;
                SelectedItems = new List<FavItemListBO>();
                if (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) > 0)
                {
                    foreach (var item in NewFavItemList.OfType<FavItemListBO>())
                    {
                        if (item.IsChecked && !item.IS_KIT_ITEM)
                        {
                            SelectedItems.Add(item);
                        }
                        else if (item.IsChecked && item.IS_KIT_ITEM)
                        {
                            // Kit components are separated by '|'. The kit line itself is never
                            // added to SelectedItems; only its components are.
                            var List_kit_childNos = item.ISA_KIT_COMPONENTS.Split('|');
                            // Components from all checked kits are pooled here, so the same
                            // component can appear more than once. The loop below merges repeats
                            // by item and supplier, and the quantity from the last kit entry wins.
                            Is_Kit_Item_list.AddRange(List_kit_childNos);
                        }
                    }
                    foreach (var element in Is_Kit_Item_list)
                    {
                        // Each kit component is "supplier~item~quantity". Index 0 is the supplier,
                        // 1 is the item ID and 2 is an integer quantity. For example, "S1~A100~3"
                        // adds item A100 from S1 with quantity 3. An entry with fewer than three
                        // fields, or a quantity that is not an integer, throws. The catch below
                        // then reports it.
                        var itemdetails = element.Split('~');

                        var fav = new FavItemListBO
                        {
                            ItemID = itemdetails[1],
                            SupplierID = itemdetails[0],
                            Quantity = Convert.ToInt32(itemdetails[2]),
                            Is_From_kit = true
                        };
                        // A component that matches an item the user already checked is not added
                        // twice. The existing line is marked as coming from a kit, and its
                        // quantity is replaced by the kit quantity, not added to it.
                        if (SelectedItems.Count(x => x.ItemID == fav.ItemID && x.SupplierID == fav.SupplierID) == 0)
                        {
                            SelectedItems.Add(fav);
                        }
                        else
                        {
                            SelectedItems.Where(x => x.ItemID == fav.ItemID && x.SupplierID == fav.SupplierID).FirstOrDefault().Is_From_kit = true;
                            SelectedItems.Where(x => x.ItemID == fav.ItemID && x.SupplierID == fav.SupplierID).FirstOrDefault().Quantity = Convert.ToInt32(itemdetails[2]);
                        }
                    }

                    // Item IDs to look up in the catalog, one per qualifying line, with repeats
                    // kept. This local hides the class field of the same name.
                    List<string> list = new List<string>();
                    isCoreChrg = false;
                    isKitCotainingCoreChrg = false;
                    List<OrderLineItemsTable> OrderList = new List<OrderLineItemsTable>();

                    foreach (FavItemListBO item in SelectedItems)
                    {
                        // Items flagged "NA" or "N" are not looked up in the catalog unless they
                        // come from a kit. Kit components always are, because they carry only an
                        // ID, supplier and quantity.
                        if (item.Isa_Catalog_Flag != "NA" && item.Isa_Catalog_Flag != "N" || item.Is_From_kit == true)
                        {
                            list.Add(item.ItemID);
                        }
                    }
                    if (list != null && list.Count > 0)
                    {

                        ShoppingCartViewModel shoppingCartViewModel = new ShoppingCartViewModel();
                        // The lookup goes through ShoppingCartViewModel and returns a table. When
                        // it is null, no line is marked as found by the loop below.
                        DataTable itemDetailsList = await shoppingCartViewModel.GetFavItemDetails(list);
                        foreach (var item in SelectedItems)
                        {
                            if (itemDetailsList != null)
                            {
                                // Every catalog row is tested against the line. If several rows
                                // match a kit component, the values from the last matching row
                                // remain.
                                itemDetailsList.AsEnumerable().ForEach(drow =>
                                {
                                    // A directly selected item matches a catalog row only when
                                    // item ID, supplier, manufacturer part number and manufacturer
                                    // all agree, ignoring case. Only then are its core charge and
                                    // availability taken.
                                    if (!item.Is_From_kit && item.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && item.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && item.MFGPartNum.ToLower() == drow["manfPartNumber"].ToString().ToLower() && item.Manufacturer.ToLower() == drow["manufacturer"].ToString().ToLower())
                                    {
                                        // A core charge containing "\N" is treated as blank (a
                                        // single space). Only a non-blank value marks the item as
                                        // carrying a core charge.
                                        item.coreCharge = Convert.ToString(drow["core_charges"]).Contains("\\N") ? " " : Convert.ToString(drow["core_charges"]);
                                        if (!string.IsNullOrEmpty(item.coreCharge) && !string.IsNullOrWhiteSpace(item.coreCharge))
                                        {
                                            item.IsCoreCharge = true;
                                            isCoreChrg = true;
                                        }
                                    }
                                    // The same four-key match marks a directly chosen line as
                                    // found in the catalog, even when its core charge is blank.
                                    if (!item.Is_From_kit && item.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && item.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && item.MFGPartNum.ToLower() == drow["manfPartNumber"].ToString().ToLower() && item.Manufacturer.ToLower() == drow["manufacturer"].ToString().ToLower())
                                    {
                                        item.IsCatalagAvailable = true;
                                    }
                                    // Kit components match on item ID and supplier alone, because
                                    // they have no manufacturer data until this row fills it in.
                                    if (item.Is_From_kit && item.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && item.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower())
                                    {
                                        // Defaults to two empty fields, so ItemLocation below is
                                        // empty when actual_qty is missing.
                                        string[] splitString = { "", "" };
                                        if (!Convert.IsDBNull(drow["actual_qty"]) && !string.IsNullOrWhiteSpace(drow["actual_qty"].ToString()))
                                        {
                                            splitString = drow["actual_qty"].ToString().Split('^');
                                        }
                                        item.coreCharge = Convert.ToString(drow["core_charges"]).Contains("\\N") ? " " : Convert.ToString(drow["core_charges"]);
                                        if (!string.IsNullOrEmpty(item.coreCharge) && !string.IsNullOrWhiteSpace(item.coreCharge))
                                        {
                                            item.IsCoreCharge = true;
                                            isKitCotainingCoreChrg = true;
                                        }
                                        item.IsCatalagAvailable = true;
                                        // A kit component's image is the row's value when it
                                        // contains "http". Otherwise the base prefix is added,
                                        // with backslashes turned into slashes, and a blank value
                                        // gives the default image.
                                        item.ImageUrl = drow["SearchImage"].ToString().Trim() != ""
                                            ? drow["SearchImage"].ToString().Contains("http")
                                            ? drow["SearchImage"].ToString().Contains("?")
                                            ? drow["SearchImage"].ToString()
                                            : drow["SearchImage"].ToString()
                                            : itemimgurl + drow["SearchImage"].ToString().Replace("\\", "/")
                                            : "zenrilin_default";
                                        item.Manufacturer = drow["manufacturer"].ToString();
                                        // Falls back to CustomColItemID when the row has no
                                        // manufacturer part number.
                                        item.MFGPartNum = !string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["manfPartNumber"].ToString() : drow["CustomColItemID"].ToString();
                                        item.Quantity = item.Quantity;
                                        // A DBNull UOM becomes "-". A description containing a
                                        // literal backslash-N becomes "None", and any other
                                        // description has its plus signs removed. The SAP article
                                        // number falls back to "-" when blank or marked with
                                        // backslash-N.
                                        item.UOM = Convert.IsDBNull(drow["UOM"]) ? "-" : drow["UOM"].ToString();
                                        item.ItemDescription = drow["Description"].ToString().Contains("\\N") ? "None" : drow["Description"].ToString().Replace("+", "");
                                        item.ItemType = LineItemType.CatalogItem;
                                        item.SupplierID = drow["vendor_id"] != null ? Convert.ToString(drow["vendor_id"]) : "";
                                        item.SupplierPartNo = Convert.IsDBNull(drow["supplier_part_number"]) ? "" : drow["supplier_part_number"].ToString();
                                        item.Supplier = drow["supplierName"].ToString();
                                        item.SAP_Article_no = drow["customer_part_number_woprefix"].ToString().Contains("\\N") || string.IsNullOrWhiteSpace(Convert.ToString(drow["customer_part_number_woprefix"])) ? "-" : drow["customer_part_number_woprefix"].ToString();
                                        // The first '^' field of actual_qty becomes the quantity
                                        // available, but only for the warehouse supplier. Every
                                        // other supplier gets 0.
                                        item.QtyAvailable = (!string.IsNullOrWhiteSpace(splitString[0]) && Convert.ToString(drow["vendor_id"]).ToLower() == "w999999999") ?   double.Parse(splitString[0], System.Globalization.CultureInfo.InvariantCulture) : 0;
                                        item.ItemLocation =  splitString.Length > 1 ? splitString[1] : "";
                                        // The price is parsed with invariant culture. A missing or
                                        // unparsable value gives 0.0.
                                        item.BasePrice = drow["ItemPrice"] != null ? double.TryParse(drow["ItemPrice"].ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double basePrice) ? double.Parse(drow["ItemPrice"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.0 : 0.0;
                                        item.ItemCategory = drow["CategoryName"].ToString();
                                    }
                                });
                            }
                        }
                    }
                    // The kit core-charge notice is only informational. Kit components with core
                    // charges are never removed from the order.
                    if (isKitCotainingCoreChrg)
                    {
                        await Shell.Current.DisplayAlert(AppResources.Alert, "Kit Containing Core items", $"{AppResources.Ok}");
                    }
                    if (isCoreChrg)
                    {
                        var Result = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, $"{AppResources.Proceed}", $"{AppResources.Cancel}");
                        if (Result)
                        {
                            // Proceeding keeps every core-charge line, and the short delay only
                            // pauses before the checks continue.
                            await Task.Delay(500);
                        }
                        else
                        {
                            // When the user declines core charges, only directly selected
                            // core-charge items are dropped. Core-charge items that came from kits
                            // stay.
                            SelectedItems = SelectedItems.Where(x => x.IsCoreCharge == false || (x.IsCoreCharge && x.Is_From_kit == true)).ToList();
                        }
                    }
                    // Directly chosen items with no catalog match, not flagged "NA", go to the
                    // alternate part screen. Items flagged "NA" are only listed by part number in
                    // the unavailable popup.
                    List<FavItemListBO> itemUnavailableList = SelectedItems.Where(x => (!x.IsCatalagAvailable && x.Isa_Catalog_Flag != "NA") && !x.Is_From_kit).ToList<FavItemListBO>().ConvertAll(x => new FavItemListBO(x));
                    // These part numbers go to the unavailable popup, together with the warehouse
                    // lines refused for stock below.
                    List<string> CatalogUnavaibleList = SelectedItems.Where(x => !x.IsCatalagAvailable && x.Isa_Catalog_Flag == "NA").Select(x => x.MFGPartNum).ToList();
                    // From here on, only lines matched in the catalog can reach the cart.
                    SelectedItems = SelectedItems.Where(x => x.IsCatalagAvailable == true).ToList();
                    foreach (FavItemListBO item1 in SelectedItems)
                    {
                        // The line's supplier part number goes into SupplierPartNum while
                        // SupplierPartNo is left blank. Kit components are tagged "kit" in
                        // ISA_WBS_ELMT and other lines get a single space.
                        OrderLineItemsTable newLine = new OrderLineItemsTable
                        {
                            ItemID = item1.ItemID,
                            ImageURL = item1.ImageUrl,
                            MfgName = item1.Manufacturer,
                            MfgPartNo = item1.MFGPartNum,
                            Quantity = Convert.ToDouble(item1.Quantity),
                            UOM = item1.UOM,
                            ItemDesc = item1.ItemDescription,
                            ItemType = item1.ItemType,
                            SupplierID = item1.SupplierID,
                            SupplierPartNo = "",
                            SupplierPartNum = item1.SupplierPartNo,
                            Supplier = item1.Supplier,
                            SAPArticleNumber = item1.SAP_Article_no,
                            QtyAvailable = item1.QtyAvailable.ToString(),
                            ItemLocation = item1.ItemLocation,
                            UnitPrice = item1.BasePrice,
                            ItemCat = item1.ItemCategory,
                            CoreCharge = item1.coreCharge,
                            ISA_WBS_ELMT = item1.Is_From_kit ? "kit" : " ",
                        };
                        // Warehouse lines are capped by stock. The quantity already in the cart
                        // plus the new quantity must not exceed QtyAvailable. For example, with 4
                        // in the cart, 2 new and 5 available, the line is refused and listed as
                        // unavailable.
                        if (item1.SupplierID.ToLower() == "w999999999")
                        {
                            OrderLineItemsTable checkitem = App.Database.GetItem(newLine);
                            if ((checkitem != null && (checkitem.Quantity + newLine.Quantity) <= item1.QtyAvailable) || (checkitem == null && newLine.Quantity <= item1.QtyAvailable))
                            {
                                OrderList.Add(newLine);
                            }
                            else
                            {
                                UnavailableItems.Add(item1.MFGPartNum);
                            }
                        }
                        else
                        {
                            OrderList.Add(newLine);
                        }
                    }

                    bool IsAlternatepagepushed = false;
                    // The progress bar is hidden while the popup is open and shown again
                    // afterwards, because the cart update and navigation below still run.
                    if (UnavailableItems.Count > 0 || CatalogUnavaibleList.Count > 0)
                    {
                        await progressBar.HideProgressBar();
                        await Shell.Current.Navigation.ShowPopupAsync(new UnavailableItemsPopup(UnavailableItems, CatalogUnavaibleList));
                        await progressBar.ShowProgressBar();
                    }
                    // When no line passes, no cart message appears, but the unavailable popup and
                    // the alternate part screen can still show.
                    if (OrderList.Count > 0)

                    {
                        // Only lines that passed the catalog and stock checks are written to the
                        // cart. The LocalOrder flag records that the cart changed on this device.
                        App.Database.AddToCart(OrderList, true);
                        Application.Current.Properties["LocalOrder"] = true;

                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                    }
                    if (itemUnavailableList != null && itemUnavailableList.Count > 0)
                    {
                        IsAlternatepagepushed = true;
                        // The alternate part screen receives the copies made with ConvertAll
                        // above, not the objects in SelectedItems.
                        AlternatePartScreen alternatepatescreen = new AlternatePartScreen(itemUnavailableList);
                        await progressBar.HideProgressBar();
                        await Shell.Current.Navigation.PushAsync(alternatepatescreen);
                    }
                    // The progress bar is hidden here only if the alternate part screen did not
                    // already hide it.
                    if (!IsAlternatepagepushed)
                        await progressBar.HideProgressBar();
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseSelectAnyOneItem);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError + ", " + AppResources.ErrorcodefavIbyit);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Sets every header and item in the shown rows to the opposite of AreAllItemsChecked, and
        /// then sets that flag and multi-select to match. In templist1 it changes every item in a
        /// shown category, so during a search, items of that category hidden by the search change
        /// too. Nothing happens when the working list is empty or the empty state is showing.
        /// </summary>
        public void OnSelectAllTapped()
        {
            try
            {
                if (templist1 != null && templist1.Count > 0 && !IsListEmpty)
                {
                    if (AreAllItemsChecked)
                    {
                        // Headers and items are assigned back into their own slots so the
                        // collection view refreshes each row.
                        foreach (var item in NewFavItemList.OfType<FavItemCategory>().ToList())
                        {
                            var itemindex = NewFavItemList.IndexOf(item);
                            item.IsSelected = false;
                            NewFavItemList[itemindex] = item;
                            templist1.ForEach(x =>
                            {
                                if (item.FavItemGroupedCategory == x.YourCategory)
                                {
                                    x.IsChecked = false;
                                }
                            });
                        }
                        foreach (var item in NewFavItemList.OfType<FavItemListBO>().ToList())
                        {
                            var itemindex = NewFavItemList.IndexOf(item);
                            item.IsChecked = false;
                            NewFavItemList[itemindex] = item;
                        }
                        AreAllItemsChecked = MultiSelectMode = false;
                    }
                    else
                    {
                        foreach (var item in NewFavItemList.OfType<FavItemCategory>().ToList())
                        {
                            var itemindex = NewFavItemList.IndexOf(item);
                            item.IsSelected = true;
                            NewFavItemList[itemindex] = item;
                            templist1.ForEach(x =>
                            {
                                if (item.FavItemGroupedCategory == x.YourCategory)
                                {
                                    x.IsChecked = true;
                                }
                            });
                        }
                        foreach (var item in NewFavItemList.OfType<FavItemListBO>().ToList())
                        {
                            var itemindex = NewFavItemList.IndexOf(item);
                            item.IsChecked = true;
                            NewFavItemList[itemindex] = item;
                        }
                        AreAllItemsChecked = MultiSelectMode = true;
                    }
                }                
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError + "," + AppResources.ErrorcodefavIslctal);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Runs after an item checkbox changes and first recomputes multi-select. Unless CateChange
        /// is off, it also rebuilds each category header from its item rows, copies each item's
        /// state into templist1 and updates select-all.
        /// </summary>
        public void OnCheckedChanged()
        {
            try
            {
                // Multi-select mode is on whenever at least one item is checked.
                MultiSelectMode = (NewFavItemList.OfType<FavItemListBO>().Count(item => item.IsChecked)) > 0;
                if (CateChange)
                {
                    if (NewFavItemList != null)
                    {
                        foreach (FavItemCategory item1 in NewFavItemList.OfType<FavItemCategory>().ToList())
                        {
                            List<FavItemListBO> templist3 = new List<FavItemListBO>();
                            int check = 0;
                            int itemindex = NewFavItemList.IndexOf(item1);
                            foreach (var item2 in NewFavItemList.OfType<FavItemListBO>().Where(x => x.YourCategory.Trim().ToLower() == item1.FavItemGroupedCategory.Trim().ToLower()).ToList())
                            {
                                templist3.Add(item2);
                                if (item2.IsChecked)
                                {
                                    check++;
                                }
                                // The checked state is copied to templist1 by matching ID, part
                                // number, supplier, manufacturer, category and subcategory. This
                                // keeps it through later filtering and searching, which rebuild
                                // from templist1.
                                templist1.ForEach(x =>
                                {
                                    if (x.ItemID == item2.ItemID && x.MFGPartNum == item2.MFGPartNum && x.SupplierID == item2.SupplierID && x.Manufacturer == item2.Manufacturer && x.YourCategory == item2.YourCategory && x.YourSubCategory == item2.YourSubCategory)
                                    {
                                        x.IsChecked = item2.IsChecked;
                                    }
                                });
                            }
                            // ItemChange is cleared while the category header is replaced in the
                            // list. Categorycheckboxcheckedchanged checks this flag, so it does
                            // not treat the replacement as a user tap. Without it, the tap would
                            // be pushed down to every item in the category.
                            ItemChange = false;

                            item1.IsSelected = check == templist3.Count();
                            NewFavItemList[itemindex] = item1;
                            ItemChange = true;

                        }
                    }
                    // Select-all reflects whether every category header is selected after this
                    // change.
                    AreAllItemsChecked = NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) == NewFavItemList.OfType<FavItemCategory>().Count();
                }
            }
            catch(Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError + ", " + AppResources.ErrorcodefavIchkchg);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Handles a category header's checkbox. When the change is allowed, every shown item in
        /// that category, and its templist1 counterpart, takes the header's IsSelected.
        /// Multi-select and select-all are then recomputed from the headers alone.
        /// </summary>
        public void Categorycheckboxcheckedchanged(FavItemCategory item)
        {
            try
            {
                // On the first checkbox event after this view model is pushed as a page, any
                // scroll flag left over is cleared. That first change is then not ignored.
                if (IsPagePushed)
                {
                    IsScrolled = false;
                }
                IsPagePushed = false;
                // Changes are applied only when no scroll is in progress and no header is being
                // replaced programmatically. A recycled cell rebinding during a scroll can raise
                // the checkbox command without a user tap.
                if (!IsScrolled && ItemChange)
                {

                    // CateChange is cleared while item checkboxes are set from the category.
                    // OnCheckedChanged then skips recomputing the headers for each item it
                    // touches. The flag must be set back to true afterwards, or item taps stop
                    // updating their headers.
                    CateChange = false;
                        foreach (var item2 in NewFavItemList.OfType<FavItemListBO>().Where(x => x.YourCategory.Trim().ToLower() == item.FavItemGroupedCategory.Trim().ToLower()).ToList())
                        {
                            var itemindex = NewFavItemList.IndexOf(item2);
                            item2.IsChecked = item.IsSelected;
                            NewFavItemList[itemindex] = item2;
                            templist1.ForEach(x =>
                            {
                                if (x.ItemID == item2.ItemID && x.MFGPartNum == item2.MFGPartNum && x.SupplierID == item2.SupplierID && x.Manufacturer == item2.Manufacturer && x.YourCategory == item2.YourCategory && x.YourSubCategory == item2.YourSubCategory)
                                {
                                    x.IsChecked = item.IsSelected;
                                }
                            });
                        }
                        CateChange = true;
                        // Multi-select here depends only on headers, so it stays on while any
                        // header is still selected.
                        MultiSelectMode = NewFavItemList != null && NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) > 0 ? true : false;
                        AreAllItemsChecked = NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) == NewFavItemList.OfType<FavItemCategory>().Count();

                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void OnDecreaseTapped(FavItemListBO obj)
        {
            // Quantity steps down by the minimum order quantity but never below 1. For example, 5
            // with a minimum of 2 gives 3, and 2 with a minimum of 2 gives 1.
            obj.Quantity = obj.Quantity - Convert.ToInt32(obj.MIN_ORD_QTY) >= 1 ? obj.Quantity - Convert.ToInt32(obj.MIN_ORD_QTY) : 1;
        }

        public void OnIncreaseTapped(FavItemListBO obj)
        {
            // Warehouse items can grow only while a ship-to is set, and only up to the stock
            // available. For example, 4 with step 1 and 4 available shows the maximum message.
            // Without a ship-to, the tap does nothing.
            if (obj.SupplierID == "W999999999")
            {
                if (!string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo))
                {
                    if ((obj.Quantity + Convert.ToInt32(obj.MIN_ORD_QTY)) <= obj.QtyAvailable)
                    {
                        obj.Quantity = obj.Quantity + Convert.ToInt32(obj.MIN_ORD_QTY);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert($"{AppResources.MaxQty} {obj.QtyAvailable}");
                    }
                }
            }
            else
            {
                obj.Quantity += Convert.ToInt32(obj.MIN_ORD_QTY);
            }
        }
        /// <summary>
        /// Saves the edited category, subcategory and description and any staged image for the row
        /// at Index, which OnEditTapped set. On success, the shown row, templist1 and local storage
        /// are updated. The edit page is popped after success and after failure alike.
        /// </summary>
        public async void OnUpdateTapped()
        {
            try
            {
                // Category and subcategory are both required before saving. Apostrophes are
                // removed from every label before it is sent.
                if (!(string.IsNullOrWhiteSpace(YourCategory) || string.IsNullOrWhiteSpace(yourSubCategory)))
                {
                    if (string.IsNullOrWhiteSpace(YourCategory))
                    {

                        YourCategory = " ";
                    }
                    else
                    {
                        YourCategory = YourCategory.Replace("'", "").Trim();
                    }
                    if (string.IsNullOrWhiteSpace(yourSubCategory))
                    {
                        yourSubCategory = " ";
                    }
                    else
                    {
                        yourSubCategory = yourSubCategory.Replace("'", "").Trim();
                    }
                    // A blank description is sent as a single space. Apostrophes are removed and
                    // the text is trimmed otherwise.
                    if (string.IsNullOrWhiteSpace(YourDescription))
                    {

                        YourDescription = " ";
                    }
                    else
                    {
                        YourDescription = YourDescription.Replace("'", "").Trim();
                    }
                    // ImageByteCode and FileName carry the staged upload. They are null and empty
                    // when no new image was chosen or the choice was undone.
                    UpdateFavItemIBO update = new UpdateFavItemIBO()
                    {
                        Session_USERID = User.UserID,
                        Session_BUSUNIT = User.BusinessUnit,
                        Session_AGENTUSERBU = "",
                        Session_AGENTUSERID = "",
                        ImgByteCode = ImageByteCode,
                        FileNameCode = FileName,
                        ItemId = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].ItemID,
                        MFG = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].Manufacturer,
                        MFGpartnum = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].MFGPartNum,
                        SupplierId = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].SupplierID,
                        yourCat = string.IsNullOrEmpty(YourCategory) ? "" : YourCategory,
                        yourSubCat = string.IsNullOrEmpty(yourSubCategory) ? "" : yourSubCategory,
                        yourDec = string.IsNullOrEmpty(YourDescription) ? "" : YourDescription,
                        ISA_COMMENTS = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].ISA_COMMENTS,
                        ISA_CATALOG_FLAG = NewFavItemList.OfType<FavItemListBO>().ToList()[Index].Isa_Catalog_Flag
                    };
                    await progressBar.ShowProgressBar();
                    var APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.FavItemMaintenance, GARDETRA.Jalvavia.API.constants.methodNames.FavItemMaintenance_UpdateFavItem, update, Enums.APIType.GARDETRASecure);
                    var webresult = JsonConvert.DeserializeObject(APIResponse);
                    string response = (string)webresult;
                    await progressBar.HideProgressBar();
                    if (response == null)
                    {
                        response = "";
                    }
                    // Success is detected by "True" appearing in the response. The same text is
                    // then parsed as a table whose second column, when not blank, holds the new
                    // image URL.
                    if (response.Contains("True"))
                    {
                        NewFavItemList.OfType<FavItemListBO>().ToList()[Index].YourCategory = YourCategory;
                        NewFavItemList.OfType<FavItemListBO>().ToList()[Index].YourSubCategory = yourSubCategory;
                        NewFavItemList.OfType<FavItemListBO>().ToList()[Index].YourDescription = YourDescription;

                        var itemData = NewFavItemList.OfType<FavItemListBO>().ToList()[Index];

                        // templist1 is updated as well, because search and filter rebuild the
                        // shown list from it.
                        templist1.ForEach(x =>
                        {
                            if (x.ItemID == itemData.ItemID && x.SupplierID == itemData.SupplierID && x.MFGPartNum == itemData.MFGPartNum && x.Manufacturer == itemData.Manufacturer)
                            {
                                x.YourCategory = YourCategory;
                                x.YourSubCategory = yourSubCategory;
                                x.YourDescription = YourDescription;
                            }
                        });
                        // The table is parsed only after the shown row and templist1 have changed.
                        // If the text cannot be read as a table, the catch logs it, local storage
                        // is not updated and the edit page stays open.
                        DataTable tab = JsonConvert.DeserializeObject<DataTable>(response);
                        if (tab.Rows.Count > 0 && !string.IsNullOrWhiteSpace(tab.Rows[0][1].ToString()))
                        {
                            NewFavItemList.OfType<FavItemListBO>().ToList()[Index].ImageUrl =  tab.Rows[0][1].ToString() ;
                            templist1.ForEach(x =>
                            {
                                if (x.ItemID == itemData.ItemID && x.SupplierID == itemData.SupplierID && x.MFGPartNum == itemData.MFGPartNum && x.Manufacturer == itemData.Manufacturer)
                                {
                                    x.ImageUrl = tab.Rows[0][1].ToString();
                                }
                            });
                        }
                        
                        App.Database.UpdateFavItem(NewFavItemList.OfType<FavItemListBO>().ToList()[Index], false);                        
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Successfullyupdated);
                       await Task.Delay(200);
                        await Shell.Current.Navigation.PopAsync();                        
                    }
                    else
                    {                        
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Updateunsuccessful + ", " + AppResources.PleaseTryAgainLater);
                        await Task.Delay(200);
                        await Shell.Current.Navigation.PopAsync();
                    }

                    // The category and description edit fields are cleared after saving, whether
                    // or not it succeeded.
                    YourCategory = "";
                    YourDescription = "";
                }
                else
                {
                    // Only one message is shown: one for both fields blank, or one for whichever
                    // single field is blank.
                    if (string.IsNullOrWhiteSpace(YourCategory) && string.IsNullOrWhiteSpace(yourSubCategory))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleasefill);
                    }
                    else if (string.IsNullOrWhiteSpace(YourCategory))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseFillYourCategory);
                    }
                    else if (string.IsNullOrWhiteSpace(yourSubCategory))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.PleaseFillYourSubCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Drops any staged upload and closes the edit page. The edit fields keep their values
        /// until the next OnEditTapped sets them.
        /// </summary>
        public async void OnCancelTapped()
        {
            ImageByteCode = null;
            FileName = "";
            FilePath = "";
            await Shell.Current.Navigation.PopAsync();
        }

        /// <summary>
        /// Copies the tapped item into the edit fields and opens the edit page bound to this same
        /// view model. Index counts item rows only, excluding headers. If several rows match the
        /// four keys, the last one wins, and the page opens even when none match.
        /// </summary>
        public async void OnEditTapped(FavItemListBO obj1)
        {
            try
            {
                foreach (var item in NewFavItemList.OfType<FavItemListBO>().Where(x => x.ItemID == obj1.ItemID && x.Manufacturer == obj1.Manufacturer && x.SupplierID == obj1.SupplierID && x.MFGPartNum == obj1.MFGPartNum).ToList())
                {
                    List<FavItemListBO> FavItemIBOList = NewFavItemList.OfType<FavItemListBO>().ToList();
                    Index = FavItemIBOList.IndexOf(item);
                    PageTitle = item.MFGPartNum;
                    YourCategory = item.YourCategory;
                    // A "-" placeholder description appears as an empty field when editing.
                    YourDescription = item.YourDescription.Equals("-") ? "" : item.YourDescription;
                    yourSubCategory = item.YourSubCategory;
                    Image = item.ImageUrl;
                    // The original image URL is kept in ImgUrl so Undotapped can restore it.
                    ImgUrl = item.ImageUrl;
                }
                await Shell.Current.Navigation.PushAsync(new EditFavItemScreen(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Stores the row and opens the remove popup bound to this view model. RemoveCmd or
        /// DontRemoveCmd on that popup then finishes or cancels the removal.
        /// </summary>
        public async void OnDeleteTapped(FavItemListBO obj)
        {
            try
            {
                FavItemObj = obj;
                await PopupNavigation.Instance.PushAsync(new RemoveItemPopup(this), true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured );
            }
        }
        public async void OnGoToItemDetailsTapped(FavItemListBO favItemListBO)
        {
            try
            {
                CatalogItemDetailsBO catalogItemDetailsBO = new CatalogItemDetailsBO
                {
                    ItemId = favItemListBO.ItemID,
                    Manufacturer = favItemListBO.Manufacturer,
                    SupplierId = favItemListBO.SupplierID,
                    MFGPartNumber = favItemListBO.MFGPartNum
                };
                // Non-catalog items, those whose ID contains "noncat", open no details page.
                if (!favItemListBO.ItemID.ToLower().Contains("noncat"))
                {
                    await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(catalogItemDetailsBO));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #region SEARCH DROP DOWN COMPONENTS

        public void Categoryentryunfoucused()
        {
            try
            {
                ShowCategorySuggestion = false;
                // Leaving the category field reloads subcategories for the typed category. An
                // empty category also clears the subcategory.
                TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList); 
                if (string.IsNullOrWhiteSpace(YourCategory))
                {
                    YourCategoryExists = false;
                    yourSubCategory = string.Empty;

                }
                else
                {
                    YourCategoryExists = true;
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void SubCategoryentryunfoucused()
        {
            try
            {
                ShowSubCategorySuggestion = false;

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Fills the category from a suggestion and hides the list. Subcategories are not reloaded
        /// here; Categoryentryunfoucused and Categorysearchtextchange do that.
        /// </summary>
        public void Categorylisttapped(string selecteditem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selecteditem))
                {
                    YourCategory = selecteditem;
                    YourCategoryExists = true;
                    ShowCategorySuggestion = false;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void SubCategorylisttapped(string selecteditem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selecteditem))
                {
                    yourSubCategory = selecteditem;
                    ShowSubCategorySuggestion = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the shared drop-down with either the categories, when obj is "Category", or the
        /// current subcategories. It records which list is open in application properties for
        /// DropDownListTapped. When there are no cached categories, neither list opens, even for a
        /// subcategory tap.
        /// </summary>
        public void Dropdowntapped(string obj)
        {
            try
            {
                if (TempFavCategoryList.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ThereAreNocategories);
                    DDownVisible = false;
                }
                else
                {
                    if (obj == "Category")
                    {
                        // Empty entries are removed from the cached list itself, and duplicates
                        // are removed only in the copy shown.
                        TempFavCategoryList.RemoveAll(x => x.Equals(string.Empty));
                        DDownList = new ObservableCollection<string>(TempFavCategoryList.Distinct());
                        Application.Current.Properties["DropDownFlag"] = "Category";
                        DDownVisible = true;
                    }
                    else
                    {
                        if (TempFavSubCategoryList.Count > 0)
                        {
                            TempFavSubCategoryList.RemoveAll(x => x.Equals(string.Empty));
                            DDownList = new ObservableCollection<string>(TempFavSubCategoryList.Distinct());
                            Application.Current.Properties["DropDownFlag"] = "SubCategory";
                            DDownVisible = true;
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Nosubcategories);
                            DDownVisible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void DropDownListTapped(string selectitem)
        {
            try
            {
                if (!string.IsNullOrEmpty(selectitem))
                {
                    // Dropdowntapped stores which list is open in application properties. Any
                    // value other than "Category" is treated as a subcategory choice.
                    if (Application.Current.Properties.ContainsKey("DropDownFlag") && Convert.ToString(Application.Current.Properties["DropDownFlag"]) == "Category")
                    {
                        YourCategory = selectitem;
                        // Choosing a category reloads the subcategory suggestions for it.
                        TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                    }
                    else
                    {
                        yourSubCategory = selectitem;
                    }
                    YourCategoryExists = true;
                }
                ShowCategorySuggestion = false;
                ShowSubCategorySuggestion = false;
                DDownVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// CloseDDownListCmd passes its command parameter here, and this method ignores it.
        /// </summary>
        public void CloseDDownListTapped(object obj)
        {
            try
            {
                DDownVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void Dropdowntapped()
        {
            try
            {
                DDownVisible = true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void Categorysearchtextchange()
        {
            try
            {
                // Editing the category clears the subcategory, since subcategories are loaded per
                // category.
                yourSubCategory = string.Empty;
                YourCategoryExists = false;
                ShowCategorySuggestion = true;
                TempFavCategoryList.RemoveAll(x => x.Equals(string.Empty));
                FavCateGoryList = new ObservableCollection<string>(TempFavCategoryList.Where(x => x.ToLower().Contains(YourCategory.ToLower())).Distinct());
                if (FavCateGoryList.Count == 0)
                {
                    Heighttosuglist = 0;
                }
                else if (FavCateGoryList.Count <= 3)
                {
                    Heighttosuglist = 81;
                }
                else
                {
                    // Suggestion height is 27 per row, capped at 300. Up to three rows use a fixed
                    // 81 (three rows). For example, 5 matches gives 135, and 20 matches gives 300.
                    Heighttosuglist = (FavCateGoryList.Count * 27) > 300 ? 300 : (FavCateGoryList.Count * 27);
                }

                if (FavCateGoryList.Count == 0)
                {
                    ShowCategorySuggestion = false;
                }
                if (string.IsNullOrWhiteSpace(YourCategory))
                {
                    ShowCategorySuggestion = false;
                    YourCategoryExists = false;
                    yourSubCategory = string.Empty;
                }
                else
                {
                    TempFavSubCategoryList = App.Database.GetFavoriteItemSubCategory(YourCategory);
                    FavSubCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList);
                    YourCategoryExists = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Filters the cached subcategories by case-insensitive substring, with the same 27-per-row
        /// height rule as categories. Blank subcategory text or no matches hide the suggestions.
        /// </summary>
        public void SubCategorysearchtextchange()
        {
            try
            {
                ShowSubCategorySuggestion = true;
                TempFavSubCategoryList.RemoveAll(x => x.Equals(string.Empty));
                FavCateGoryList = new ObservableCollection<string>(TempFavSubCategoryList.Where(x => x.ToLower().Contains(yourSubCategory.ToLower())).Distinct());
                if (FavCateGoryList.Count == 0)
                {
                    Heighttosuglist = 0;
                }
                else if (FavCateGoryList.Count <= 3)
                {
                    Heighttosuglist = 81;
                }
                else
                {
                    Heighttosuglist = (FavCateGoryList.Count * 27) > 300 ? 300 : (FavCateGoryList.Count * 27);
                }

                if (FavCateGoryList.Count == 0)
                {
                    ShowSubCategorySuggestion = false;
                }
                if (string.IsNullOrWhiteSpace(yourSubCategory))
                {
                    ShowSubCategorySuggestion = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion

        /// <summary>
        /// Regroups the shown rows from templist1. With search text, only matching items are shown
        /// and the filter list is kept. Without it, every item is shown and the filter list is
        /// rebuilt with all categories checked. Multi-select and select-all are then recomputed
        /// from the new rows. An empty working list leaves the shown rows as they were.
        /// </summary>
        public async void Searchtextonchange()
        {
            try
            {

                // After a page load, the list is regrouped under the progress bar. The bar is
                // hidden and the load flag cleared only when no search is active.
                if (IsPageLoadAfterAPI && string.IsNullOrEmpty(SerachText))
                {
                    await progressBar.ShowProgressBar();
                }

                if (!string.IsNullOrEmpty(SerachText) && templist1 != null && templist1.Count > 0)
                {
                    IsSearched = true;
                    // The search is case-insensitive over category, subcategory, item ID, your
                    // description and manufacturer part number.
                    ObservableCollection<FavItemListBO> templist = new ObservableCollection<FavItemListBO>(templist1.Where(x => x.YourCategory.ToLower().Contains(SerachText.ToLower()) || x.YourSubCategory.ToLower().Contains(SerachText.ToLower()) || x.ItemID.ToLower().Contains(SerachText.ToLower())
                                                                                                                         || x.YourDescription.ToLower().Contains(SerachText.ToLower())
                                                                                                                         || x.MFGPartNum.ToLower().Contains(SerachText.ToLower())));
                    // Search results are grouped without resetting the category filter list.
                    NewGroupedFavItem(templist.ToList(),false);
                    // An empty result still goes through grouping, which empties the shown rows
                    // before the empty state is raised.
                    if (templist == null || templist.Count <= 0)
                    {
                        IsListEmpty = true;
                    }
                    else
                    {
                        IsListEmpty = false;
                    }
                }
                else
                {
                    if (templist1 != null && templist1.Count > 0)
                    {
                        NewGroupedFavItem(templist1.ToList());
                        if (templist1 == null || !(templist1.Count > 0))
                        {
                            IsListEmpty = true;
                        }
                        else
                        {
                            IsListEmpty = false;
                        }
                    }
                }

                if (templist1 != null && templist1.Count > 0)
                {
                    if (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) > 0 ||
                                    NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) > 0)
                    {
                        MultiSelectMode = true;
                    }
                    else
                    {
                        MultiSelectMode = false;
                    }
                    // Regrouped headers start unselected, so here only the item test can turn
                    // select-all on. For example, three matching items that are all checked turn
                    // it on.
                    if (NewFavItemList.Count > 0 && (NewFavItemList.OfType<FavItemListBO>().Count(x => x.IsChecked) == NewFavItemList.OfType<FavItemListBO>().Count() || NewFavItemList.OfType<FavItemCategory>().Count(x => x.IsSelected) == NewFavItemList.OfType<FavItemCategory>().Count()))
                    {
                        AreAllItemsChecked = true;
                    }
                    else
                    {
                        AreAllItemsChecked = false;
                    }
                }
                else
                {
                    MultiSelectMode = false;
                    AreAllItemsChecked = false;
                }
                // The scroll flag is cleared after every regroup, so the next category checkbox
                // tap is not ignored.
                IsScrolled = false;
                if (IsPageLoadAfterAPI && string.IsNullOrEmpty(SerachText))
                {
                    await progressBar.HideProgressBar();
                    IsPageLoadAfterAPI = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                IsRefresh = false;
            }
        }
    }
}
