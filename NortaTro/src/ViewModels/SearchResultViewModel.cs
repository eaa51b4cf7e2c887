using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// The catalogue search behind SearchresultScreen (keyword, image or asset search) and
    /// TruckStock (truck stock items only). PageLoad calls Searchpage_Page_Load and turns each
    /// SearchItemTable row into a SearchListBO that carries its own quantity, cart, favourite
    /// and details commands. SearchResultList keeps every row; SearchList is what is shown
    /// after the warehouse-only choice and the result filter.
    /// </summary>
    public class SearchResultViewModel : SearchResultModel
    {
        private const string WarehouseSupplierId = "W999999999";
        private readonly ProgressBarView progressBar = new ProgressBarView();
        private readonly PredictiveSearchBO predictiveSearchBO = new PredictiveSearchBO();
        private readonly string make = "", model = "", asset = "";
        private bool isLoading;
        /// <summary>The searches begun so far: suggestions that come back after a search began are not shown over its rows.</summary>
        private int loadsBegun;
        private Tuple<string, bool, ImageUploaddetailsBO> pendingLoad;
        private DataSet filterSet = new DataSet();
        private SRFilterModel filterModel;

        private string _storeLocation;
        public string StoreLocation
        {
            get { return _storeLocation; }
            set { SetProperty(ref _storeLocation, value); }
        }

        private bool _storeLocationVisible;
        public bool StoreLocationVisible
        {
            get { return _storeLocationVisible; }
            set { SetProperty(ref _storeLocationVisible, value); }
        }

        private bool _selectStoreVisible;
        public bool SelectStoreVisible
        {
            get { return _selectStoreVisible; }
            set { SetProperty(ref _selectStoreVisible, value); }
        }

        private bool _warehouseItemsOnlyChecked;
        public bool WarehouseItemsOnlyChecked
        {
            get { return _warehouseItemsOnlyChecked; }
            set { SetProperty(ref _warehouseItemsOnlyChecked, value); }
        }

        /// <summary>
        /// "List" or "Grid"; the Sharpnado layout follows it through ListModeToListLayout.
        /// </summary>
        private string _mode;
        public string Mode
        {
            get { return _mode; }
            set { SetProperty(ref _mode, value); }
        }

        /// <summary>
        /// The work order number typed into WO_Popup.
        /// </summary>
        public string WO { get; set; }

        private string _suglisttap;
        public string SugListTap
        {
            get { return _suglisttap; }
            set
            {
                // Runs the search for the tapped suggestion, then clears the selection so the
                // same suggestion can be tapped again.
                _suglisttap = value;
                if (_suglisttap != null)
                {
                    SugListcmd.Execute(_suglisttap);
                    _suglisttap = null;
                    OnPropertyChanged(nameof(SugListTap));
                }
            }
        }

        public ICommand CollectioViewScrolledCmd { get; set; }
        public ICommand SelectStoreCmd { get; set; }

        public SearchResultViewModel(string searchvalue, bool IsPickupSuppliersOnly, SearchresultScreen page, bool IsImageSearch, ImageUploaddetailsBO ItemDetails)
        {
            Initialize(searchvalue);
            PickupSuppliersOnly = IsPickupSuppliersOnly;
            this.IsImageSearch = IsImageSearch;
            ImageUploadDetails = ItemDetails;
        }

        /// <summary>
        /// Search by asset: the make, model and asset id go with every load of this page.
        /// </summary>
        public SearchResultViewModel(string make, string model, string asset, SearchresultScreen page)
        {
            Initialize("");
            this.make = make ?? "";
            this.model = model ?? "";
            this.asset = asset ?? "";
        }

        /// <summary>
        /// The truck stock page: IsTruckStock limits every load to the truck's own stock.
        /// </summary>
        public SearchResultViewModel(string searchvalue, bool IsTruckStock, TruckStock page)
        {
            Initialize(searchvalue);
            TruckstockOnly = IsTruckStock;
        }

        private void Initialize(string searchvalue)
        {
            try
            {
                SearchTxt = searchvalue ?? "";
                SearchList = new ObservableCollection<SearchListBO>();
                SearchResultList = new ObservableCollection<SearchListBO>();
                SugList = new ObservableCollection<string>();
                SelectView("List");
                // The delivery choice starts from the stored shipment preference.
                PickupSupplier = Preferences.Get("IspickupSupplier", PreferenceState.NotSelected.ToString()) == PreferenceState.Pickup.ToString();
                IsShipto = !PickupSupplier;

                SearchCmd = new Command(async () => await OnSearchTapped());
                SugListcmd = new Command<string>(async text => { SearchTxt = text; await OnSearchTapped(); });
                SelectViewCmd = new Command<string>(SelectView);
                FilterCmd = new Command(OnFilterTapped);
                ImageSearchCmd = new Command(OnImageSearchTapped);
                HistoryBtnCmd = new Command(OnHistoryTapped);
                SelectStoreCmd = new Command(AskForWorkOrder);
                BackCmd = new Command(async () => await Shell.Current.Navigation.PopAsync());
                CollectioViewScrolledCmd = new Command(() => SugListVisible = false);

                var orderHeader = App.Database.GetOrderHeader();
                StoreLocation = orderHeader?.ShipTo;
                StoreLocationVisible = !string.IsNullOrWhiteSpace(StoreLocation);
                SelectStoreVisible = !StoreLocationVisible;

                var user = App.Database.GetCurrentUserDetails();
                predictiveSearchBO.Session_BUSUNIT = user.BusinessUnit;
                predictiveSearchBO.Session_USERID = user.UserID;
                predictiveSearchBO.Session_AGENTUSERBU = user.Session_AGENTUSERBU;
                predictiveSearchBO.Session_AGENTUSERID = user.Session_AGENTUSERID;
                predictiveSearchBO.Session_CplusDB = user.Session_CplusDB;
                predictiveSearchBO.Session_CplusDbSQL = user.Session_CplusDbSQL;
                predictiveSearchBO.Session_SITEPREFIX = user.Session_SITEPREFIX;
                predictiveSearchBO.Session_ITEMMODE = user.Session_ITEMMODE;
                predictiveSearchBO.Session_USESOLRSEARCH = user.Session_USESOLRSEARCH;
                predictiveSearchBO.Session_SDICAT = user.Session_SDICAT;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Runs the search and fills SearchResultList and SearchList. A load asked for while
        /// another one runs follows it (only the last such request), so the page ends showing
        /// the latest search.
        /// </summary>
        public async Task PageLoad(string searchvalue, bool IsImageSearch, ImageUploaddetailsBO ItemDetails = null)
        {
            if (isLoading)
            {
                pendingLoad = Tuple.Create(searchvalue, IsImageSearch, ItemDetails);
                return;
            }
            isLoading = true;
            loadsBegun++;
            try
            {
                SugListVisible = false;
                DidyouMeanVisible = false;
                this.IsImageSearch = IsImageSearch;
                ImageUploadDetails = ItemDetails;
                var user = App.Database.GetCurrentUserDetails();
                var orderHeader = App.Database.GetOrderHeader();
                var homeStore = App.Database.GetUserDictionary("HomeStore");
                var trade = App.Database.GetUserDictionary("Trade");
                SearchBO searchBO = new SearchBO
                {
                    Session_USERID = user.UserID,
                    Session_BUSUNIT = user.BusinessUnit,
                    AGENTUSERBU = user.Session_AGENTUSERBU,
                    AGENTUSERID = user.Session_AGENTUSERID,
                    Session_SDIEMP = user.Session_SDIEMP,
                    Session_UserName = user.FirstName + user.LastName,
                    CurrentPage_URL = "",
                    Session_SDICAT = user.Session_SDICAT,
                    Session_CplusDB = user.Session_CplusDB,
                    Session_CplusDbSQL = user.Session_CplusDbSQL,
                    Session_SEARCH3M = user.Session_SEARCH3M,
                    Session_SEARCHORONASCO = user.Session_SEARCHORONASCO,
                    Session_SEARCHMSC = user.Session_SEARCHMSC,
                    Session_SEARCHCAPP = user.Session_SEARCHCAPP,
                    Session_SEARCHIMP = user.Session_SEARCHIMP,
                    Session_SEARCHSTAUFFER = user.Session_SEARCHSTAUFFER,
                    Session_CARTTAXEXMPTFLAG = user.Session_CARTTAXEXMPTFLAG,
                    Session_SearchQuery = searchvalue,
                    Session_AMAZONSEARCH = user.Session_AMAZONSEARCH,
                    SearchValue = searchvalue,
                    Query_Key = searchvalue,
                    Query_SITE = user.SiteName,
                    Query_USERID = user.UserID,
                    Query_Opt = "3",
                    chbCat = "TRUE",
                    chbNonCat = "TRUE",
                    Session_USESOLRSEARCH = user.Session_USESOLRSEARCH,
                    ItemIdList = new List<string>(),
                    Catagorylist = App.Database.GetSelectedCategoryList()?.Select(x => x.Description).ToList() ?? new List<string>(),
                    SupplierIdList = App.Database.GetSupplierList()?.Where(x => x.IsSelected).Select(x => x.VendorId).ToList() ?? new List<string>(),
                    ManufacturerList = App.Database.GetManufacturerList()?.Where(x => x.IsSelected).Select(x => x.Description).ToList() ?? new List<string>(),
                    Make = make,
                    Model = model,
                    AssetId = asset,
                    WorkOrder = !string.IsNullOrWhiteSpace(orderHeader?.WorkOrder) ? orderHeader.WorkOrder : " ",
                    ShipToID = !string.IsNullOrWhiteSpace(homeStore?.Value) ? homeStore.Value : " ",
                    UserId = user.UserID,
                    Location = user.UserState,
                    IsSupplierSearch = false,
                    suppliersuggestion = false,
                    priority_cd = !string.IsNullOrWhiteSpace(orderHeader?.WOPriority) ? "Y" : "N",
                    category = !string.IsNullOrWhiteSpace(trade?.Value) ? trade.Value : " ",
                    // The page's Pick Up / Ship To choice; it starts from the stored preference,
                    // which the search page's pickup-only toggle sets.
                    IsPickupSupplier = PickupSupplier,
                    IsOnlyTruckstock = TruckstockOnly,
                    IsImageSearch = IsImageSearch,
                    ImageName = IsImageSearch ? System.IO.Path.GetFileName(ItemDetails?.FilePath) : "",
                    ImgByteCode = IsImageSearch ? ItemDetails?.ImageByteCode : ""
                };

                await progressBar.ShowProgressBar();
                string APIresponse = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_Page_Load, searchBO, APIType.GARDETRASecure, true);
                await progressBar.HideProgressBar();
                SearchResultList = new ObservableCollection<SearchListBO>();
                if (APIresponse == "Server Error" || APIresponse == "Internet Error" || APIresponse == "Error" || string.IsNullOrWhiteSpace(APIresponse))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                }
                else if (APIresponse.Contains("error_description"))
                {
                    var json = JsonConvert.DeserializeObject<JObject>(APIresponse);
                    await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(json["error_description"]), AppResources.Ok);
                }
                else if (APIresponse.Contains("Token Expired"))
                {
                    App.Database.WipeUserRecords(true, true, false, true);
                    await Shell.Current.GoToAsync("//LoginScreen");
                    return;
                }
                else
                {
                    var dataSet = JsonConvert.DeserializeObject<DataSet>((string)JsonConvert.DeserializeObject(APIresponse));
                    if (dataSet.Tables.Contains("SearchItemTable"))
                    {
                        foreach (DataRow drow in dataSet.Tables["SearchItemTable"].Rows)
                        {
                            // Rows without a usable price ("Price on request" and the like) are
                            // left out.
                            if (!Convert.ToString(drow["ItemPrice"]).ToLower().Contains("price"))
                            {
                                SearchResultList.Add(CreateSearchItem(drow));
                            }
                        }
                    }
                    // Up to three "did you mean" terms, offered when the search found nothing.
                    if (dataSet.Tables.Contains("DidYouMean") && SearchResultList.Count == 0)
                    {
                        var terms = dataSet.Tables["DidYouMean"].AsEnumerable().Select(x => Convert.ToString(x[0])).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                        DidYouMeanTxt = terms.ElementAtOrDefault(0);
                        DidYouMeanTxt2 = terms.ElementAtOrDefault(1);
                        DidYouMeanTxt3 = terms.ElementAtOrDefault(2);
                        DidyouMeanVisible = terms.Count > 0;
                    }
                }
                BuildFilterSet();
                ApplyFilters();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
            finally
            {
                isLoading = false;
            }
            if (pendingLoad != null)
            {
                var next = pendingLoad;
                pendingLoad = null;
                await PageLoad(next.Item1, next.Item2, next.Item3);
            }
        }

        /// <summary>
        /// One search row, mapped the same way as the supplier list of an item: actual_qty is
        /// "qty^location^flag", where flag t is truck stock and c is crib stock.
        /// </summary>
        private SearchListBO CreateSearchItem(DataRow drow)
        {
            string[] stock = null;
            if (!Convert.IsDBNull(drow["actual_qty"]) && !string.IsNullOrWhiteSpace(drow["actual_qty"].ToString()))
            {
                stock = drow["actual_qty"].ToString().Split('^');
            }
            string supplierId = Convert.ToString(drow["vendor_id"]);
            string manufacturer = Convert.ToString(drow["manufacturer"]);
            string mfgPartNumber = string.IsNullOrWhiteSpace(Convert.ToString(drow["manfPartNumber"])) ? Convert.ToString(drow["CustomColItemID"]) : Convert.ToString(drow["manfPartNumber"]);
            string itemId = Convert.ToString(drow["customerPartnumber"]);
            string image = Convert.ToString(drow["SearchImage"]);
            double.TryParse(Convert.ToString(drow["min_order_qty"]), NumberStyles.Any, CultureInfo.InvariantCulture, out double minOrderQty);
            double.TryParse(stock != null ? stock[0] : "", NumberStyles.Any, CultureInfo.InvariantCulture, out double quantityOnHand);
            double.TryParse(Convert.ToString(drow["ItemPrice"]), NumberStyles.Any, CultureInfo.InvariantCulture, out double price);
            bool isFav = App.Database.IsFavItem(manufacturer, mfgPartNumber, supplierId, itemId);
            bool isTruckStock = stock != null && stock.Length > 2 && stock[2].ToLower() == "t";
            bool isWarehouse = supplierId == WarehouseSupplierId;
            var item = new SearchListBO
            {
                ImgUrl = image.Contains("http") ? (image.Contains("?") ? image.Substring(0, image.IndexOf("?")) : image) : "zenrilin_default",
                SupplierId = supplierId,
                Supplier = Convert.ToString(drow["supplierName"]),
                ItemId = itemId,
                ItemAttributeId = Convert.ToString(drow["clientPartNumber"]),
                CatalogDesc = Convert.ToString(drow["ExtndDesc"]).Contains("\\N") ? "None" : Convert.ToString(drow["ExtndDesc"]).Replace("+", ""),
                ShortDesc = Convert.ToString(drow["Description"]).Replace("+", ""),
                ExtDesc = Convert.ToString(drow["ExtndDesc"]).Replace("+", ""),
                ClientDesc = string.IsNullOrWhiteSpace(Convert.ToString(drow["clientDesc"])) ? "NA" : Convert.ToString(drow["clientDesc"]).Replace("+", ""),
                UNSPSC = Convert.ToString(drow["UNSPSC"]),
                UNSPSCCat = Convert.ToString(drow["UNSPSCCategory"]),
                Category = Convert.ToString(drow["CategoryName"]),
                Manufacturer = manufacturer,
                MFGPartNumber = mfgPartNumber,
                SupplierPartNumber = Convert.ToString(drow["supplier_part_number"]),
                SAP_Article_Number = string.IsNullOrWhiteSpace(Convert.ToString(drow["customer_part_number_woprefix"])) ? "-" : Convert.ToString(drow["customer_part_number_woprefix"]),
                UOM = Convert.IsDBNull(drow["UOM"]) ? "-" : Convert.ToString(drow["UOM"]),
                BasePrice = price,
                min_order_qty = minOrderQty > 0 ? minOrderQty : 1,
                package_qty = Convert.ToString(drow["package_qty"]),
                Quantity = minOrderQty > 0 ? minOrderQty : 1,
                Core_Charge = Convert.ToString(drow["core_charges"]),
                Variable_Pricing = Convert.ToString(drow["variable_pricing"]),
                Form = Convert.ToString(drow["form"]),
                Attribute = Convert.ToString(drow["AttributeValue"]),
                AttributeName = Convert.ToString(drow["AttributeName"]),
                ShippingSpecs = Convert.ToString(drow["shipping_specs"]),
                QuantityonHand = quantityOnHand,
                qtyonhand = stock != null ? stock[0] : "",
                ActualQty = stock != null ? stock[0] : "",
                ItemLocation = stock != null && stock.Length > 1 ? stock[1] : "",
                IsTruckStock = isTruckStock,
                IsCrib = stock != null && stock.Length > 2 && stock[2].ToLower() == "c",
                IsWarehouse = isWarehouse,
                WarehouseLogoVisible = isWarehouse,
                // The warehouse sells only what it holds, unless the row is the truck's own stock.
                AddToCartBtnEnabled = !isWarehouse || isTruckStock || quantityOnHand > 0,
                IsStoreRoomItem = Convert.ToString(drow["CatlgOrNotCatlg"]) == "NA",
                IsCatDesc = true,
                IsClientDesc = false,
                IsFav = isFav,
                Favicon = isFav ? "filled_heart" : "empty_heart",
                FavIconVisible = !Convert.ToString(drow["AttributeName"]).ToLower().Contains("form")
            };
            item.AddQuantity = new Command<SearchListBO>(AddQtyTapped);
            item.ReduceQuantity = new Command<SearchListBO>(ReduceQtyTapped);
            item.AddtoCartCmd = new Command<SearchListBO>(AddtoCartTapped);
            item.AddFavCmd = new Command<SearchListBO>(AddFavTapped);
            item.GoToCatItemViewCmd = new Command<SearchListBO>(GoToCatItemView);
            return item;
        }

        /// <summary>
        /// Builds the tables the result filter offers from the rows found: manufacturers,
        /// suppliers and attribute name/value pairs, each with its IsSelected flag. The
        /// selections of the previous load are kept for values that are found again.
        /// </summary>
        private void BuildFilterSet()
        {
            var previous = filterSet;
            filterSet = new DataSet();
            filterSet.Tables.Add(CreateFilterTable("Manufacture", previous, SearchResultList.Select(x => new[] { x.Manufacturer })));
            filterSet.Tables.Add(CreateFilterTable("supplier", previous, SearchResultList.Select(x => new[] { x.Supplier })));
            filterSet.Tables.Add(CreateFilterTable("Session_dctm", previous, SearchResultList.SelectMany(AttributePairs)));
        }

        private static DataTable CreateFilterTable(string name, DataSet previous, IEnumerable<string[]> values)
        {
            var table = new DataTable(name);
            if (name == "Session_dctm")
            {
                table.Columns.Add("AttributeName");
                table.Columns.Add("AttributeValue");
            }
            else
            {
                table.Columns.Add(name);
            }
            table.Columns.Add("IsSelected", typeof(bool));
            table.Columns.Add("IsVisible", typeof(bool));
            var selected = SelectedValues(previous, name);
            foreach (var value in values.Where(x => x.All(v => !string.IsNullOrWhiteSpace(v))).Select(x => string.Join("|", x)).Distinct())
            {
                var row = table.NewRow();
                var parts = value.Split('|');
                for (int i = 0; i < parts.Length; i++)
                {
                    row[i] = parts[i];
                }
                row["IsSelected"] = selected.Contains(value);
                row["IsVisible"] = true;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// AttributeName and Attribute are parallel lists separated by '|'.
        /// </summary>
        private static IEnumerable<string[]> AttributePairs(SearchListBO item)
        {
            var names = (item.AttributeName ?? "").Split('|');
            var values = (item.Attribute ?? "").Split('|');
            for (int i = 0; i < names.Length && i < values.Length; i++)
            {
                yield return new[] { names[i].Trim(), values[i].Trim() };
            }
        }

        private static HashSet<string> SelectedValues(DataSet set, string name)
        {
            var selected = new HashSet<string>();
            if (set != null && set.Tables.Contains(name))
            {
                foreach (DataRow row in set.Tables[name].Rows)
                {
                    if (Convert.ToBoolean(row["IsSelected"]))
                    {
                        selected.Add(string.Join("|", row.ItemArray.Take(set.Tables[name].Columns.Count - 2)));
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// Shows the rows that pass the warehouse-only choice, the selected manufacturers,
        /// suppliers and attributes, and the product view options of the result filter.
        /// </summary>
        public void ApplyFilters()
        {
            try
            {
                var manufacturers = SelectedValues(filterSet, "Manufacture");
                var suppliers = SelectedValues(filterSet, "supplier");
                var attributes = SelectedValues(filterSet, "Session_dctm");
                IEnumerable<SearchListBO> items = SearchResultList;
                if (WarehouseItemsOnlyChecked)
                {
                    items = items.Where(x => x.SupplierId == WarehouseSupplierId);
                }
                if (manufacturers.Count > 0)
                {
                    items = items.Where(x => manufacturers.Contains(x.Manufacturer));
                }
                if (suppliers.Count > 0)
                {
                    items = items.Where(x => suppliers.Contains(x.Supplier));
                }
                if (attributes.Count > 0)
                {
                    items = items.Where(x => AttributePairs(x).Any(pair => attributes.Contains(string.Join("|", pair))));
                }
                if (filterModel != null)
                {
                    items = items.Where(x => x.IsStoreRoomItem ? filterModel.IsStoreroom : filterModel.IsSDIMPItem);
                    foreach (var item in SearchResultList)
                    {
                        item.IsCatDesc = filterModel.IsCatDesc;
                        item.IsClientDesc = filterModel.IsClientDesc;
                        item.IsInfo = filterModel.IsInfoDisplay;
                    }
                }
                SearchList = new ObservableCollection<SearchListBO>(items);
                ItemCount = SearchList.Count;
                SearchListErrMsg = SearchList.Count == 0;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task OnSearchTapped()
        {
            try
            {
                SugListVisible = false;
                SugListHeight = 0;
                if (!string.IsNullOrWhiteSpace(SearchTxt))
                {
                    SearchTxt = SearchTxt.Replace("'", "").Replace("+", "").Replace("-", "");
                    await PageLoad(SearchTxt, false, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Suggestions for the typed text (Menu_SearchSuggestions), 23 units of height a row.
        /// </summary>
        public async void SearchTextChanged()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(SearchTxt) || isLoading)
                {
                    SugListVisible = false;
                    return;
                }
                predictiveSearchBO.keywordStartsWith = SearchTxt;
                var loads = loadsBegun;
                var APIres = await APIHelper.CallAPIAsync(moduleNames.Menu, methodNames.Menu_SearchSuggestions, predictiveSearchBO, APIType.GARDETRATimeout);
                if (loads == loadsBegun && (!APIres.ToLower().Contains("error") || APIres.Contains("[")))
                {
                    string json = (string)JsonConvert.DeserializeObject(APIres);
                    SugList = string.IsNullOrWhiteSpace(json) || json.StartsWith("[null") ? new ObservableCollection<string>() : JsonConvert.DeserializeObject<ObservableCollection<string>>(json);
                    SugListVisible = SugList.Count > 0 && !string.IsNullOrWhiteSpace(SearchTxt);
                    SugListHeight = SugList.Count * 23;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void SelectView(string view)
        {
            IsGridView = view == "Grid";
            IsListView = !IsGridView;
            Mode = IsGridView ? "Grid" : "List";
            ListViewImg = IsGridView ? "listview_black" : "listview_white";
            GridViewImg = IsGridView ? "gridview_white" : "gridview_black";
        }

        /// <summary>
        /// Opens the result filter with the tables of the current rows. Its selections, its
        /// product view options and a new search text come back through the page's events.
        /// </summary>
        private async void OnFilterTapped()
        {
            try
            {
                var filterScreen = new SearchResultFilterScreen(filterSet, filterModel);
                filterScreen.ApplyFilter += (s, options) => { filterModel = options; ApplyFilters(); };
                filterScreen.ApplyModel += (s, options) => { filterModel = options; ApplyFilters(); };
                filterScreen.PassDataset += (s, table) => ApplyFilters();
                filterScreen.GetSearchValue += async (s, text) => { SearchTxt = text; await PageLoad(text, false, null); };
                await Shell.Current.Navigation.PushAsync(filterScreen);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void OnImageSearchTapped()
        {
            try
            {
                var imageDetails = await new ImageSearchHelper().UploadTapped();
                if (imageDetails != null)
                {
                    SearchTxt = "";
                    await PageLoad("", true, imageDetails);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void OnHistoryTapped()
        {
            try
            {
                await WorkOrderHelper.showhistoryPopup(App.Database.GetOrderHeader()?.WorkOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void AskForWorkOrder()
        {
            try
            {
                await Shell.Current.Navigation.ShowPopupAsync(new WO_Popup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Checks the work order typed into WO_Popup; a valid one sets the store of the order
        /// header, which the page then shows, and the search runs again for that store.
        /// </summary>
        public async void CheckWorkOrderNumber()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(WO) && await WorkOrderHelper.CheckWorkOrder(WO, true))
                {
                    var orderHeader = App.Database.GetOrderHeader();
                    StoreLocation = orderHeader?.ShipTo;
                    StoreLocationVisible = !string.IsNullOrWhiteSpace(StoreLocation);
                    SelectStoreVisible = !StoreLocationVisible;
                    var woParts = App.Database.GetWOParts();
                    ShowHistoryBTnVisible = StoreLocationVisible && woParts != null && woParts.Count > 0;
                    await PageLoad(SearchTxt, false, null);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccurred);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Quantities step by the minimum order quantity; an off-step quantity moves to the next
        /// multiple.
        /// </summary>
        public void AddQtyTapped(SearchListBO item)
        {
            try
            {
                item.Quantity = item.Quantity < item.min_order_qty ? item.min_order_qty : item.min_order_qty * (Math.Floor(item.Quantity / item.min_order_qty) + 1);
                item.ShowQtyErrorMsg = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void ReduceQtyTapped(SearchListBO item)
        {
            try
            {
                double lower = item.Quantity % item.min_order_qty == 0 ? item.Quantity - item.min_order_qty : item.min_order_qty * Math.Floor(item.Quantity / item.min_order_qty);
                item.Quantity = Math.Max(lower, item.min_order_qty);
                item.ShowQtyErrorMsg = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Adds the row to the cart through the form check, as the supplier list does: only
        /// multiples of the minimum order quantity, and no more than the warehouse holds.
        /// </summary>
        public void AddtoCartTapped(SearchListBO item)
        {
            try
            {
                if (item.Quantity <= 0 || item.Quantity % item.min_order_qty != 0)
                {
                    item.ShowQtyErrorMsg = true;
                    DependencyService.Get<IMessage>().ShortAlert(string.Format("Quantity should be sequence of {0}. Please adjust quantity", item.min_order_qty));
                }
                else if (item.SupplierId == WarehouseSupplierId && !item.IsTruckStock && item.Quantity > item.QuantityonHand)
                {
                    DependencyService.Get<IMessage>().ShortAlert($"{AppResources.MaxQty} {item.ActualQty}");
                }
                else
                {
                    new FormsValidationHelper(item);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void GoToCatItemView(SearchListBO item)
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(new CatalogItemDetailsBO
                {
                    SearchList = item,
                    ItemId = item.ItemId,
                    Manufacturer = item.Manufacturer,
                    SupplierId = item.SupplierId,
                    MFGPartNumber = item.MFGPartNumber,
                    QTY = Convert.ToInt32(item.Quantity),
                    IsFromTruckStock = TruckstockOnly
                }));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// An empty heart opens the add-favourite screen; a filled one asks and then removes the
        /// favourite on the server (FavItemMaintenance_DeleteFavItem) and locally.
        /// </summary>
        public async void AddFavTapped(SearchListBO item)
        {
            try
            {
                if (!item.IsFav)
                {
                    var page = new AddFavItemScreen(item);
                    page.Save += (s, e) => { item.IsFav = true; item.Favicon = "filled_heart"; };
                    await Shell.Current.Navigation.PushAsync(page);
                }
                else if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.Doyouwanttoremovethisitemfromfavorites, AppResources.Yes, AppResources.No))
                {
                    await progressBar.ShowProgressBar();
                    var user = App.Database.GetCurrentUserDetails();
                    var deleteFavItem = new DeleteFavItemIBO
                    {
                        Session_USERID = user.UserID,
                        Session_BUSUNIT = user.BusinessUnit,
                        Session_AGENTUSERBU = "",
                        Session_AGENTUSERID = "",
                        ItemId = item.IsStoreRoomItem ? item.ItemId : App.Database.GetNonCatFavItemID(item.MFGPartNumber),
                        MFG = item.Manufacturer,
                        MFGpartnum = item.MFGPartNumber,
                        SupplierId = item.SupplierId
                    };
                    var response = Convert.ToString(JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.FavItemMaintenance, methodNames.FavItemMaintenance_DeleteFavItem, deleteFavItem, APIType.SDIAPI, true)));
                    await progressBar.HideProgressBar();
                    if (response.Contains("True"))
                    {
                        App.Database.RemoveFavItem(item.MFGPartNumber, item.Manufacturer, item.SupplierId, item.ItemId);
                        item.IsFav = false;
                        item.Favicon = "empty_heart";
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.RemovefromFavpage);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
