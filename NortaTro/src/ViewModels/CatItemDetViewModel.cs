/*
 * Drives the item detail page for one catalog or non-catalog item. The constructor reads the user
 * profile, order header and HomeStore setting from the local database and picks the item mode from
 * the item id. It then wires every command in InitializePage and starts PageLoadAPI without
 * awaiting it, so the page appears while the load is still running. PageLoadAPI fills
 * CatItemDetailsObj, which every later handler reads: the tab handlers fetch sub-tab data through
 * CallTabAPI once and cache it, and the cart, favourite and supplier handlers check quantities
 * against it. LastSelectedTab is the state shared by the tab handlers and HideLastSelectedTab.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
namespace NortaTro.ViewModels
{
   /// <summary>
   /// Bindable properties used here but not declared here, such as PageTitle, the tab colours and
   /// heights, the visibility flags and CatItemDetailsObj, come from CatItemDetailModel. The fields
   /// below add the page's own state and keep the values passed in at construction. Nearly every
   /// handler runs as an async void command, so each one catches and logs its own exceptions; they
   /// are not raised to the caller.
   /// </summary>
   public class CatItemDetViewModel : CatItemDetailModel
   {

       /// <summary>
       /// Path of the photo picked in EditImageTapped. Null means nothing was picked, and the
       /// upload step runs only when a path is present.
       /// </summary>
       public string FilePath { get; set; }
       private bool UsageHasNothing;
       /// <summary>
       /// Request for the main item load. Only the constructor's catalog branch builds it, so it
       /// stays null for non-catalog items, and PageLoadAPI sends it only in that same case.
       /// </summary>
       private ItemDetailsPageLoadIBO PageLoadBO;
       /// <summary>
       /// Parsed page-load reply. UpdatetocartTapped and Select_SupplierTapped read
       /// ResponseObj.ItemData[0].min_order_qty from it, so their quantity checks depend on the
       /// load having finished and having returned item data.
       /// </summary>
       private ItemDetailsResponseBO ResponseObj;
       /// <summary>
       /// One progress overlay shared by the page load, the tab fetches, favourite deletion, kit
       /// adds and the image upload. Each caller shows it before a service call and hides it once
       /// the reply has been handled.
       /// </summary>
       ProgressBarView progressBar = new ProgressBarView();
       /// <summary>
       /// Holds the pushed add-favourite screen so that OnFavIconTapped can subscribe to its Save
       /// event and refresh the heart icon when that screen saves.
       /// </summary>
       public AddFavItemScreen AddFavItemObj;
       public ItemSupplierList SupplierListObj;
       /// <summary>
       /// Raised on back navigation when FromSearchResults is set, carrying the final favourite
       /// state to the screen that opened this page. It is called directly, with no subscriber
       /// check, so an opener that sets FromSearchResults needs to subscribe.
       /// </summary>
       public event EventHandler<bool> Isfav;
       /// <summary>
       /// Raised by UpdatetocartTapped with the cart line whose quantity was changed, or with null
       /// when no matching cart line exists.
       /// </summary>
       public event EventHandler<OrderLineItemsTable> UpdateCart;
       /// <summary>
       /// Name of the selected tab; it stays empty until the first tab handler runs. Each handler
       /// compares against it to skip repeat taps, and HideLastSelectedTab switches on it, so every
       /// name written here must match one of that switch's case labels.
       /// </summary>
       public string LastSelectedTab = "";
       /// <summary>
       /// Tab header styling pairs. The colour goes to the tab's TextColor property and the height,
       /// kept as text, goes to its BoxHeight underline property; selected tabs use the black
       /// colour and a height of 3, unselected ones the grey colour and a height of 0.
       /// </summary>
       public string UnselectedTextColor = "#4E4E4E";
       public string UnselectedBoxHeight = "0";
       public string SelectedTextColor = "Black";
       public string SelectedBoxHeight = "3";

       /// <summary>
       /// HomeStore value sent as Ship_To in the page-load request. The constructor sets it once
       /// and nothing here changes it later.
       /// </summary>
       private string ship_To = string.Empty;
       /// <summary>
       /// Image file types for a file picker, given per platform: a type identifier on iOS and
       /// JPEG, PNG and HEIF/HEIC MIME types on Android.
       /// </summary>
       readonly FilePickerFileType CustomFileType =
            new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                { DevicePlatform.iOS, new[] { "public.image" } }, //iOS typeUTI 
                { DevicePlatform.Android, new[] {"image/jpeg", "image/png","image/heif","image/heic" } } //Android MIME type
            });

       /// <summary>
       /// Copies the long-pressed text through the shared long-press helper; InitializePage creates
       /// it.
       /// </summary>
       public System.Windows.Input.ICommand LongPressCommand { get; set; }
       /// <summary>
       /// Created in the constructor rather than in InitializePage; it passes the bound item to
       /// EditImageTapped.
       /// </summary>
       public System.Windows.Input.ICommand EditTapcmd { get; set; }
       /// <summary>
       /// Base path that relative thumbnail file names are joined to. GetItemsFromMfgNum declares a
       /// local variable with the same name and value, which hides this field inside that method.
       /// </summary>
       string itemimgurl = "https://portal.example/catalogImages/DETAIL_PAGE/";
       public System.Windows.Input.ICommand BackCmd { get; set; }
       /// <summary>
       /// Either "Catalog" or "NonCat", chosen in the constructor from the item id. PageLoadAPI
       /// loads data only for "Catalog", and it also derives the cart line type from this value.
       /// </summary>
       public string ItemType = "";
       /// <summary>
       /// Current user profile, read once in the constructor. It supplies the session fields of the
       /// page-load request, the tab requests, the upload and the analytics events.
       /// </summary>
       UserProfileTable UserObj;
       /// <summary>
       /// Favourite state of this item. It is refreshed from the local database after the load,
       /// after the add-favourite screen saves and after a delete.
       /// </summary>
       public bool IsFav;
       /// <summary>
       /// Set by the opening screen. It decides where attributes are parsed during the load and
       /// whether back navigation raises Isfav.
       /// </summary>
       public bool FromSearchResults;
       /// <summary>
       /// Screen that owns this view model; the constructor stores it.
       /// </summary>
       CatalogItemDetailsScreen CatItemScreenObj;
       /// <summary>
       /// Search entry passed in by the caller. The analytics events read its SupplierId and ItemId
       /// as the previously viewed item.
       /// </summary>
       SearchListBO SrcObj;
       /// <summary>
       /// Order header read at construction. Its WorkOrder value goes into the analytics events
       /// when it is present.
       /// </summary>
       OrderDetailsTable orderheaderdetails;
       OrderLineItemBO linebo;
       string _qtyAvailableHeading;
       bool _addToCartBtnEnabled;
       bool _warehouseLogoVisible;
       bool _addtocartVisible;
       bool _IsPartsVisible = false;
       bool _IsEquivalentPartsVisible = false;
       bool _SaveChangesVisible = false;
       bool _ShowAddOrUdpdateButton = false;
       bool _istruckstock = false;
       bool _iscrib = false;
       bool _favIconVisible;
       ObservableCollection<RecommendedItems> _recItems;
       ObservableCollection<RecommendedItems> _alternateparts;
       ObservableCollection<EquivalentParts> _EquivalentParts;
       bool _rcmdVisible;
       bool _IsSupplierVisible;
       bool _quantPickerEnabled;
       string _imagebytecode;
       string _filename;
       ImageSource _Image;
       double _opacity;
       OrderLineItemBO linedetails;
       /// <summary>
       /// HomeStore value read again in Select_SupplierTapped and sent there as ShipToID; it is
       /// empty when the setting is missing or blank.
       /// </summary>
       private string UserHomeStore = string.Empty;
       /// <summary>
       /// MFGPartNum and Supplier_Id mirror the caller's part number and supplier after the load
       /// has been started.
       /// </summary>
       public string MFGPartNum { get; set; }
       public string Supplier_Id { get; set; }
       public string Itemid { get; set; }
       public string Manufacture { get; set; }
       bool _quantityAvailableVisible;
       /// <summary>
       /// Copies of the caller's parameters. ItemId, Mfgname, supplierID and Mfgpartno key the
       /// page-load request, the recommendation request, the tab requests and the favourite lookup
       /// made after loading.
       /// </summary>
       public string ItemId { get; set; }
       public string Mfgname { get; set; }
       public string supplierID { get; set; }
       public string Mfgpartno { get; set; }
       public string ShippingSpecs { get; set; }
       public bool IsFromNoncat { get; set; }
       /// <summary>
       /// Quantity passed by the caller, such as from the cart. When it is above zero, PageLoadAPI
       /// shows it as the order quantity in place of the minimum order quantity.
       /// </summary>
       public int Quantity { get; set; }        

        /// <summary>
        /// When set, Select_SupplierTapped adds the item straight to the cart after an availability
        /// check instead of opening supplier selection.
        /// </summary>
        public bool IsFromTruckStock { get; set; }

        /// <summary>
        /// Each flag is set when its tab's service call returned no rows, so a later tap on that
        /// tab shows the no-records message without another call. Nothing here resets them, so they
        /// hold for the life of this page.
        /// </summary>
        public bool PurchaseHistHasNothing { get; private set; }
        public bool SearchOtherHasNothing { get; private set; }
        public bool BinHasNothing { get; private set; }
        public bool IssuesHasNothing { get; private set; }
        public bool TransactionsHasNothing { get; private set; }

        /// <summary>
        /// Heading over the quantity: either the available-quantity label or the ships-by label
        /// followed by a date, as chosen in PageLoadAPI.
        /// </summary>
        public string QtyAvailableHeading
        {
            get { return _qtyAvailableHeading; }
            set { SetProperty(ref _qtyAvailableHeading, value); }
        }

        /// <summary>
        /// False until a catalog load succeeds, and PageLoadAPI then sets it to true.
        /// Select_SupplierTapped does nothing while it is false.
        /// </summary>
        public bool AddToCartBtnEnabled
        {
            get { return _addToCartBtnEnabled; }
            set { SetProperty(ref _addToCartBtnEnabled, value); }
        }

        /// <summary>
        /// True when the loaded item's vendor id equals the fixed warehouse vendor id that
        /// PageLoadAPI compares against.
        /// </summary>
        public bool WarehouseLogoVisible
        {
            get { return _warehouseLogoVisible; }
            set { SetProperty(ref _warehouseLogoVisible, value); }
        }

        /// <summary>
        /// Turned on by BindAlternateParts once it finds an alternate part entry with at least four
        /// fields.
        /// </summary>
        public bool IsPartsVisible
        {
            get { return _IsPartsVisible; }
            set { SetProperty(ref _IsPartsVisible, value); }
        }

        public bool IsEquivalentPartsVisible
        {
            get { return _IsEquivalentPartsVisible; }
            set { SetProperty(ref _IsEquivalentPartsVisible, value); }
        }

        /// <summary>
        /// Hidden when the page is opened from the shopping cart and for truck-stock items.
        /// </summary>
        public bool addtocartVisible
        {
            get { return _addtocartVisible; }
            set { SetProperty(ref _addtocartVisible, value); }
        }

        /// <summary>
        /// True only when the page is opened from the shopping cart, where saving changes replaces
        /// adding.
        /// </summary>
        public bool SaveChangesVisible
        {
            get { return _SaveChangesVisible; }
            set { SetProperty(ref _SaveChangesVisible, value); }
        }

        public bool ShowAddOrUpdateButton
        {
            get { return _ShowAddOrUdpdateButton; }
            set { SetProperty(ref _ShowAddOrUdpdateButton, value); }
        }

        /// <summary>
        /// Set from the "t" flag in actual_qty. Select_SupplierTapped returns at once while it is
        /// true.
        /// </summary>
        public bool IsTruckStock
        {
            get { return _istruckstock; }
            set { SetProperty(ref _istruckstock, value); }
        }

        /// <summary>
        /// Set from the "c" flag in actual_qty; crib items do not show the available quantity.
        /// </summary>
        public bool IsCrib
        {
            get { return _iscrib; }
            set { SetProperty(ref _iscrib, value); }
        }

        /// <summary>
        /// Hidden for truck-stock items and for items that have an attribute named "form".
        /// </summary>
        public bool FavIconVisible
        {
            get { return _favIconVisible; }
            set { SetProperty(ref _favIconVisible, value); }
        }

        /// <summary>
        /// Filled by BindAlternateParts from alt_part_number. Each call replaces it with a new
        /// collection.
        /// </summary>
        public ObservableCollection<RecommendedItems> alternateparts
        {
            get { return _alternateparts; }
            set { SetProperty(ref _alternateparts, value); }
        }

        public ObservableCollection<EquivalentParts> EquivalentParts
        {
            get { return _EquivalentParts; }
            set { SetProperty(ref _EquivalentParts, value); }
        }

        /// <summary>
        /// Recommended items returned by PopulateRecommendedItems; each one carries its own
        /// navigation command.
        /// </summary>
        public ObservableCollection<RecommendedItems> RecItems
        {
            get { return _recItems; }
            set { SetProperty(ref _recItems, value); }
        }

        public bool RcmdVisible
        {
            get { return _rcmdVisible; }
            set { SetProperty(ref _rcmdVisible, value); }
        }

        public bool IsSupplierVisible
        {
            get { return _IsSupplierVisible; }
            set { SetProperty(ref _IsSupplierVisible, value); }
        }

        public bool QuantPickerEnabled
        {
            get { return _quantPickerEnabled; }
            set { SetProperty(ref _quantPickerEnabled, value); }
        }

        /// <summary>
        /// Encoded picked image; it is sent as ImageBytes in the upload request.
        /// </summary>
        public string ImageByteCode
        {
            get { return _imagebytecode; }
            set { SetProperty(ref _imagebytecode, value); }
        }

        /// <summary>
        /// Upload file name derived from FilePath in EditImageTapped.
        /// </summary>
        public string FileName
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }

        /// <summary>
        /// Preview of the photo picked for upload.
        /// </summary>
        public ImageSource Image
        {
            get { return _Image; }
            set { SetProperty(ref _Image, value); }
        }

        /// <summary>
        /// Page opacity. It is 1.0 normally and is lowered while the alternate-image popup is open.
        /// </summary>
        public double Opacity
        {
            get { return _opacity; }
            set { SetProperty(ref _opacity, value); }
        }

        public bool QuantityAvailableVisible
        {
            get { return _quantityAvailableVisible; }
            set { SetProperty(ref _quantityAvailableVisible, value); }
        }

        #region Constructor
        /// <summary>
        /// Copies the caller's parameters, picks catalog or non-catalog mode, builds the load
        /// request and starts loading. PageLoadAPI is async void and returns at its first await, so
        /// the constructor finishes while the item is still loading. An exception thrown before
        /// that point is only logged, and the page keeps whatever state had been set by then.
        /// </summary>
        public CatItemDetViewModel(CatalogItemDetailsScreen obj, CatalogItemDetailsBO CatalogItemParam)
        {
           try
           {
                // Default state before any data arrives: no add or update button, an empty
                // equivalent-parts list, the Also Fits spinner on and full opacity.
                ShowAddOrUpdateButton = false;
                EquivalentParts = new ObservableCollection<EquivalentParts>();
                AlsoFitsLoaderVisible = true;
                Opacity = 1.0;
                // Created here rather than in InitializePage, so this command exists even when
                // wiring the other commands fails.
                EditTapcmd = new Command<CatItemDetailsBO>(EditImageTapped);
                // The profile and order header are read before anything that uses them. PageLoadBO
                // below takes its session fields from UserObj, so a missing profile throws there
                // and ends in the catch.
                UserObj = App.Database.GetCurrentUserDetails();

                orderheaderdetails = App.Database.GetOrderHeader();

                // Opened from the cart: Add is hidden and Save Changes is shown. Opened from
                // anywhere else: the reverse.
                addtocartVisible = CatalogItemParam.IsFromShoppingCart ? false : true;
                IsQTYVisible = true;
                SaveChangesVisible = CatalogItemParam.IsFromShoppingCart;
                IsFromNoncat = CatalogItemParam.IsFromNonCatalog;
                // ItemId must be set, because it is lower-cased below to pick the item mode; a
                // null id throws and ends in the catch.
                ItemId = CatalogItemParam.ItemId;
                Mfgname = CatalogItemParam.Manufacturer;
                supplierID = CatalogItemParam.SupplierId;
                Mfgpartno = CatalogItemParam.MFGPartNumber;
                IsFromTruckStock = CatalogItemParam.IsFromTruckStock;
                // The caller's quantity is kept so PageLoadAPI can prefer it over the minimum
                // order quantity.
                Quantity = CatalogItemParam.QTY;
                SrcObj = CatalogItemParam.SearchList;
                IsImageCountVisible = false;              

                var HomestoreValue = App.Database.GetUserDictionary("HomeStore");
                // A blank or whitespace HomeStore value leaves ship_To empty; the request below
                // then carries "" as Ship_To.
                if (string.IsNullOrEmpty(HomestoreValue?.Value) && string.IsNullOrWhiteSpace(HomestoreValue?.Value))
                {
                    ship_To = "";
                }
                else
                {
                    ship_To = HomestoreValue.Value;
                }

                // The item counts as non-catalog when its id contains "noncat" in any letter case;
                // every other id is treated as a catalog item, so the default branch of the switch
                // below is never reached.
                ItemType = !ItemId.ToLower().Contains("noncat") ? "Catalog" : "NonCat";
                switch (ItemType)
                {
                    case "Catalog":
                       PageTitle = AppResources.CatItemDetails;
                       IsCatItem = true;
                       IsNonCatItem = false;
                       break;
                    case "NonCat":
                       PageTitle = AppResources.MarketItemDetails;
                       IsCatItem = false;
                       IsNonCatItem = true;
                       break;
                    default:
                       PageTitle = AppResources.ItemDetails;
                       IsCatItem = true;
                       IsNonCatItem = false;
                       break;
                }
                // Keeps the owning screen and creates the detail object that the load, the tabs
                // and the cart logic all fill and read. SupplierID is the only field set on it
                // before the load.
                CatItemScreenObj = obj;
                CatItemDetailsObj = new CatItemDetailsBO();
                CatItemDetailsObj.SupplierID = supplierID;
                // PageLoadBO is built only for catalog items, and PageLoadAPI only calls the
                // service for that same case, so a non-catalog page never sends it.
                if (ItemType == "Catalog")
                {
                    // Session fields come from the stored profile, and the user name is sent as
                    // "Last,First". Session_Noncat repeats the same item-mode test as ItemType,
                    // the attribute id is sent empty, and AlternatePartDetail passes on whether
                    // the caller opened an alternate part.
                    PageLoadBO = new ItemDetailsPageLoadIBO()
                    {
                        Session_UserID = UserObj.UserID,
                        Session_BUSUNIT = UserObj.BusinessUnit,
                        Session_CplusDB = UserObj.Session_CplusDB,
                        Session_ITEMMODE = UserObj.Session_ITEMMODE,
                        Session_Noncat = !ItemId.ToLower().Contains("noncat") ? "Catalog" : "NonCat",
                        Session_SITELANG = UserObj.Session_SITELANG,
                        Session_SDIEMP = UserObj.UserType,
                        Session_SEARCH3M = UserObj.Session_SEARCH3M,
                        Session_SEARCHCAPP = UserObj.Session_SEARCHCAPP,
                        Session_SEARCHIMP = UserObj.Session_SEARCHIMP,
                        Session_SEARCHMSC = UserObj.Session_SEARCHMSC,
                        Session_SEARCHORONASCO = UserObj.Session_SEARCHORONASCO,
                        Session_SEARCHSTAUFFER = UserObj.Session_SEARCHSTAUFFER,
                        Session_SITEPREFIX = UserObj.Session_SITEPREFIX,
                        Session_UserName = UserObj.LastName + "," + UserObj.FirstName,
                        Session_USESOLRSEARCH = UserObj.Session_USESOLRSEARCH,
                        ItemID = ItemId,
                        IsSupplierSearch = true,
                        Manufacture_Part = Mfgpartno,
                        Manufacture_Name = Mfgname,
                        Supplier_id = supplierID,
                        Query_ItemAttributeId = "",
                        Ship_To = ship_To,
                        AlternatePartDetail = CatalogItemParam.IsAlternateParts,
                    };
                }
                // Empty Also Fits list. It is kept when the reply has no usable alsoFits value, so
                // AlsoFitsTapped finds an empty collection rather than null.
                AlsoFitsCollection = new ObservableCollection<AlsoFitBO>();

                // InitializePage must run before PageLoadAPI because it creates the commands and
                // resets the tab styling that the load later changes through AlsoFitsTapped.
                InitializePage();
                // Not awaited. The lines after this call run before the item data arrives, so they
                // do not depend on the reply.
                PageLoadAPI();
                MFGPartNum = Mfgpartno;
                Supplier_Id = supplierID;
                IsQTYVisible = true;
                // IsFromNoncat is assigned again after the load has started, so it keeps the
                // caller's value whatever happened in between.
                IsFromNoncat = CatalogItemParam.IsFromNonCatalog;
            }
            catch (Exception e)
            {
                // Errors while building the page are only logged here; unlike InitializePage, the
                // constructor does not pop the page.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        #endregion

        public void NonCatSearchPageLoad()
        {
        }
        #region Private Methods

        /// <summary>
        /// Resets every tab header to the unselected style and wires all commands; recommended
        /// items are fetched here without waiting, so they can appear before or after the main item
        /// data.
        /// </summary>
        void InitializePage()
        {
            // Runs before PageLoadAPI, so every command exists before any data is shown.
            try
            {
                // Item-detail rows stay hidden until the ITM tab returns rows.
                ItemDetRowsVisible = false;
                // Every underline starts at the unselected height. Text colours are reset here
                // only for Also Fits, Cat Details, Usage and Equivalent Parts; the first
                // AlsoFitsTapped call, with LastSelectedTab still empty, resets the colours of the
                // remaining tabs through HideLastSelectedTab.
                CatDetBoxHeight = UnselectedBoxHeight;
                ItemDetBoxHeight = UnselectedBoxHeight;
                UsageBoxHeight = UnselectedBoxHeight;
                IssuesBoxHeight = UnselectedBoxHeight;
                BinLocBoxHeight = UnselectedBoxHeight;
                SrOtherSiteBoxHeight = UnselectedBoxHeight;
                PurchaseHistBoxHeight = UnselectedBoxHeight;
                TransactionsBoxHeight = UnselectedBoxHeight;
                AlsoFitsBoxHeight = UnselectedBoxHeight;
                EquivalentPartsBoxHeight = UnselectedBoxHeight;
                AlsoFitsTextColor = UnselectedTextColor;
                CatDetTextColor = UnselectedTextColor;
                UsageTextColor = UnselectedTextColor;
                EquivalentPartsTextColor = UnselectedTextColor;

                // Each command calls a handler of this class. Most of these handlers are async
                // void and catch their own exceptions, so a failing tap logs an error instead of
                // reaching the command.
                FavIconCmd = new Command(OnFavIconTapped);
                AddToCartCmd = new Command(OnAddToCartTapped);
                CatDetailsCmd = new Command(OnCatDetailsTapped);
                ItemDetailsCmd = new Command(OnItemDetailsTapped);
                LinksTapCmd = new Command(OnLinksListTapped);
                IssuesCmd = new Command(OnIssuesTapped);
                BinLocationCmd = new Command(OnBinLocTapped);
                SearchOtherSitesCmd = new Command(OnSrOtherSitesTapped);
                PurchaseHistCmd = new Command(OnPurchaseHistTapped);
                TransactionsCmd = new Command(OnTransactionTapped);
                MoreDetailsCmd = new Command<string>(OnMoreDetailsTapped);
                ShowExtDescCmd = new Command(OnExtDescTapped);
                CloseSheetCmd = new Command(OnCloseSheetTapped);
                BackCmd = new Command(OnBackTapped);
                DescripionCmd = new Command(DeschangeimgTapped);
                LinkCmd = new Command(LinkTappedAsync);
                // Select_SupplierTapped returns a Task, so the command wraps it in an async
                // lambda.
                Select_Suppliercmd = new Command(async () => await Select_SupplierTapped());
                UpdatetoCartcmd = new Command<OrderLineItemBO>(UpdatetocartTapped);
                AlsoFtisCmd = new Command(AlsoFitsTapped);
                AlsoFitItemCmd = new Command<AlsoFitBO>(AlsoFitsItemTapped);
                // The long-press helper comes from the shared constants class, so the copy
                // behaviour is the same as on other screens.
                LongPressCommand = new Command<string>(APPConstants.longPressHelper.CopyToClipboard);
                ImageCarouselCommand = new Command(ImageCarouselTapped);
                // The long description shows first; DeschangeimgTapped switches between the long
                // and short views.
                Exdescvisible = true;
                Description = "Long Description";
                // Not awaited. Failures in the recommendation request are handled inside
                // PopulateRecommendedItems and never reach the catch below.
                PopulateRecommendedItems();              

            }
            catch (Exception e)
            {
               // A failure while wiring commands leaves the page unusable, so the page is popped.
               ExceptionHandling.writeExceptionData($"Exception occurred when initialising commands: {e}", false);               
               Shell.Current.Navigation.PopAsync();
            }
        }



        /// <summary>
        /// Opens the full-screen carousel at the current Position, with a copy of the image list
        /// and the loaded item id. ImageCarouselList is filled by PageLoadAPI, so this relies on
        /// the load having set it.
        /// </summary>
        public async void ImageCarouselTapped()
        {
            try
            {
                
                    // The carousel is opened only when the first image is a real one;
                    // "zenrilin_default" marks the placeholder set when no image list came back.
                    if (ImageCarouselList[0].ToLower() != "zenrilin_default")
                    {

                        // ToList makes a copy, so the carousel screen gets its own list rather
                        // than the bindable collection.
                        await Shell.Current.Navigation.PushAsync(new ItemCarouselScreen(ImageCarouselList.ToList(), Position, CatItemDetailsObj.ItemID));
                    }
                
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(),false);
            }
        }

        /// <summary>
        /// Opens a tapped link with the system handler. Convert.ToString turns a null parameter
        /// into an empty string, which fails the http test and is ignored.
        /// </summary>
        async void LinkTappedAsync(object obj)
        {
            string RecdUrl = string.Empty;
            try
            {
                RecdUrl = Convert.ToString(obj);

                // Only strings containing "http" are opened; any other tapped value is ignored.
                if (RecdUrl.Contains("http"))
                {
                    // A string that contains "http" but is not a valid absolute URI makes the Uri
                    // constructor throw; the catch logs it.
                    await Launcher.OpenAsync(new Uri(RecdUrl));
                }


            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }

        }

        /// <summary>
        /// Toggles between the long and the short description views; each tap flips Exdescvisible
        /// and Supdescvisible together.
        /// </summary>
        void DeschangeimgTapped()
        {
            if (Exdescvisible == true)
            {
                Supdescvisible = true;
                
                Description = "Short Description";
                // The supplier text shown in the short view is a fixed string, not item data.
                Suplierdesc = "Sample Supplier description here...";
                Exdescvisible = false;

            }
            else
            {
                Supdescvisible = false;
                Exdescvisible = true;
                Description = "Long Description";

            }
        }

        /// <summary>
        /// Asks for items recommended for this item and supplier. A blank reply hides the section;
        /// an error shows it, even if it is empty.
        /// </summary>
        async void PopulateRecommendedItems()
        {
            try
            {
                // The request is a one-entry dictionary keyed by the item id, with the supplier id
                // as its value. A null item id makes Add throw, which ends in the catch and shows
                // the section.
                var ItemRequest = new Dictionary<string, string>();
                ItemRequest.Add(ItemId, supplierID);

                // The API returns a JSON-encoded string, so it is first decoded to a plain string
                // and then parsed into the list below.
                var innerResult = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.GetRecommendedItems, ItemRequest,APIType.GARDETRASecure, true));

                // Blank decoded text hides the section and stops before any parsing.
                if (string.IsNullOrWhiteSpace(innerResult))
                {
                    RcmdVisible = false;
                    return;
                }
                else
                {
                    // The decoded text is parsed into the bindable list that the section displays.
                    RecItems = JsonConvert.DeserializeObject<ObservableCollection<RecommendedItems>>(innerResult);
                }
                // An empty list leaves RcmdVisible as it was, so the section only turns on when at
                // least one item came back.
                if (RecItems.Count >= 1)
                {
                    foreach (var item in RecItems)
                    {
                        // Any image URL that is blank or lacks "https" is replaced by the
                        // placeholder, so plain http links also get the default image.
                        if (string.IsNullOrWhiteSpace(item.ImgURL) || !item.ImgURL.Contains("https") || !item.ImgURL.Contains("http"))
                        {
                            item.ImgURL = "zenrilin_default";
                        }

                        // The favourite-list entry is built from the same item fields as the
                        // navigation parameters below.
                        FavItemListBO favItemListBO = new FavItemListBO();
                        favItemListBO.ItemID = item.ItemID;
                        favItemListBO.SupplierID = item.VendorID;
                        favItemListBO.MFGPartNum = item.MfgPartNum;
                        favItemListBO.Manufacturer = item.MfgName;
                        favItemListBO.ImageUrl = item.ImgURL;
                        favItemListBO.IsCheckBoxEnabled = true;
                        // Each recommended item opens its own detail page and then logs a
                        // "RECOMMENDED ITEM" analytics event that names both that item and the
                        // search item held in SrcObj.
                        item.GoToCatItemViewCmd = new Command<RecommendedItems>(async (ItemObj) =>
                        {
                            // The tapped item's ids and manufacturer become the parameters of the
                            // new page. Navigation happens first, and the inner try covers only
                            // the analytics step, so a logging failure leaves the new page open.
                            CatalogItemDetailsBO CatalogItemParam = new CatalogItemDetailsBO()
                            {
                                ItemId = ItemObj.ItemID,
                                Manufacturer = ItemObj.MfgName,
                                SupplierId = ItemObj?.VendorID,
                                MFGPartNumber = ItemObj.MfgPartNum,
                            };
                            await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(CatalogItemParam));

                            try
                            {
                                // SESSION_ID falls back to a single space when the app properties
                                // hold no session. The work order comes from the header read in
                                // the constructor and is empty when that header has none.
                                var obj = new AppAnalyticsBO()
                                {
                                    args = new List<Arg>() {
                                        new Arg(){App=new BOs.App
                                        {
                                            USER_ID = UserObj.UserID,
                                            SOURCE = APPConstants.Source,
                                            SESSION_ID =  Application.Current.Properties.ContainsKey("SESSION_ID")? Application.Current.Properties["SESSION_ID"].ToString() : " ",
                                            USER_ACTIVITY = "RECOMMENDED ITEM",
                                            VENDOR_ID = item.VendorID,
                                             VENDOR_ITEM_ID = item.ItemID,
                                            LAST_ITEM_VENDOR_ID =  SrcObj.SupplierId,
                                             LAST_ITEM_VENDOR_ITEM_ID = SrcObj.ItemId,
                                            SOLR_INPUT = "",
                                            SOLR_ITEM_INDEX = "",
                                            SOLR_ITEMS_FOUND = "",
                                            SOLR_SCORE = "",
                                            SOLR_QUERY = "",
                                            ORDER_NO = "",
                                            ISA_WORK_ORDER_NO = orderheaderdetails != null && !string.IsNullOrEmpty(orderheaderdetails.WorkOrder)? orderheaderdetails.WorkOrder :  string.Empty
                                        } }
                                    }
                                };
                                // The analytics call is started synchronously from inside the
                                // command, so the logging step runs on the tap before the handler
                                // returns.
                                var result = new Task(async () => await App.Database.Analyticsapi(obj));
                                result.RunSynchronously();
                                return;
                            }
                            catch (Exception e)
                            {
                                ExceptionHandling.writeExceptionData(e.ToString(), false);

                            }
                        });
                    }

                    // Shown only after every item has been given its navigation command.
                    RcmdVisible = true;
                }

            }
            catch (Exception e)
            {
                RcmdVisible = true;
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }


        /// <summary>
        /// Searches by manufacturer part number and returns the matching rows as list items, sorted
        /// by price from low to high. Any error is logged, and the rows built up to that point are
        /// returned.
        /// </summary>
        public async Task<ObservableCollection<SearchListBO>> GetItemsFromMfgNum(string searchvalue, string mfgpartnumber, string mfg_part_std)
        {
            // Result list that the row loop appends to. The final sort makes a sorted copy of it,
            // so rows added before an exception are still returned.
            ObservableCollection<SearchListBO> searchresultlist = new ObservableCollection<SearchListBO>();
            try
            {
                UserProfileTable userdetails;
                var userhomestore = App.Database.GetUserDictionary("HomeStore");
                string ProcesstoSearch = "";
                // A missing or blank HomeStore gives an empty search location; below it is sent as
                // a single space.
                if (userhomestore == null || string.IsNullOrEmpty(userhomestore.Value) || string.IsNullOrWhiteSpace(userhomestore.Value))
                {
                    ProcesstoSearch = "";
                }
                else
                {
                    ProcesstoSearch = userhomestore.Value;
                }

                // Reused for each row; the loop resets it before splitting, so values from one row
                // never carry over to the next.
                string[] QtyAndLocation = new string[2] { "", "" };
                bool IsWarehouseItem = false;

                // Session fields come from a fresh profile read here rather than from UserObj.
                userdetails = App.Database.GetCurrentUserDetails();
                // Local copy of the thumbnail base path; it hides the field of the same name.
                string itemimgurl = "https://portal.example/catalogImages/DETAIL_PAGE/";

                var orderinfo = App.Database.GetOrderHeader();
                // The user name is first and last name joined with no separator, unlike the
                // "Last,First" form of the page-load request. WorkOrder and ShipToID fall back to
                // a single space when blank, Query_Opt is fixed at "3", and both catalog
                // checkboxes are always "TRUE".
                var searchObject = new SearchBO()
                {
                    Session_USERID = userdetails.UserID,
                    Session_BUSUNIT = userdetails.BusinessUnit,
                    Make = "",
                    Model = "",
                    AssetId = "",
                    Catagorylist = new List<string>(),
                    SupplierIdList = new List<string>(),
                    ManufacturerList = new List<string>(),
                    AGENTUSERBU = userdetails.Session_AGENTUSERBU,
                    AGENTUSERID = userdetails.Session_AGENTUSERID,
                    Session_SDIEMP = userdetails.Session_SDIEMP,
                    
                    Session_UserName = userdetails.FirstName + userdetails.LastName,
                    CurrentPage_URL = "",
                    Session_SDICAT = userdetails.Session_SDICAT,
                    Session_CplusDB = userdetails.Session_CplusDB,
                    Session_CplusDbSQL = userdetails.Session_CplusDbSQL,
                    Session_SEARCH3M = userdetails.Session_SEARCH3M,
                    Session_SEARCHORONASCO = userdetails.Session_SEARCHORONASCO,
                    Session_SEARCHMSC = userdetails.Session_SEARCHMSC,
                    Session_SEARCHCAPP = userdetails.Session_SEARCHCAPP,
                    Session_SEARCHIMP = userdetails.Session_SEARCHIMP,
                    Session_SEARCHSTAUFFER = userdetails.Session_SEARCHSTAUFFER,
                    Session_CARTTAXEXMPTFLAG = userdetails.Session_CARTTAXEXMPTFLAG,
                    Session_SearchQuery = searchvalue,
                    Session_AMAZONSEARCH = userdetails.Session_AMAZONSEARCH,
                    SearchValue = searchvalue,
                    Query_Key = searchvalue,
                    Query_SITE = userdetails.SiteName,
                    Query_USERID = userdetails.UserID,
                    Query_Opt = "3",
                    chbCat = "TRUE",
                    Session_USESOLRSEARCH = userdetails.Session_USESOLRSEARCH,
                    chbNonCat = "TRUE",
                    WorkOrder = orderinfo != null && !string.IsNullOrWhiteSpace(orderinfo.WorkOrder) ? orderinfo.WorkOrder : " ",
                    ShipToID = (!string.IsNullOrWhiteSpace(ProcesstoSearch)) ? ProcesstoSearch : " ",
                    
                    UserId = userdetails.UserID,
                    Location = userdetails.UserState,
                    IsSupplierSearch = true,
                    suppliersuggestion = false,

                };
                // priority_cd is "Y" only when the order header has a work-order priority; no
                // header or a blank priority gives "N".
                var holdorders = App.Database.GetOrderHeader();
                if (holdorders != null)
                {
                    if (!string.IsNullOrWhiteSpace(holdorders.WOPriority))
                    {
                        searchObject.priority_cd = "Y";
                    }
                    else
                        searchObject.priority_cd = "N";
                }
                else
                    searchObject.priority_cd = "N";

                // The Trade setting becomes the search category, or a single space when it is
                // missing or blank.
                var getTraddetails = App.Database.GetUserDictionary("Trade");
                if (getTraddetails == null || string.IsNullOrWhiteSpace(getTraddetails.Value))
                {
                    searchObject.category = " ";
                }
                else
                {
                    searchObject.category = getTraddetails.Value;
                }
                // Search request for the part number. The reply is either one of the helper's
                // failure markers or a JSON-encoded string that holds a serialized DataSet.
                string APIresponse = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_Page_Load, searchObject,APIType.GARDETRASecure, true);
                // These three literal strings are the failure markers returned by the API helper.
                // Any other reply is treated as a service answer.
                if ((APIresponse != "Server Error" && APIresponse != "Internet Error") && (APIresponse != "Error"))
                {
                    // An error_description reply shows an alert, but processing still goes on to
                    // the token check and parse below.
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        var errorJson = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(errorJson["error_description"]), AppResources.Ok);
                    }

                    // An expired token clears the stored user records and goes back to login, and
                    // no results are built.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("///LoginScreen");
                    }
                    else
                    {
                        // The reply is decoded to text first and then parsed as a DataSet.
                        itemimgurl = "https://portal.example/catalogImages/DETAIL_PAGE/";
                        string outerresult = JsonConvert.DeserializeObject<string>(APIresponse);
                        DataSet resultset = JsonConvert.DeserializeObject<DataSet>(outerresult);

                        var config = App.Database.GetManufacturerList();
                        // Default empty table used when the reply has no SearchItemTable.
                        DataTable dt = new DataTable("SearchTable");
                        if (resultset.Tables.Contains("SearchItemTable"))
                        {
                            // Keeps rows whose price text does not contain "price", where either
                            // the standard part number matches (and is not "na") or the
                            // manufacturer part number matches, ignoring case. With no match an
                            // empty table is used, because CopyToDataTable would throw on an empty
                            // sequence.
                            dt = resultset.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price") && (x.Field<string>("mfg_part_std").ToLower() == mfg_part_std.ToLower() && x.Field<string>("mfg_part_std").ToLower() != "na" || x.Field<string>("manfPartNumber").ToLower() == mfgpartnumber.ToLower())).Count() > 0 ? resultset.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price") && (x.Field<string>("mfg_part_std").ToLower() == mfg_part_std.ToLower() && x.Field<string>("mfg_part_std").ToLower() != "na" || x.Field<string>("manfPartNumber").ToLower() == mfgpartnumber.ToLower())).CopyToDataTable() : new DataTable();
                        }
                        // Reset before the row loop as well as inside it.
                        QtyAndLocation = new string[2] { "", "" };
                        IsWarehouseItem = false;
                        if (dt != null)
                        {
                            // ForEach runs the row mapping for every filtered row, in table order.
                            dt.AsEnumerable().ForEach(drow =>
                            {
                                QtyAndLocation = new string[2] { "", "" };
                                if (drow["actual_qty"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(drow["actual_qty"].ToString()))
                                {
                                    // actual_qty holds caret-separated parts; the first part is
                                    // the on-hand quantity. For example, "12^A-04" gives 12 and
                                    // location A-04.
                                    QtyAndLocation = drow["actual_qty"].ToString().Split('^');
                                    // Split returns at least one element, so the first part is
                                    // always written back into CustomColQOH, which later drives
                                    // QuantityonHand and IsInfo.
                                    if (QtyAndLocation.Count() > 0)
                                    {
                                        drow["CustomColQOH"] = QtyAndLocation[0];
                                    }
                                }
                                // Reset per row so one warehouse row does not mark the rows after
                                // it.
                                IsWarehouseItem = false;
                                if (drow["vendor_id"] != DBNull.Value)
                                {
                                    // Only this vendor id marks a warehouse item; such items can
                                    // be added to the cart only when the order header has a
                                    // ShipTo.
                                    IsWarehouseItem = drow["vendor_id"].ToString() == "W999999999";
                                }
                                // Image rules: an empty file name gives the placeholder; a full
                                // http URL is used with its query string removed; a relative name
                                // is joined to the portal base path.
                                searchresultlist.Add(new SearchListBO
                                {
                                    ImgUrl = !(drow["ThumbnailImagefile"].ToString().Trim() != "") ? "zenrilin_default" : (drow["ThumbnailImagefile"].ToString().Contains("http")) ? (drow["ThumbnailImagefile"].ToString().Contains("?")) ? drow["ThumbnailImagefile"].ToString().Substring(0, (drow["ThumbnailImagefile"].ToString().IndexOf('?'))) : drow["ThumbnailImagefile"].ToString() : itemimgurl + drow["ThumbnailImagefile"].ToString().Replace(@"\", @"/"),
                                    VendorLogo = "https://portal.example/ZEUSWM/Images/SupplierLogo/" + drow["vendor_id"] + ".png",
                                    SupplierId = (drow["vendor_id"] != null ? Convert.ToString(drow["vendor_id"]) : ""),
                                    BasePrice = (drow["ItemPrice"] != null ? Double.TryParse(drow["ItemPrice"].ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double itempriceval) ? Convert.ToDouble(drow["ItemPrice"], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0 : 0),
                                    VendorLogoVisible = userdetails.UserType.Contains("GARDETRA") ? drow["CatlgOrNotCatlg"].ToString() != "NA" ? true : false : false,
                                    AddToCartBtnEnabled = IsWarehouseItem ? !string.IsNullOrWhiteSpace(App.Database.GetOrderHeader()?.ShipTo) : true,
                                    ItemId = drow["customerPartnumber"].ToString(),
                                    WarehouseLogoVisible = IsWarehouseItem,
                                    ItemAttributeId = drow["clientPartNumber"].ToString(),
                                    CatalogDesc = !drow["ExtndDesc"].ToString().Contains("\\N") ? (drow["ExtndDesc"].ToString().Replace("+", "")) : "None",
                                    ShortDesc = !drow["Description"].ToString().Contains("\\N") ? (drow["Description"].ToString().Replace("+", "")) : "None",
                                    ExtDesc = !drow["ExtndDesc"].ToString().Contains("\\N") ? (drow["ExtndDesc"].ToString().Replace("+", "")) : "None",
                                    UNSPSCCat = drow["UNSPSCCategory"].ToString(),
                                    UNSPSC = drow["UNSPSC"].ToString(),
                                    Supplier = drow["supplierName"].ToString(),
                                    Category = drow["CategoryName"].ToString(),
                                    package_qty = drow["package_qty"].ToString(),
                                    Core_Charge = drow["core_charges"].ToString(),
                                    Variable_Pricing = drow["variable_pricing"].ToString(),
                                    Form = drow["form"].ToString(),
                                    QuantityonHand = !System.Convert.IsDBNull(drow["CustomColQOH"]) ? Convert.ToDouble(drow["CustomColQOH"]) : 0,
                                    Quantity = Double.TryParse(drow["min_order_qty"].ToString(), out double minOrderQty) ? minOrderQty : 1,
                                    
                                    min_order_qty = minOrderQty,
                                    UOM = !Convert.IsDBNull(drow["UOM"]) ? drow["UOM"].ToString() : "-",

                                    MFGPartNumber = string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["CustomColItemID"].ToString() : drow["manfPartNumber"].ToString(),
                                    mfg_part_std = drow["mfg_part_std"].ToString(),
                                    mfg_part_edesc = drow["mfg_part_edesc"].ToString(),
                                    Manufacturer = drow["manufacturer"].ToString(),
                                    Mfg_std = drow["mfg_std"].ToString(),
                                    IsFav = App.Database.IsFavItem(Convert.ToString(drow["manufacturer"]), drow["manfPartNumber"].ToString(), Convert.ToString(drow["vendor_id"]), Convert.ToString(drow["customerPartnumber"])),
                                    Favicon = App.Database.IsFavItem(Convert.ToString(drow["manufacturer"]), drow["manfPartNumber"].ToString(), Convert.ToString(drow["vendor_id"]), Convert.ToString(drow["customerPartnumber"])) ? "filled_heart" : "empty_heart",
                                    IsCatDesc = true,
                                    IsClientDesc = false,
                                    IsStoreRoomItem = !Convert.IsDBNull(drow["CatlgOrNotCatlg"]) ? (drow["CatlgOrNotCatlg"].ToString() == "NA" ? true : false) : false,
                                    IsInfo = (!Convert.IsDBNull(drow["CustomColQOH"])) && drow["CustomColQOH"].ToString() != "0" ? false : true,
                                    Attribute = drow["AttributeValue"].ToString(),
                                    AttributeName = drow["AttributeName"].ToString(),
                                    ShippingSpecs = Convert.IsDBNull(drow["ships_within"]) ? "" : drow["ships_within"].ToString().Contains("N") ? DateTime.Now.AddDays(5).ToString("MM/dd/yyyy") : DateTime.Now.AddDays(CalculateDays(drow["ships_within"].ToString())).ToString("MM/dd/yyyy"),
                                    ClientDesc = !drow["clientDesc"].ToString().Contains("\\N") ? (drow["clientDesc"].ToString().Replace("+", "")) : "None",
                                    SAP_Article_Number = (!drow["customer_part_number_woprefix"].ToString().Contains("\\N") && !string.IsNullOrWhiteSpace(Convert.ToString(drow["customer_part_number_woprefix"]))) ? drow["customer_part_number_woprefix"].ToString() : "-",
                                    SupplierPartNumber = !Convert.IsDBNull(drow["supplier_part_number"]) ? drow["supplier_part_number"].ToString() : "",
                                    ActualQty = QtyAndLocation[0],
                                    ItemLocation = QtyAndLocation.Length > 1 ? QtyAndLocation[1] : "",

                                });
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing column in the row mapping, is logged and the
                // rows built so far are returned.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }

            // Sorted from low to high BasePrice, so rows whose price could not be read sort first
            // with 0.
            return new ObservableCollection<SearchListBO>(searchresultlist.OrderBy(x => x.BasePrice).ToList());
        }

        #endregion

        /// <summary>
        /// Uploads a user-chosen photo as an alternate image for the image currently shown in the
        /// carousel (ImageCarouselList at Position).
        /// </summary>
        public async void EditImageTapped(CatItemDetailsBO item)
        {
            // The helper runs the camera, photo or file pick chosen from the action sheet below.
            var ImageHelper = new ImageUploadHelper();
            try
            {
                // The page is dimmed while the popup is open, more on iOS (0.2) than on other
                // platforms (0.5).
                if (Device.RuntimePlatform == "iOS")
                {
                    Opacity = 0.2;
                }
                else
                {
                    Opacity = 0.5;
                }

                // The popup's result is matched as text; any result containing "ok" in any letter
                // case goes on to the source choice.
                var result = await Shell.Current.Navigation.ShowPopupAsync(new AlternateImageRequriedPopup());
                Opacity = 1.0;
                if (result.ToString().ToLower().Contains("ok"))
                {
                    // FilePath is cleared first so that a cancelled or failed pick skips the
                    // upload below.
                    FilePath = null;
                    // Offers camera, photos or storage as sources. Cancel is also a possible
                    // answer and is passed to the helper as given.
                    var actionSheetResult = await Xamarin.Forms.Shell.Current.DisplayActionSheet
                        (AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);




                    // A null result or a result without an image leaves FilePath null, which skips
                    // the upload.
                    var imgObj = await ImageHelper.ImageAction(actionSheetResult);
                    if (imgObj != null && imgObj.Image != null)
                    {
                        Image = imgObj.Image;
                        ImageByteCode = imgObj.ImageByteCode;
                        FilePath = imgObj.FilePath;
                        // Names that do not end in .jpg, .jpeg or .png get a .jpg extension in
                        // place of the part after the first dot; for example "IMG_1.heic" becomes
                        // "IMG_1.jpg".
                        FileName = (Path.GetFileName(FilePath).ToLower().EndsWith(".jpg") || Path.GetFileName(FilePath).ToLower().EndsWith(".jpeg") || Path.GetFileName(FilePath).ToLower().EndsWith(".png")) ? Path.GetFileName(FilePath) : Path.GetFileName(FilePath).Split('.')[0] + ".jpg";
                    }

                    if (FilePath != null)
                    {
                        await progressBar.ShowProgressBar();
                        var existingImgUrl = ImageCarouselList.AsEnumerable().ElementAt(Position);

                        // The image shown at Position is sent as Existing_Img_Url. The employee
                        // name is sent as "First,Last", the reverse of the page-load request, and
                        // the part fields come from the item bound to the command.
                        string res = await APIHelper.CallAPIAsync(moduleNames.ItemDetailNew, methodNames.UploadAlternativeItemImage, new AlternateItemImageBO()
                        {
                            Employee_ID = UserObj.UserID,
                            Employee_Name = UserObj.FirstName + "," + UserObj.LastName,
                            Employee_Email = UserObj.EmailAddress,
                            BU = UserObj.BusinessUnit,
                            ImageBytes = ImageByteCode,
                            ImageName = FileName,
                            VNDR_ITM_ID = item.ItemID,
                            Supplier_Name = item.SupplierName,
                            Supplier_PartNo = item.SupplierPartNumber,
                            Manufacturer = item.Manufacturer,
                            MFG_VNDR_ITM_ID = item.MFGPartNumber,
                            Existing_Img_Url = ImageCarouselList.AsEnumerable().ElementAt(Position)

                        },APIType.GARDETRASecure, true);
                        // The overlay is hidden before the outcome is reported, so both the
                        // success and the error messages show with it closed.
                        await progressBar.HideProgressBar();
                        // Any reply containing "success" in any letter case counts as uploaded.
                        if (!string.IsNullOrWhiteSpace(res) && res.ToLower().Contains("success"))
                        {
                            
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.UploadSuccess);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                // Only the Android-style 0.5 dimming is undone here; an exception while the iOS
                // value 0.2 is set leaves the page at that opacity.
                if (Opacity == 0.5)
                {
                    Opacity = 1.0;
                }
            }
        }

        /// <summary>
        /// Back command: when the page was opened from search results, it sends the final favourite
        /// state to the opener and then pops the page. The empty catch means the pop still runs
        /// even if the callback throws.
        /// </summary>
        public void OnBackTapped()
        {
            try
            {
                // Screens opened from search results are told the final favourite state through
                // Isfav before the page is popped.
                if (FromSearchResults)
                {
                    Isfav(this, IsFav);
                }
            }
            catch (Exception) { }
            Shell.Current.Navigation.PopAsync();
        }

        /// <summary>
        /// Loads the item, fills every header and detail field, then selects the Also Fits tab and
        /// builds the alternate parts. A missing reply or any exception pops the page.
        /// </summary>
        public async void PageLoadAPI()
        {
            try
            {
                // Full opacity and the overlay are set before the first service call.
                Opacity = 1.0;
                await progressBar.ShowProgressBar();

                // A placeholder detail object keeps CatDetailsObj set while the reply is awaited;
                // the success path replaces it with a filled one.
                CatItemDetailsObj.CatDetailsObj = new CatDetailsBO();

                // Non-catalog pages skip straight to the tail below, which still selects Also Fits
                // and binds alternate parts from the unfilled detail object.
                if (ItemType == "Catalog")
                {
                    string PagePLoadAPiResponse = await APIHelper.CallAPIAsync(moduleNames.ItemDetailNew, methodNames.ItemDetailNew_Page_Load, PageLoadBO,APIType.SDIAPI, true);

                    // A reply without "ItemData" counts as a failure; the page is popped, but the
                    // code after this block still runs.
                    if (PagePLoadAPiResponse == null || !PagePLoadAPiResponse.Contains("ItemData"))
                    {
                        await progressBar.HideProgressBar();
                        Opacity = 1.0;
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgainLater);
                        await Shell.Current.Navigation.PopAsync();
                    }
                    else
                    {
                        // The reply is a JSON string that holds JSON, so it is decoded twice.
                        var UnEscapedResult = (string)JsonConvert.DeserializeObject(PagePLoadAPiResponse);
                        // Null members in the JSON are skipped, so the response object's own
                        // defaults stay in place.
                        ResponseObj = JsonConvert.DeserializeObject<ItemDetailsResponseBO>(UnEscapedResult, new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        });
                        // When the header is missing, each header field shows "-".
                        if (ResponseObj != null && ResponseObj.HeaderDetails.Count != 0)
                        {
                            CatItemDetailsObj.Noun = CheckNullString(ResponseObj.HeaderDetails[0].IM_NOUN);
                            CatItemDetailsObj.ItemGroup = CheckNullString(ResponseObj.HeaderDetails[0].INV_ITEM_GROUP);
                            CatItemDetailsObj.Modifiers = CheckNullString(ResponseObj.HeaderDetails[0].IM_MODIFIER);
                            CatItemDetailsObj.ItemType = CheckNullString(ResponseObj.HeaderDetails[0].INV_ITEM_TYPE);
                            CatItemDetailsObj.Category = CheckNullString(ResponseObj.HeaderDetails[0].CATEGORY_ID);
                        }
                        else
                        {
                            CatItemDetailsObj.Noun = "-";
                            CatItemDetailsObj.ItemGroup = "-";
                            CatItemDetailsObj.Modifiers = "-";
                            CatItemDetailsObj.ItemType = "-";
                            CatItemDetailsObj.Category = "-";
                        }

                        // Quantity text, truck flag and crib flag parsed from actual_qty below.
                        // When actual_qty is blank they stay null and false.
                        string QtyClnd = null;
                        bool IsTruckStk = false;
                        bool IsCribHon = false;
                        string[] QtyAndLocation = new string[2] { "", "" };
                        if (ResponseObj.ItemData != null && ResponseObj.ItemData.Count > 0)
                        {
                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].ThumbImageList) && ResponseObj.ItemData[0].ThumbImageList.ToLower().Contains("http"))
                            {
                                // ThumbImageList is itself a JSON array of image URLs; without an
                                // "http" in it, only the placeholder is shown.
                                ImageCarouselList = new ObservableCollection<string>(JsonConvert.DeserializeObject<ObservableCollection<string>>(ResponseObj.ItemData[0].ThumbImageList));
                            }
                            else
                            {
                                ImageCarouselList = new ObservableCollection<string> { "zenrilin_default" };
                            }

                            // Counter text is one-based. For example, Position 0 with 3 images
                            // gives "1/3".
                            ImageCount = (Position + 1).ToString() + "/" + ImageCarouselList.Count.ToString();
                            IsImageCountVisible = ImageCarouselList.Count > 1;
                            // The equivalent-parts section starts hidden for each loaded item.
                            IsEquivalentPartsVisible = false;

                            //Parts
                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].alternate_parts))
                            {
                                CatItemDetailsObj.AlternateParts = JsonConvert.DeserializeObject<ObservableCollection<RecommendedItems>>(ResponseObj.ItemData[0].alternate_parts);
                                foreach (var item in CatItemDetailsObj.AlternateParts)
                                {
                                    item.GoToCatItemViewCmd = new Command<RecommendedItems>(NavigateToItemDetailsPage);
                                }
                            }
                            else
                            {
                                CatItemDetailsObj.AlternateParts = new ObservableCollection<RecommendedItems>();
                            }

                            // An alsoFits value containing "error" is ignored, so the collection
                            // keeps the empty list made in the constructor.
                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].alsoFits) && !ResponseObj.ItemData[0].alsoFits.ToLower().Contains("error"))
                            {
                                AlsoFitsCollection = new ObservableCollection<AlsoFitBO>(JsonConvert.DeserializeObject<List<AlsoFitBO>>(ResponseObj.ItemData[0].alsoFits));
                            }

                            // The Also Fits spinner stops whether or not any entries came back.
                            AlsoFitsLoaderVisible = false;

                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].actual_qty?.ToString()))
                            {
                                if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].actual_qty?.ToString()))
                                {
                                    // actual_qty is "qty^location^flag". The third part "t" marks
                                    // truck stock and "c" marks crib stock; any other or missing
                                    // flag sets neither.
                                    QtyAndLocation = ResponseObj.ItemData[0].actual_qty.ToString().Split('^');
                                    if (QtyAndLocation.Count() > 0)
                                    {
                                        QtyClnd = QtyAndLocation[0];
                                        // For example, "5^B-12^t" gives quantity 5, location B-12
                                        // and truck stock; "5^B-12" sets neither flag because it
                                        // has no third part.
                                        IsTruckStk = QtyAndLocation.Count() > 2 ? QtyAndLocation[2].ToLower() == "t" ? true : false : false;
                                        IsCribHon = QtyAndLocation.Count() > 2 ? QtyAndLocation[2].ToLower() == "c" ? true : false : false;
                                    }
                                }
                            }

                            string Shipsby;
                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].ships_within))
                            {
                                // A ships_within value containing "N" means 5 calendar days;
                                // otherwise working days come from CalculateDays.
                                Shipsby = ResponseObj.ItemData[0].ships_within.ToString().Contains("N") ? DateTime.Now.AddDays(5).ToString("MM/dd/yyyy") : DateTime.Now.AddDays(CalculateDays(Convert.ToString(ResponseObj.ItemData[0].ships_within))).ToString("MM/dd/yyyy");
                            }
                            else
                            {
                                Shipsby = "";
                            }
                            // The ships-by date text is kept for the heading below.
                            string shipsbyvalue = Shipsby;
                            var shipsby = false;
                            // A blank or "0" quantity switches the heading from the available
                            // quantity to a ships-by date.
                            if (!string.IsNullOrWhiteSpace(QtyClnd) && (QtyClnd?.ToString() != "0"))
                            {
                                shipsby = false;
                            }
                            else
                                shipsby = true;
                            // Compares the vendor id with the fixed warehouse id. The result
                            // drives the warehouse logo and whether the available quantity is
                            // shown.
                            var isWarehouseVendor = false;
                            if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].vendor_id))
                            {
                                isWarehouseVendor = ResponseObj.ItemData[0].vendor_id.ToString() == "W999999999";
                            }
                            // The location is the second caret part, or empty when there is none.
                            CatItemDetailsObj.ItemLocation = QtyAndLocation.Length > 1 ? QtyAndLocation[1] : "";
                            // Set for every loaded catalog item; the quantity checks in
                            // Select_SupplierTapped still decide whether anything is added.
                            AddToCartBtnEnabled = true;
                            // For example, a blank quantity with ships_within "3", loaded on a
                            // Monday, shows the Ships-by label followed by Thursday's date.
                            QtyAvailableHeading = shipsby ? AppResources.Shipsby + " " + shipsbyvalue : AppResources.ItemDetQtyAvailable + ":";
                            // A new attribute list for each load; both attribute branches below
                            // add to it.
                            CatItemDetailsObj.Attributes = new ObservableCollection<AttributeNameValuePair>();
                            // Attributes are parsed here only when the page was not opened from
                            // search results; the FromSearchResults case parses them again further
                            // down, after the truck-stock flags are set.
                            if (!FromSearchResults)
                            {
                                // On this path ShippingSpecs does not use the "N" rule of the
                                // heading: a non-numeric ships_within, including one with "N",
                                // counts as 5 working days through CalculateDays.
                                ShippingSpecs = DateTime.Now.AddDays(CalculateDays(ResponseObj.ItemData[0].ships_within)).ToString("MM/dd/yyyy");
                                if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].AttributeName) && !string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].AttributeValue))
                                {
                                    // Names and values are parallel '|' lists matched by position.
                                    // An attribute named "form" (in any letter case) hides the
                                    // favourite icon.
                                    var attributenamelist = ResponseObj.ItemData[0].AttributeName.TrimStart().Split('|');
                                    var attributenamevalue = ResponseObj.ItemData[0].AttributeValue.Split('|');
                                    FavIconVisible = !attributenamelist.Contains("form", StringComparer.InvariantCultureIgnoreCase);

                                    // Each name is paired with the value at the same index, both
                                    // trimmed. For example, names "Color|Size" with values
                                    // "Red|10" give Color=Red and Size=10.
                                    for (int index = 0; index < attributenamelist.Length; index++)
                                    {
                                        CatItemDetailsObj.Attributes.Add(new AttributeNameValuePair() { AttributeName = attributenamelist[index].TrimStart().TrimEnd(), AttributeValue = attributenamevalue[index].TrimStart().TrimEnd() });
                                    }
                                }
                                else
                                    FavIconVisible = true;
                            }
                            // Truck-stock items cannot be added to the cart or marked as a
                            // favourite.
                            addtocartVisible = !IsTruckStk; 
                            FavIconVisible = !IsTruckStk && FavIconVisible;
                            // The add or update button shows when either adding or saving changes
                            // is allowed.
                            ShowAddOrUpdateButton = addtocartVisible || SaveChangesVisible;
                            // Replaces the placeholder made at the top of the load with the object
                            // filled below.
                            CatItemDetailsObj.CatDetailsObj = new CatDetailsBO();
                            // kit_components shows a single space when kit_comp is missing or
                            // blank.
                            CatItemDetailsObj.kit_components = CheckNullString(ResponseObj.ItemData[0].kit_comp) == "-" ? " " : ResponseObj.ItemData[0].kit_comp;
                            // Product description and features both take the item description.
                            CatItemDetailsObj.CatDetailsObj.ProductDescription = CheckNullString(ResponseObj.ItemData[0].description);
                            CatItemDetailsObj.CatDetailsObj.Features = CheckNullString(ResponseObj.ItemData[0].description);
                            CatItemDetailsObj.CatDetailsObj.ItemID = CheckNullString(ResponseObj.ItemData[0].clientPartNumber);
                            CatItemDetailsObj.CatDetailsObj.MfgPartNo = CheckNullString(ResponseObj.ItemData[0].manfPartnumber);
                            CatItemDetailsObj.CatDetailsObj.MfgName = CheckNullString(ResponseObj.ItemData[0].manufacturer);
                            // A quantity passed in by the caller, such as from the cart, takes
                            // priority over the minimum order quantity.
                            if (Quantity > 0)
                                CatItemDetailsObj.CatDetailsObj.OrderQty = Convert.ToString(Quantity);
                            else
                                CatItemDetailsObj.CatDetailsObj.OrderQty = Convert.ToInt32(ResponseObj.ItemData[0].min_order_qty).ToString();
                            // When the ships-by heading is shown, the quantity shown is a single
                            // space instead of a number.
                            CatItemDetailsObj.CatDetailsObj.QtyAvailable = shipsby ? " " : ((String.IsNullOrWhiteSpace(QtyClnd))) ? "0" : Convert.ToString(QtyClnd);
                            // Mirrors the warehouse test into the bindable flag.
                            WarehouseLogoVisible = isWarehouseVendor;
                            // The available quantity is shown only for warehouse-vendor items that
                            // are not crib stock.
                            QuantityAvailableVisible = isWarehouseVendor && !IsCribHon ? true : false;                            
                            // Flags mirrored into bindable properties. IsTruckStock also makes
                            // Select_SupplierTapped return at once.
                            IsTruckStock = IsTruckStk;
                            IsCrib = IsCribHon;
                            // Search-results path. It parses attributes after the truck-stock rule
                            // has been applied, and here FavIconVisible is set from the attribute
                            // names alone; with no attributes it keeps the value set above.
                            if (FromSearchResults)
                            {
                                if (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].AttributeName) && !string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].AttributeValue))
                                {
                                    var attributenamelist = ResponseObj.ItemData[0].AttributeName.Trim().Split('|');
                                    var attributenamevalue = ResponseObj.ItemData[0].AttributeValue.Split('|');
                                    FavIconVisible = !attributenamelist.Contains("form", StringComparer.InvariantCultureIgnoreCase);

                                    for (int index = 0; index < attributenamelist.Length; index++)
                                    {
                                        CatItemDetailsObj.Attributes.Add(new AttributeNameValuePair() { AttributeName = attributenamelist[index].TrimStart().TrimEnd(), AttributeValue = attributenamevalue[index].TrimStart().TrimEnd() });
                                    }
                                }
                            }
                            if (CatItemDetailsObj.Attributes != null)
                            {
                                // Items with a charger or battery attribute use the minimum order
                                // quantity as their available quantity, which limits the cart
                                // checks to that amount.
                                CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable = CatItemDetailsObj.Attributes.Any(attr => !string.IsNullOrWhiteSpace(attr.AttributeValue) && (attr.AttributeValue.ToLower().Contains("charger") || attr.AttributeValue.ToLower().Contains("battery"))) ? Convert.ToString(ResponseObj.ItemData[0].min_order_qty) : CatItemDetailsObj.CatDetailsObj.QtyAvailable;
                                // QuantPickerEnabled is false only when a single attribute value
                                // contains "form" together with "charger" or "battery"; otherwise
                                // the quantity picker stays enabled.
                                QuantPickerEnabled = !CatItemDetailsObj.Attributes.Any(attr => !string.IsNullOrWhiteSpace(attr.AttributeValue) && (attr.AttributeValue.ToLower().Contains("charger") || attr.AttributeValue.ToLower().Contains("battery")) && attr.AttributeValue.ToLower().Contains("form")) ? true : false;
                            }
                            // The line type follows ItemType. Only catalog items reach this point,
                            // so the type is CatalogItem here.
                            CatItemDetailsObj.LineItemTypeString = ItemType;
                            CatItemDetailsObj.LineItemType = ItemType.ToLower() == "catalog" ? LineItemType.CatalogItem : LineItemType.NonCatItem;
                            // CatItemDetailsObj.ItemID, used by the cart and favourite lookups,
                            // comes from customerPartnumber rather than from the ItemId passed in.
                            CatItemDetailsObj.ItemID = CheckNullString(ResponseObj.ItemData[0].customerPartnumber);
                            // The minimum order quantity is kept both as a number and as text.
                            CatItemDetailsObj.min_order_qty = ResponseObj.ItemData[0].min_order_qty;
                            CatItemDetailsObj.min_order_qty_text = Convert.ToString(CatItemDetailsObj.min_order_qty);

                            // The first carousel entry, which may be the placeholder, becomes the
                            // image stored with cart lines.
                            CatItemDetailsObj.ItemImage = ImageCarouselList.FirstOrDefault();
                            // The id without prefix is what DeleteFavItem uses for catalog items.
                            CatItemDetailsObj.ItemID_Without_Prefix = CheckNullString(ResponseObj.ItemData[0].customerPartnumber_CatalogZero);
                            CatItemDetailsObj.Manufacturer = CheckNullString(ResponseObj.ItemData[0].manufacturer);
                            CatItemDetailsObj.Description = CheckNullString(ResponseObj.ItemData[0].description);
                            CatItemDetailsObj.Mg_part_edesc = CheckNullString(ResponseObj.ItemData[0].mfg_part_edesc);
                            // An extended description that is missing or exactly "\N" shows
                            // "None".
                            CatItemDetailsObj.ExtDescription = (CheckNullString(ResponseObj.ItemData[0].ExtndDesc) == "-" || CheckNullString(ResponseObj.ItemData[0].ExtndDesc) == "\\N") ? "None" : CheckNullString(ResponseObj.ItemData[0].ExtndDesc);
                            CatItemDetailsObj.Client = CheckNullString(ResponseObj.ItemData[0].clientDesc);
                            // The catalog path and quantity fields read the first entry of
                            // ItemCatalogPath and QuantityAvail.
                            CatItemDetailsObj.CatalogPath = CheckNullString(ResponseObj.ItemCatalogPath[0].ItemCatalogPath);
                            // UOM, part number, UNSPSC, supplier name, package quantity and
                            // alternate part text all fall back to "-" when blank;
                            // BindAlternateParts treats that "-" as no value.
                            CatItemDetailsObj.UOM = CheckNullString(ResponseObj.ItemData[0].UOM);
                            CatItemDetailsObj.MFGPartNumber = CheckNullString(ResponseObj.ItemData[0].manfPartnumber);
                            CatItemDetailsObj.UNSPSC = CheckNullString(ResponseObj.ItemData[0].UNSPSC);
                            CatItemDetailsObj.SupplierName = CheckNullString(ResponseObj.ItemData[0].supplierName);
                            CatItemDetailsObj.PackageQty = CheckNullString(ResponseObj.ItemData[0].package_qty);
                            CatItemDetailsObj.alt_part_number = CheckNullString(ResponseObj.ItemData[0].alt_part_number);
                            // The SAP number is "-" when blank or when it contains "\N" in any
                            // letter case.
                            CatItemDetailsObj.SAP_Article_Number = (string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].customer_part_number_woprefix)) ? "-" : ResponseObj.ItemData[0].customer_part_number_woprefix.ToUpper().Contains("\\N") ? "-" : ResponseObj.ItemData[0].customer_part_number_woprefix;
                            CatItemDetailsObj.SupplierPartNumber = CheckNullString(ResponseObj.ItemData[0].supplier_part_number);
                            // IsShipsByVisible is true only for a blank quantity. Unlike the
                            // heading rule above, a quantity of "0" does not set it.
                            CatItemDetailsObj.IsShipsByVisible = string.IsNullOrWhiteSpace(QtyClnd) ? true : false;
                            // Same ships-by rule as the heading: 5 calendar days for a value
                            // containing "N", otherwise CalculateDays working days, and empty when
                            // ships_within is blank.
                            CatItemDetailsObj.ShippingSpecs = (!string.IsNullOrWhiteSpace(ResponseObj.ItemData[0].ships_within)) ? ResponseObj.ItemData[0].ships_within.ToString().Contains("N") ? DateTime.Now.AddDays(5).ToString("MM/dd/yyyy") : DateTime.Now.AddDays(CalculateDays(Convert.ToString(ResponseObj.ItemData[0].ships_within))).ToString("MM/dd/yyyy") : "";
                            // The price is parsed with the current culture; text that cannot be
                            // read gives 0.
                            CatItemDetailsObj.BasePrice = Double.TryParse(ResponseObj.ItemData[0].notInCatalogPrice, out double Price1) ? Convert.ToDouble(ResponseObj.ItemData[0].notInCatalogPrice) : 0;
                            // Core charge text is kept as given, or "-". AddItemsToLocalDB asks
                            // about core charges only when this text parses as a number, so "-"
                            // never triggers the prompt.
                            CatItemDetailsObj.CoreCharges = CheckNullString(ResponseObj.ItemData[0].CORE_CHARGE);
                            CatItemDetailsObj.VariablePricing = CheckNullString(ResponseObj.ItemData[0].variable_pricing);
                            CatItemDetailsObj.CurrQuantityTotal = CheckNullString(ResponseObj.QuantityAvail[0].QuantityAvail);
                            // A link is kept only when it has a value and contains "http"; any
                            // other value becomes empty, which hides that link below.
                            CatItemDetailsObj.SpecificationsLink = CheckNullString(ResponseObj.ItemData[0].SpecificationsLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].SpecificationsLink.Contains("http")? CheckNullString(ResponseObj.ItemData[0].SpecificationsLink):""): "";
                            CatItemDetailsObj.SpecificationsLink = CheckNullString(ResponseObj.ItemData[0].SpecificationsLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].SpecificationsLink.Contains("http") ? CheckNullString(ResponseObj.ItemData[0].SpecificationsLink) : "") : "";
                            // Each link flag is true only when its link is neither empty nor "-".
                            // For example, a datasheet value "ftp-file" contains no "http",
                            // becomes empty and hides that link.
                            CatItemDetailsObj.IsSpecfLinkVisible = (string.IsNullOrWhiteSpace(CatItemDetailsObj.SpecificationsLink) || CatItemDetailsObj.SpecificationsLink == "-" ? 0 : 1) != 0;                          
                            CatItemDetailsObj.DatasheetLink = CheckNullString(ResponseObj.ItemData[0].DatasheetLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].DatasheetLink.Contains("http")? CheckNullString(ResponseObj.ItemData[0].DatasheetLink):""): "";
                            CatItemDetailsObj.IsDataSheetLinkVisible = ((!string.IsNullOrWhiteSpace(CatItemDetailsObj.DatasheetLink)) && (CatItemDetailsObj.DatasheetLink != "-") ? 1 : 0) != 0;
                            CatItemDetailsObj.InstallationLink = CheckNullString(ResponseObj.ItemData[0].InstallationLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].InstallationLink.Contains("http") ? CheckNullString(ResponseObj.ItemData[0].InstallationLink) : "") : "";
                            CatItemDetailsObj.IsInstallationLinkVisible = ((string.IsNullOrWhiteSpace(CatItemDetailsObj.InstallationLink)) || (CatItemDetailsObj.InstallationLink == "-") ? 0 : 1) != 0;
                            CatItemDetailsObj.MSDSLink = CheckNullString(ResponseObj.ItemData[0].MSDSLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].MSDSLink.Contains("http") ? CheckNullString(ResponseObj.ItemData[0].MSDSLink) : "") : "";
                            CatItemDetailsObj.IsMSDSLinkVisible = ((string.IsNullOrWhiteSpace(CatItemDetailsObj.MSDSLink)) || (CatItemDetailsObj.MSDSLink == "-") ? 0 : 1) != 0;
                            CatItemDetailsObj.PartsDiagramLink = CheckNullString(ResponseObj.ItemData[0].PartsDiagramLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].PartsDiagramLink.Contains("http") ? CheckNullString(ResponseObj.ItemData[0].PartsDiagramLink) : "") : "";
                            CatItemDetailsObj.IsPartsDiagLinkVisible = ((string.IsNullOrWhiteSpace(CatItemDetailsObj.PartsDiagramLink)) || (CatItemDetailsObj.PartsDiagramLink == "-") ? 0 : 1) != 0;
                            CatItemDetailsObj.CADDrawingLink = CheckNullString(ResponseObj.ItemData[0].CADDrawingLink) != "-" ? CheckNullString(ResponseObj.ItemData[0].CADDrawingLink.Contains("http") ? CheckNullString(ResponseObj.ItemData[0].CADDrawingLink) : "") : "";
                            CatItemDetailsObj.IsCADDrawingLinkVisible = ((string.IsNullOrWhiteSpace(CatItemDetailsObj.CADDrawingLink)) || (CatItemDetailsObj.CADDrawingLink == "-") ? 0 : 1) != 0;
                            CatItemDetailsObj.KitItem = CheckNullString(ResponseObj.ItemData[0].kit_Items);
                            // A kit_Items value of "-" (null or blank) gives an empty kit list;
                            // otherwise it is parsed as JSON.
                            CatItemDetailsObj.kit_Item = CatItemDetailsObj.KitItem.Equals("-") ? new List<KitItems>() : (JsonConvert.DeserializeObject<List<KitItems>>(CatItemDetailsObj.KitItem));
                            // IsKit decides whether Select_SupplierTapped adds kit components
                            // instead of opening supplier selection.
                            CatItemDetailsObj.IsKit = ResponseObj.ItemData[0].IsKit;
                        }
                        else
                        {
                            // An empty ItemData list means the item cannot be shown. The short
                            // pause lets the message appear before the page is popped.
                            DependencyService.Get<IMessage>().ShortAlert("The item is currently unavailable.");
                            // The message stays up for 1.5 seconds before the page is popped.
                            await Task.Delay(1500);
                            await Shell.Current.Navigation.PopAsync();
                        }
                        // The favourite state comes from the local database, keyed by the values
                        // passed in at construction, not by the loaded item data.
                        IsFav = App.Database.IsFavItem(Mfgname, Mfgpartno, supplierID, ItemId);
                        // The heart icon follows the lookup: a filled heart for a favourite, an
                        // empty one otherwise.
                        FavIcon = IsFav ? "filled_heart" : "empty_heart";
                        // Manufacture keeps the caller's manufacturer name.
                        Manufacture = Mfgname;
                    }
                }

                // Also reached after the failure and unavailable paths above, which have already
                // popped the page.
                await progressBar.HideProgressBar();
                // Selects Also Fits as the first visible tab once the data is loaded.
                AlsoFitsTapped();
                // BindAlternateParts passes its errors on; they land in the catch below, which
                // pops the page.
                BindAlternateParts();
                Opacity = 1.0;
            }
            catch (Exception e)
            {
                // Any exception, including a parse failure or a missing list entry, logs, shows a
                // long alert and pops the page after a half-second pause.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().LongAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgain);
                await progressBar.HideProgressBar();
                Opacity = 1.0;
                await Task.Delay(500);
                await Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Builds alternate parts from alt_part_number. Entries are separated by '|' and fields by
        /// ','. The order is vendor, item, manufacturer, part number and an optional image. Entries
        /// with fewer than four fields are skipped.
        /// </summary>
        public void BindAlternateParts()
        {
            try
            {
                // "\N" and "-" are treated as no value.
                if (!string.IsNullOrWhiteSpace(CatItemDetailsObj.alt_part_number) && CatItemDetailsObj.alt_part_number.ToLower() != "\\n" && CatItemDetailsObj.alt_part_number.ToLower() != "-")
                {
                    // A new collection on every call, so parts from an earlier bind are dropped.
                    alternateparts = new ObservableCollection<RecommendedItems>();
                    // For example, "V1,I1,M1,P-1|V2,I2,M1,P-2,img" gives two parts; the first gets
                    // the placeholder image because it has only four fields.
                    string[] items = CatItemDetailsObj.alt_part_number.Split('|');
                    if (items.Count() >= 1)
                    {
                        // The stopwatch only times the loop for a console line.
                        Stopwatch stopwatch = new Stopwatch();
                        stopwatch.Start();
                        foreach (var item in items)
                        {
                            string[] val = item.Split(',');
                            if (val.Count() >= 4)
                            {
                                RecommendedItems recommendedItems = new RecommendedItems();
                                recommendedItems.VendorID = val[0];
                                recommendedItems.ItemID = val[1];
                                recommendedItems.MfgName = val[2];
                                recommendedItems.ImgURL = val.Count() > 4 ? val[4] : "zenrilin_default";
                                recommendedItems.MfgPartNum = val[3];
                                recommendedItems.GoToCatItemViewCmd = new Command<RecommendedItems>(NavigateToItemDetailsPage);
                                alternateparts.Add(recommendedItems);
                                // Visibility turns on with the first valid entry. If no entry has
                                // four fields, IsPartsVisible keeps its previous value.
                                IsPartsVisible = true;
                            }
                        }
                        Console.WriteLine($"Time Taken is {stopwatch.Elapsed.TotalSeconds} seconds");
                    }
                    else
                    {
                        IsPartsVisible = false;
                    }
                }
                else
                {
                    IsPartsVisible = false;
                }
            }
            catch (Exception e)
            {

                // Errors go on to the caller; in PageLoadAPI they are logged and the page is
                // popped.
                throw e;
            }
        }

        /// <summary>
        /// Opens an alternate part with IsAlternateParts set, so its page load asks for
        /// alternate-part detail, and then logs a "User Also Bought" event.
        /// </summary>
        public async void NavigateToItemDetailsPage(RecommendedItems ItemObj)
        {
            try
            {
                // IsAlternateParts makes the new page send AlternatePartDetail in its load
                // request.
                CatalogItemDetailsBO CatalogItemParam = new CatalogItemDetailsBO()
                {
                    ItemId = ItemObj.ItemID,
                    Manufacturer = ItemObj.MfgName,
                    SupplierId = ItemObj?.VendorID,
                    MFGPartNumber = ItemObj.MfgPartNum,
                    IsAlternateParts = true
                };
                await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(CatalogItemParam));

                try
                {
                    // Same event shape as the recommended-item entry, with "User Also Bought" as
                    // the activity and the tapped part as vendor and vendor item.
                    var obj = new AppAnalyticsBO()
                    {
                        args = new List<Arg>() {
                                        new Arg(){App=new BOs.App
                                        {
                                            USER_ID = UserObj.UserID,
                                            SOURCE = APPConstants.Source,
                                            SESSION_ID =  Application.Current.Properties.ContainsKey("SESSION_ID")? Application.Current.Properties["SESSION_ID"].ToString() : " ",
                                            USER_ACTIVITY = "User Also Bought",
                                            VENDOR_ID = ItemObj.VendorID,
                                             VENDOR_ITEM_ID =ItemObj.ItemID,
                                            LAST_ITEM_VENDOR_ID =  SrcObj.SupplierId,
                                             LAST_ITEM_VENDOR_ITEM_ID = SrcObj.ItemId,
                                            SOLR_INPUT = "",
                                            SOLR_ITEM_INDEX = "",
                                            SOLR_ITEMS_FOUND = "",
                                            SOLR_SCORE = "",
                                            SOLR_QUERY = "",
                                            ORDER_NO = "",
                                            ISA_WORK_ORDER_NO = orderheaderdetails != null && !string.IsNullOrEmpty(orderheaderdetails.WorkOrder)? orderheaderdetails.WorkOrder :  string.Empty
                                        } }
                                    }
                    };
                    var result = new Task(async () => await App.Database.Analyticsapi(obj));
                    result.RunSynchronously();
                    return;
                }
                catch (Exception e)
                {
                    ExceptionHandling.writeExceptionData(e.ToString(), false);

                }
            }
            catch (Exception e)
            {
                // A navigation failure is only logged; no message is shown.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }


        /// <summary>
        /// Turns a number of working days into calendar days counted from today. Each Saturday or
        /// Sunday found extends the range by one more day. For example, 3 days starting on a
        /// Friday: Saturday and Sunday push the count to 5, so the result is 5 (the following
        /// Wednesday). A non-numeric input counts as 5 working days. Zero or negative input is
        /// returned as is.
        /// </summary>
        public int CalculateDays(string num1)
        {
            // Stays 0 when the conversion below throws.
            int DefaultDays = 0;
            try
            {
                if (!double.TryParse(num1, out double Quantity1))
                {
                    Quantity1 = 5;
                }
                if (Quantity1 > 0)
                {

                    // The loop bound grows as weekend days are found, so each added day is checked
                    // too. For example, 1 day counted on a Friday: Saturday raises the bound to 2,
                    // Sunday to 3, and Monday ends the loop with 3.
                    for (int count = 1; count <= Quantity1; count++)
                    {
                        if (DateTime.Now.AddDays(count).DayOfWeek == DayOfWeek.Saturday || DateTime.Now.AddDays(count).DayOfWeek == DayOfWeek.Sunday)
                        {
                            Quantity1 += 1;
                        }
                    }
                }
                // Convert.ToInt32 rounds a fractional count to the nearest even number, so 2.5
                // becomes 2.
                DefaultDays = Convert.ToInt32(Quantity1);
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
            // Returns 0 when the conversion throws, for example for "NaN", which parses as a
            // double but cannot become an int.
            return DefaultDays;
        }

        /// <summary>
        /// Hides the extended-description sheet; IsExtDescClosed also uses this for back presses.
        /// </summary>
        public void OnCloseSheetTapped()
        {
            ExtDescVisible = false;
        }

        /// <summary>
        /// Shows the extended-description sheet.
        /// </summary>
        public void OnExtDescTapped()
        {
            ExtDescVisible = true;
        }

        /// <summary>
        /// Back handling: the first back press only closes an open extended-description sheet and
        /// returns false to keep the page. Otherwise the caller is told the favourite state, and
        /// true lets the page close.
        /// </summary>
        public bool IsExtDescClosed()
        {
            // An open sheet takes the first back press.
            if (ExtDescVisible)
            {
                OnCloseSheetTapped();
                return false;
            }
            if (FromSearchResults)
            {
                Isfav(this, IsFav);
            }
            return true;
        }
        public async void OnFavIconTapped()
        {
            try
            {
                // Not a favourite: opens the add screen and refreshes the heart from the local
                // database when that screen saves. Already a favourite: asks before removing it.
                if (!IsFav)
                {
                    AddFavItemObj = new AddFavItemScreen(CatItemDetailsObj);
                    await Shell.Current.Navigation.PushAsync(AddFavItemObj);
                    // Subscribes after PushAsync returns. The refresh keys on the loaded item
                    // fields (Manufacturer, MFGPartNumber, SupplierID, ItemID), while the load
                    // used the constructor values.
                    AddFavItemObj.Save += (e, text) =>
                    {
                        IsFav = App.Database.IsFavItem(CatItemDetailsObj.Manufacturer, CatItemDetailsObj.MFGPartNumber, CatItemDetailsObj.SupplierID, CatItemDetailsObj.ItemID);
                        FavIcon = IsFav ? "filled_heart" : "empty_heart";
                    };
                }
                else if (IsFav)
                {
                    var answer = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemoveFavPageAlert, AppResources.Yes, AppResources.No);
                    if (answer)
                    {
                        // On success DeleteFavItem already clears IsFav; the database is read
                        // again so the icon matches what is stored.
                        var x = await DeleteFavItem(CatItemDetailsObj);
                        if (x)
                        {

                            IsFav = App.Database.IsFavItem(CatItemDetailsObj.Manufacturer, CatItemDetailsObj.MFGPartNumber, CatItemDetailsObj.SupplierID, CatItemDetailsObj.ItemID);
                            FavIcon = IsFav ? "filled_heart" : "empty_heart";
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.RemovefromFavpage);
                        }
                        else
                        {
                            // When DeleteFavItem returns false after a server failure, its own
                            // short alert has already shown and this long alert follows it.
                            DependencyService.Get<IMessage>().LongAlert(AppResources.ExternalError);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        /// <summary>
        /// Deletes every matching favourite on the server and then the local record. It returns
        /// true only for a success reply; any other reply or an exception gives false.
        /// </summary>
        public async Task<bool> DeleteFavItem(CatItemDetailsBO obj)
        {
            try
            {
                var userDetails = App.Database.GetCurrentUserDetails();
                string Itemid;
                // Non-catalog items look up their favourite id by manufacturer part number;
                // catalog items use the id without prefix.
                if (obj.LineItemType != LineItemType.NonCatItem)
                {
                    Itemid = obj.ItemID_Without_Prefix;
                }
                else
                {
                    Itemid = App.Database.GetNonCatFavItemID(obj.MFGPartNumber);
                }
                // Every local favourite row matching this item is sent for deletion in one call.
                var input = new { opr_Id = userDetails.UserID, User_buId = userDetails.BusinessUnit, DeleteSeap = (App.Database.GetFavoriteItems(obj.Manufacturer, obj.MFGPartNumber, obj.SupplierID, obj.ItemID).Select(x => new DeleteFavItemIBO { MFG = x.Manufacturer, MFGpartnum = x.MFGPartNum, SupplierId = x.SUPPLIER_ID, ItemId = x.ItemID, ISA_CATALOG_FLAG = x.Isa_Catalog_Flag, ISA_COMMENTS = x.ISA_COMMENTS }).ToList()) };

                // The overlay opens only after the request has been built from the local
                // favourites.
                await progressBar.ShowProgressBar();
                // The local favourite is removed only after the server reply contains "success".
                if (((string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.FavItemMaintenance, methodNames.DeleteMultipleFavItems, input, APIType.GARDETRASecure, true))).ToLower().Contains("success"))
                {
                    // The local row is removed and the heart cleared before the overlay is hidden.
                    App.Database.RemoveFavItem(obj.MFGPartNumber, obj.Manufacturer, obj.SupplierID, obj.ItemID);
                    IsFav = false;
                    FavIcon = "empty_heart";
                    await progressBar.HideProgressBar();
                    return true;
                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The overlay is closed on any failure before it is logged.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
                return false;
            }
        }

        /// <summary>
        /// True only for ASCII digits 0 to 9; an empty string also returns true.
        /// </summary>
        bool IsNumericOnly(string str)
        {
            // Used only after both integer and decimal parsing have failed, to choose the numeric
            // message.
            foreach (var ch in str)
            {
                if (ch < '0' || ch > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Add-to-cart check: adding is allowed when the item is not yet in the cart, when no
        /// availability is known, or when the cart quantity plus the new quantity stays within
        /// availability. For example, 3 in the cart plus 2 more with 5 available gives 5 ≤ 5, so it
        /// is allowed.
        /// </summary>
        public void OnAddToCartTapped()
        {
            try
            {
                // A blank availability parses as 0, but that case is already let through by the
                // blank check below.
                _ = Double.TryParse((string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj?.ItemQtyAvailable) ? "" : CatItemDetailsObj.CatDetailsObj?.ItemQtyAvailable), out double QtyAvailableCheck);
                // The cart line is matched by item id, manufacturer, part number and supplier part
                // number.
                var lineobj = App.Database.GetItem(new OrderLineItemsTable
                {
                    ItemID = CatItemDetailsObj.ItemID,
                    MfgName = CatItemDetailsObj.Manufacturer,
                    MfgPartNo = CatItemDetailsObj.MFGPartNumber,
                    SupplierPartNum = CatItemDetailsObj.SupplierPartNumber,
                });
                //Quantity available check
                if ((lineobj != null && (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable) || (lineobj.Quantity + Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty)) <= QtyAvailableCheck)) || lineobj == null)
                {
                    // Warehouse-vendor items also need the order quantity on its own to stay
                    // within availability.
                    if (CatItemDetailsObj.SupplierID != "W999999999" || (CatItemDetailsObj.SupplierID == "W999999999" && (Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) <= Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable))))
                    {
                        // The add is handed to FormsValidationHelper by constructing it with the
                        // detail object; this handler does not read any result.
                        new FormsValidationHelper(CatItemDetailsObj, false);
                    }
                    else
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty +" "+ CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable);
                }
                else
                {
                    // For charger or battery items, availability is the minimum order quantity, so
                    // a second add is reported as already in the cart.
                    if (CatItemDetailsObj.Attributes != null && CatItemDetailsObj.Attributes.Any(attr => attr != null && !string.IsNullOrWhiteSpace(attr.AttributeValue) && (attr.AttributeValue.ToLower().Contains("charger") || attr.AttributeValue.ToLower().Contains("battery"))))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ThisEnersysitemhasalreadybeenaddedtothecart);
                    }
                    else
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + CatItemDetailsObj.CatDetailsObj.QtyAvailable);
                    
                }
                
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }

        //Method for adding items to local DB when the user tries to add items to cart from search results / item detail screen
        async public static void AddItemsToLocalDB(string WhichObj, SearchListBO ItemObj = null, CatItemDetailsBO CatItemDetailsObj = null, bool ShouldPop = false)
        {
            // Static, so it reads nothing from a page: everything comes from the object passed in.
            // Both branches follow the same steps: map to a cart line, look it up, check
            // availability, ask about core charges for new lines, add, set the LocalOrder flag,
            // optionally pop, and confirm.
            switch (WhichObj)
            {
                case "SearchList":
                    // Search rows map IsStoreRoomItem to the non-catalog line type, send no
                    // supplier part number, and carry the on-hand quantity as text.
                    OrderLineItemsTable LineItemObj = new OrderLineItemsTable()
                    {
                        ItemID = ItemObj.ItemId,
                        ImageURL = ItemObj.ImgUrl,
                        ItemDesc = ItemObj.ShortDesc,
                        MfgName = ItemObj.Manufacturer,
                        MfgPartNo = ItemObj.MFGPartNumber,
                        UOM = ItemObj.UOM,
                        Quantity = ItemObj.Quantity,
                        package_qty = ItemObj.package_qty,
                        min_order_qty = ItemObj.min_order_qty,
                        ItemType = ItemObj.IsStoreRoomItem ? LineItemType.NonCatItem : LineItemType.CatalogItem,
                        SupplierID = ItemObj.SupplierId,
                        SupplierPartNo = "",
                        SupplierPartNum = ItemObj.SupplierPartNumber,
                        Supplier = ItemObj.Supplier,
                        SAPArticleNumber = ItemObj.SAP_Article_Number,
                        ItemLocation = ItemObj.ItemLocation,
                        QtyAvailable = "" + ItemObj.QuantityonHand,
                        UnitPrice = ItemObj.BasePrice,
                        ItemCat = ItemObj.UNSPSC,
                        DueDate = ItemObj.ShippingSpecs,
                        CoreCharge = ItemObj.Core_Charge,
                        VariablePricing = ItemObj.Variable_Pricing

                    };
                    // The current cart order is loaded before the lookup; its return value is not
                    // used here.
                    App.Database.GetCurrentCartOrder();
                    // Looks the new line up in the cart to tell an existing line from a new one.
                    var dbitem = App.Database.GetItem(LineItemObj, true);
                    // ActualQty is the first caret part of actual_qty. A blank value parses as 0
                    // but passes the check below through its blank test.
                    _ = Double.TryParse((string.IsNullOrWhiteSpace(ItemObj.ActualQty) ? "" : ItemObj.ActualQty), out double QtyAvailable1);
                    // For example, 4 already in the cart, 2 more and ActualQty "5" gives 6 > 5, so
                    // the maximum-quantity alert shows.
                    if ((dbitem != null && (string.IsNullOrWhiteSpace(ItemObj.ActualQty) || (dbitem.Quantity + Convert.ToDouble(ItemObj.Quantity)) <= QtyAvailable1)) || dbitem == null)
                    {
                        // The core-charge prompt applies only to new lines; a line that is already
                        // in the cart is updated without asking.
                        if (dbitem == null && Double.TryParse(LineItemObj.CoreCharge, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double coresval))
                        {
                            // A declined prompt adds nothing and shows no message.
                            if (await App.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel))
                            {
                                App.Database.AddToCart(LineItemObj, true);
                                // The LocalOrder app property is set to true after each add.
                                Application.Current.Properties["LocalOrder"] = true;
                                // The short wait after the confirm dialog lets it close before the
                                // page is popped.
                                await Task.Delay(500);
                                if (ShouldPop)
                                {
                                    await Shell.Current.Navigation.PopAsync();
                                }
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                            }

                        }
                        else
                        {
                            // Existing lines and lines without a numeric core charge are added
                            // without a prompt.
                            App.Database.AddToCart(LineItemObj, true);
                            Application.Current.Properties["LocalOrder"] = true;
                            if (ShouldPop)
                            {
                                await Shell.Current.Navigation.PopAsync();
                            }
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                        }
                    }
                    else
                    {
                        // A half-second wait before the maximum-quantity message.
                        await Task.Delay(500);
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + ItemObj.ActualQty);
                    }

                    break;
                case "ItemDetails":
                    // The detail branch converts OrderQty as text and checks availability against
                    // ItemQtyAvailable, which for charger or battery items equals the minimum
                    // order quantity.
                    OrderLineItemsTable LineItemDetObj = new OrderLineItemsTable()
                    {
                        ItemID = CatItemDetailsObj.ItemID,
                        ImageURL = CatItemDetailsObj.ItemImage,
                        ItemDesc = CatItemDetailsObj.Description,
                        MfgName = CatItemDetailsObj.Manufacturer,
                        MfgPartNo = CatItemDetailsObj.MFGPartNumber,
                        UOM = CatItemDetailsObj.UOM,
                        Quantity = Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty),
                        package_qty = CatItemDetailsObj.PackageQty,
                        min_order_qty = CatItemDetailsObj.min_order_qty,
                        ItemType = CatItemDetailsObj.LineItemType,
                        SupplierID = CatItemDetailsObj.SupplierID,
                        SupplierPartNo = "",
                        SupplierPartNum = CatItemDetailsObj.SupplierPartNumber,
                        Supplier = CatItemDetailsObj.SupplierName,
                        SAPArticleNumber = CatItemDetailsObj.SAP_Article_Number,
                        ItemLocation = CatItemDetailsObj.ItemLocation,
                        QtyAvailable = CatItemDetailsObj.CatDetailsObj.QtyAvailable,
                        UnitPrice = CatItemDetailsObj.BasePrice,
                        ItemCat = CatItemDetailsObj.UNSPSC,
                        DueDate = CatItemDetailsObj.ShippingSpecs,
                        CoreCharge = CatItemDetailsObj.CoreCharges,
                        VariablePricing = CatItemDetailsObj.VariablePricing
                    };
                    App.Database.GetCurrentCartOrder();
                    // Availability comes from ItemQtyAvailable; a blank value passes the check
                    // below.
                    _ = Double.TryParse((string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable) ? "" : CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable), out double QtyAvailable2);
                    var dbitem2 = App.Database.GetItem(LineItemDetObj, true);
                    // Same rule as the search branch, using the order quantity as the amount being
                    // added.
                    if ((dbitem2 != null && (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable) || (dbitem2.Quantity + Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty)) <= QtyAvailable2)) || dbitem2 == null)
                    {

                        if (dbitem2 == null && Double.TryParse(LineItemDetObj.CoreCharge, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double coresval))
                        {
                            if (await App.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel))
                            {
                                App.Database.AddToCart(LineItemDetObj, true);
                                Application.Current.Properties["LocalOrder"] = true;
                                await Task.Delay(500);
                                if (ShouldPop)
                                {
                                    await Shell.Current.Navigation.PopAsync();
                                }
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                            }

                        }
                        else
                        {

                            App.Database.AddToCart(LineItemDetObj, true);
                            Application.Current.Properties["LocalOrder"] = true;
                            if (ShouldPop)
                            {
                                await Shell.Current.Navigation.PopAsync();
                            }
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                        }
                    }
                    else
                    {
                        await Task.Delay(500);
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + CatItemDetailsObj.CatDetailsObj.ItemQtyAvailable);
                    }

                    break;
                // Any other WhichObj value pops the page and reports that nothing was added.
                default:
                    // The pop comes before the not-added message.
                    await Shell.Current.Navigation.PopAsync();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemNotAddedtoCart);
                    break;
            }
        }

        public void OnMoreDetailsTapped(string sender)
        {
            // Pushes the detail screen for the section named by the command parameter, without
            // awaiting it.
            Shell.Current.Navigation.PushAsync(new SpecificItemDetScreen(CatItemDetailsObj, sender));
        }

        /// <summary>
        /// Null, empty or whitespace values become "-", which later checks use as the no-value
        /// marker.
        /// </summary>
        public string CheckNullString(object value)
        {
            // For example, 0 becomes "0" and "   " becomes "-".
            return (!string.IsNullOrWhiteSpace(value?.ToString()) ? value.ToString() : "-");
        }

        /// <summary>
        /// Fetches one detail sub-tab by its code, such as "ITM", "ISS", "BIN", "SITE", "CYCPURC"
        /// or "CYCTRANS". The reply is JSON that holds a JSON string, so it is decoded once here
        /// and parsed again by the caller.
        /// </summary>
        public async Task<string> CallTabAPI(string TabName)
        {
            // Session and department fields come from UserObj. ItemId is the constructor value, so
            // the tabs query the item as it was passed in, not the loaded customerPartnumber.
            ItemDetSubTabIBO detObj = new ItemDetSubTabIBO()
            {
                Session_UserID = UserObj.UserID,
                Session_BUSUNIT = UserObj.BusinessUnit,
                Session_ITEMMODE = UserObj.Session_ITEMMODE,
                ItemID = ItemId,
                Session_DEPTIDN1 = UserObj.Session_DeptIdN1,
                TabName = TabName,
                Session_SITEPREFIX = UserObj.Session_SITEPREFIX,
                Session_CUSTID = UserObj.Session_CUSTID,
                Session_GARDETRAEmp = UserObj.Session_SDIEMP,
                Session_CplusDbSQL = UserObj.Session_CplusDbSQL,
                CurrentPage_Url = "/SDIXZEUS/ITEMDETAILSVIEW.aspx"
            };
            // Decoded once to text; each tab handler parses that text as a DataSet.
            return (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ItemDetailNew, methodNames.ItemDetailNew_gardetraTabStrip_TabClick, detObj,APIType.SDIAPI, true));
        }
        /// <summary>
        /// AlsoFitsItemTapped used to expand or close the alsofits list
        /// </summary>
        public void AlsoFitsItemTapped(AlsoFitBO alsoFit)
        {
            try
            {
                // Flips only the tapped entry; the other entries keep their state.
                alsoFit.IsExpaned = !alsoFit.IsExpaned;
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        /// <summary>
        /// EquivalentPartsTapped commmand execution to view item details of user selected item
        /// </summary>
        public async void EquivalentPartsTapped(EquivalentParts equivalentParts)
        {
            try
            {
                // The supplier part number becomes the item id of the new page.
                CatalogItemDetailsBO CatalogItemParam = new CatalogItemDetailsBO()
                {
                    ItemId = equivalentParts?.Supplier_Part_Num,
                    Manufacturer = equivalentParts?.MANUFACTURER,
                    SupplierId = equivalentParts?.Vendor_Id,
                    MFGPartNumber = equivalentParts?.MFG_PART_NUM,
                };
                await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(CatalogItemParam));

            }
            catch (Exception e)
            {
                // A navigation failure is only logged.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
           
        }

        /// <summary>
        /// Each tab handler does nothing when its tab is already selected; otherwise it styles
        /// itself as selected, resets the previous tab, and then records itself as LastSelectedTab.
        /// That order matters because HideLastSelectedTab reads the previous name.
        /// </summary>
        public void AlsoFitsTapped()
        {
            try
            {
                if (LastSelectedTab != "AlsoFits")
                {
                    // Made visible first, then corrected from the collection count once the
                    // previous tab has been hidden.
                    AlsoFitsVisible = true;
                    NoRecordsErrorVisible = false;
                    AlsoFitsBoxHeight = SelectedBoxHeight;
                    AlsoFitsTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "AlsoFits";
                    AlsoFitsVisible = AlsoFitsCollection != null && AlsoFitsCollection.Count > 0;
                    NoRecordsErrorVisible = !AlsoFitsVisible;
                    if (AlsoFitsCollection != null && AlsoFitsCollection.Count > 0)
                    {
                        // The first Also Fits entry opens expanded.
                        AlsoFitsCollection.FirstOrDefault().IsExpaned = true;
                    }                    
                    // The list height is fixed at 300 whenever the tab opens.
                    AlsoFitsHeight = 300;
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                // On error the tab shows the no-records message instead of the list.
                AlsoFitsVisible = false;
                NoRecordsErrorVisible = true;
            }
        }

        public void OnCatDetailsTapped()
        {
            try
            {
                if (LastSelectedTab != "CatDetails")
                {
                    CatDetailsVisible = true;
                    NoRecordsErrorVisible = false;
                    CatDetBoxHeight = SelectedBoxHeight;
                    CatDetTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "CatDetails";
                    // Attributes are filled by PageLoadAPI; when there are none, the tab shows the
                    // no-records message.
                    if (CatItemDetailsObj.Attributes == null || CatItemDetailsObj.Attributes.Count == 0)
                    {
                        NoRecordsErrorVisible = true;
                        CatDetailsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured + " " + AppResources.PleaseTryAgainLater);
            }
        }

        public async void OnItemDetailsTapped()
        {
            try
            {
                if (LastSelectedTab != "ItemDetails")
                {
                    ItemDetailsVisible = true;
                    NoRecordsErrorVisible = false;
                    ItemDetBoxHeight = SelectedBoxHeight;
                    ItemDetTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "ItemDetails";
                    // Tab data is fetched only once per page; later taps reuse the stored object.
                    if (CatItemDetailsObj.ItemDetObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        var ResultSet = JsonConvert.DeserializeObject<System.Data.DataSet>(await CallTabAPI("ITM"));

                        // The reply is expected to hold tables 0 to 3: header codes, storeroom
                        // titles, business-unit rows and machine data.
                        StoreRoomTitle = CheckNullString(ResultSet.Tables[1].Rows[0]["Store_Room"]);
                        StoreRoomDescTitle = CheckNullString(ResultSet.Tables[1].Rows[0]["Store_Room_Description"]);
                        CatItemDetailsObj.ItemDetObj = new ItemDetBO();

                        var lst = new ObservableCollection<ItemDetListBO>();
                        // Table 2 holds one row per business unit, and each row becomes one line
                        // of the list.
                        if (ResultSet.Tables[2].Rows.Count == 0)
                        {
                            NoItemDetRecordsErrorVisible = true;
                            ItemDetRowsVisible = false;
                        }
                        else
                        {
                            ItemDetRowsVisible = true;
                            NoItemDetRecordsErrorVisible = false;
                            for (int i = 0; i < ResultSet.Tables[2].Rows.Count; i++)
                            {
                                // OwnedBy, StoreRoom and StoreRoomDescription all read the
                                // BUSINESS_UNIT column.
                                lst.Add(new ItemDetListBO
                                {
                                    OwnedBy = CheckNullString(ResultSet.Tables[2].Rows[i]["BUSINESS_UNIT"]),
                                    StoreRoom = CheckNullString(ResultSet.Tables[2].Rows[i]["BUSINESS_UNIT"]),
                                    StoreRoomDescription = CheckNullString(ResultSet.Tables[2].Rows[i]["BUSINESS_UNIT"]),
                                    Replenish = CheckNullString(ResultSet.Tables[2].Rows[i]["NO_REPLENISH_FLG"]),
                                    ReorderPoint = CheckNullString(ResultSet.Tables[2].Rows[i]["REORDER_POINT"]),
                                    Maximum = CheckNullString(ResultSet.Tables[2].Rows[i]["QTY_MAXIMUM"]),
                                    QtyAvailable = CheckNullString(ResultSet.Tables[2].Rows[i]["QTY_ONHAND"])
                                });
                            }
                            // BUItems is set only when rows exist.
                            CatItemDetailsObj.ItemDetObj.BUItems = lst;
                        }
                        // Header fields read row 0 of table 0 and show "-" when that table is
                        // empty.
                        CatItemDetailsObj.ItemDetObj.HazardCode = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["HAZ_CLASS_CD"]);
                        CatItemDetailsObj.ItemDetObj.EquipmentTag = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["ISA_ETAG_CODE"]);
                        CatItemDetailsObj.ItemDetObj.PurchasingDeptSpec = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["ISA_PDS_CODE"]);
                        CatItemDetailsObj.ItemDetObj.DrawingCode = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["ISA_DRAWING_CODE"]);
                        CatItemDetailsObj.ItemDetObj.StandardLeadTime = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["STD_LEAD"]);
                        // InspectionRequired and Regrind both come from INSPECT_CD: "Y" gives Yes,
                        // and anything else, including "-", gives No.
                        CatItemDetailsObj.ItemDetObj.InspectionRequired = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["INSPECT_CD"]) == "Y" ? "Yes" : "No";
                        CatItemDetailsObj.ItemDetObj.Regrind = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["INSPECT_CD"]) == "Y" ? "Yes" : "No";
                        CatItemDetailsObj.ItemDetObj.MachineControlNum = (ResultSet.Tables[0].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[0].Rows[0]["ISA_MACHINE_NO"]);
                        // Machine number and critical spare come from the first row of table 3,
                        // whose column names contain spaces.
                        CatItemDetailsObj.ItemDetObj.MachineNum = (ResultSet.Tables[3].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[3].Rows[0]["Machine Number"]);
                        CatItemDetailsObj.ItemDetObj.CriticalSpare = (ResultSet.Tables[3].Rows.Count == 0) ? "-" : CheckNullString(ResultSet.Tables[3].Rows[0]["Critical Spare"]);
                        await progressBar.HideProgressBar();
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        public void OnLinksListTapped()
        {
            try
            {
                // The links tab is tracked under the name "Usage", which HideLastSelectedTab also
                // uses.
                if (LastSelectedTab != "Usage")
                {
                    UsageBoxHeight = SelectedBoxHeight;
                    UsageTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "Usage";
                    // The links tab shows the no-records message only when all six links are
                    // hidden.
                    NoRecordsErrorVisible = !CatItemDetailsObj.IsSpecfLinkVisible && !CatItemDetailsObj.IsDataSheetLinkVisible && !CatItemDetailsObj.IsInstallationLinkVisible && !CatItemDetailsObj.IsMSDSLinkVisible && !CatItemDetailsObj.IsPartsDiagLinkVisible && !CatItemDetailsObj.IsCADDrawingLinkVisible;
                    LinksVisible = !NoRecordsErrorVisible;
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        /// <summary>
        /// Applies the edited quantity to the matching cart line and raises UpdateCart. The
        /// quantity must be a positive whole number and a multiple of the minimum order quantity;
        /// for example, with a minimum of 4, a quantity of 8 is accepted and 6 is rejected.
        /// </summary>
        public async void UpdatetocartTapped(OrderLineItemBO lineItemBO)
        {
            bool isMaxQtyCheck = false;
            try
            {
                // Checks run in order: blank, not an integer, then range. "2.5" gets the decimal
                // message, "ab" gets the numeric message, and "-3" parses as an integer and gets
                // the valid-quantity message below.
                if (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.OrderQty))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PlsEnterQty);
                }
                else if (!Int32.TryParse(CatItemDetailsObj.CatDetailsObj.OrderQty, out _))
                {
                    if (Double.TryParse(CatItemDetailsObj.CatDetailsObj.OrderQty, out _))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.DecimalInValidText);
                    }
                    else if (!IsNumericOnly(CatItemDetailsObj.CatDetailsObj.OrderQty))
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.NumericValidText);
                }
                else if (Convert.ToInt64(CatItemDetailsObj.CatDetailsObj.OrderQty) > 0 && Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) % Convert.ToDouble(ResponseObj.ItemData[0].min_order_qty) == 0)
                {
                    _ = SrcObj;
                    // This check uses QtyAvailable, not the ItemQtyAvailable that
                    // OnAddToCartTapped uses.
                    _ = Double.TryParse((string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj?.QtyAvailable) ? "" : CatItemDetailsObj.CatDetailsObj?.QtyAvailable), out double QtyAvailable);
                    var lineobj = App.Database.GetItem(new OrderLineItemsTable
                    {
                        ItemID = CatItemDetailsObj.ItemID,
                        MfgName = CatItemDetailsObj.Manufacturer,
                        MfgPartNo = CatItemDetailsObj.MFGPartNumber,
                        SupplierPartNum = CatItemDetailsObj.SupplierPartNumber,
                    });
                    //Quantity Available check
                    if ((lineobj != null && (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.QtyAvailable) || Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) >= QtyAvailable)) || lineobj == null)
                    {

                        // Warehouse-vendor items cannot be updated above the quantity available.
                        if (CatItemDetailsObj.SupplierID == "W999999999" && (Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) > Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.QtyAvailable)))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + CatItemDetailsObj.CatDetailsObj.QtyAvailable);
                            isMaxQtyCheck = true;
                        }
                    }
                    // Only the warehouse maximum check can stop the update at this point.
                    if (!isMaxQtyCheck)
                    {
                        // Finds the cart line by part number, manufacturer, supplier and supplier
                        // part number, and sets its quantity as a whole number.
                        var lineItemBos = App.Database.GetItems(new OrderLineItemsTable { MfgPartNo = CatItemDetailsObj.MFGPartNumber, MfgName = CatItemDetailsObj.Manufacturer, SupplierID = CatItemDetailsObj.SupplierID, SupplierPartNum = CatItemDetailsObj.SupplierPartNumber });
                        if (lineItemBos != null)
                        {
                            lineItemBos.Quantity = Convert.ToInt64(CatItemDetailsObj.CatDetailsObj.OrderQty);
                        }

                        // UpdateCart is raised even when no matching line is found, and then
                        // passes null.
                        UpdateCart(this, lineItemBos);
                    }

                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                }
            }
            catch (Exception ex)
            {
                // A failure pops the page after it is logged.
                ExceptionHandling.writeExceptionData($"Exception occurred when initialising commands: {ex}", false);
                await Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Checks the quantity and then opens supplier selection. Kits are added component by
        /// component, and truck-stock entries go straight to the cart. Pickup vendors need a
        /// shipment method first.
        /// </summary>
        public async Task Select_SupplierTapped()
        {
            try
            {
                // Truck-stock items never reach supplier selection.
                if (IsTruckStock)
                {
                    return;
                }
                // With Add disabled, which is the case until a catalog load succeeds, the tap does
                // nothing.
                if (AddToCartBtnEnabled)
                {
                    // Same quantity checks, in the same order, as UpdatetocartTapped.
                    if (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.OrderQty))
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.PlsEnterQty);
                    }
                    else if (!Int32.TryParse(CatItemDetailsObj.CatDetailsObj.OrderQty, out _))
                    {
                        if (Double.TryParse(CatItemDetailsObj.CatDetailsObj.OrderQty, out _))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.DecimalInValidText);
                        }
                        else if (!IsNumericOnly(CatItemDetailsObj.CatDetailsObj.OrderQty))
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.NumericValidText);
                    }
                    else if (Convert.ToInt64(CatItemDetailsObj.CatDetailsObj.OrderQty) > 0 && Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) % Convert.ToDouble(ResponseObj.ItemData[0].min_order_qty) == 0)
                    {
                        // Kits: the order quantity is passed as text to the kit helper, which adds
                        // each component. The overlay stays up for the whole call.
                        if(CatItemDetailsObj.IsKit)
                        {
                            if(CatItemDetailsObj.kit_Item.Count > 0)
                            {
                                await progressBar.ShowProgressBar();
                                await AddKitToCartUtility.addKitsItemsToCart(CatItemDetailsObj.kit_Item, CatItemDetailsObj.CatDetailsObj.OrderQty.ToString(), progressBar);
                                await progressBar.HideProgressBar();

                            }
                            else
                            {
                                // A kit without component data adds nothing.
                                DependencyService.Get<IMessage>().LongAlert("Item Details not found for  Kit items");
                            }
                            
                        }
                        else if (IsFromTruckStock)
                        {
                            // Items opened from truck stock skip supplier selection: they are
                            // added through FormsValidationHelper after the same availability rule
                            // used for Add to Cart.
                            try
                            {
                                _ = Double.TryParse((string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.QtyAvailable) ? "" : CatItemDetailsObj.CatDetailsObj.QtyAvailable), out double QtyAvailableCheck);
                                // The warehouse rule here compares against QtyAvailable.
                                if (CatItemDetailsObj.SupplierID != "W999999999" || (CatItemDetailsObj.SupplierID == "W999999999" && (Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty) <= Convert.ToDouble(QtyAvailableCheck))))
                                {
                                    var CartOrder = App.Database.GetCurrentCartOrder();
                                    OrderLineItemsTable OrderLineItem = null;
                                    // The cart line is looked up only when the current cart has
                                    // lines; otherwise the item counts as not yet in the cart.
                                    if (CartOrder != null && CartOrder.LineItemBOs != null && CartOrder.LineItemBOs.Count > 0)
                                    {
                                        OrderLineItem = App.Database.GetItem(new OrderLineItemsTable { SupplierID = CatItemDetailsObj.SupplierID, MfgPartNo = CatItemDetailsObj.MFGPartNumber, MfgName = CatItemDetailsObj.Manufacturer, SupplierPartNum = CatItemDetailsObj.SupplierPartNumber }, true);
                                    }
                                    // Same availability rule as OnAddToCartTapped, but measured
                                    // against QtyAvailable rather than ItemQtyAvailable.
                                    if ((OrderLineItem != null && (string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj.QtyAvailable) || (OrderLineItem.Quantity + Convert.ToDouble(CatItemDetailsObj.CatDetailsObj.OrderQty)) <= QtyAvailableCheck)) || OrderLineItem == null)
                                    {
                                        new FormsValidationHelper(CatItemDetailsObj, false);
                                        return;
                                    }
                                    else
                                    {
                                        if (CatItemDetailsObj.Attributes != null)
                                        {
                                            // Charger or battery items already in the cart get the
                                            // already-added message in place of the
                                            // maximum-quantity one.
                                            if (CatItemDetailsObj.Attributes.Any(attr => attr != null && !string.IsNullOrWhiteSpace(attr.AttributeValue) && (attr.AttributeValue.ToLower().Contains("charger") || attr.AttributeValue.ToLower().Contains("battery"))))
                                            {
                                                DependencyService.Get<IMessage>().ShortAlert(AppResources.ThisEnersysitemhasalreadybeenaddedtothecart);
                                                return;
                                            }
                                        }
                                        DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + CatItemDetailsObj.CatDetailsObj.QtyAvailable);
                                        return;
                                    }
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + CatItemDetailsObj.CatDetailsObj.QtyAvailable);
                                    return;
                                }
                            }
                            catch (Exception e)
                            {
                                ExceptionHandling.writeExceptionData(e.ToString(), false);
                                return;
                            }
                        }
                        string defaultPickupMethod = string.Empty;
                        bool IsPickup = false;
                        // A supplier counts as a pickup vendor when it appears in the stored
                        // pickup-vendor list.
                        IsPickup = App.Database.GetPickupVendors().Where(x => x.VendorId == CatItemDetailsObj.SupplierID).Count() > 0;
                            if (IsPickup)
                            {
                                // Asks for the shipment method. The returned text decides below
                                // whether supplier selection opens.
                                defaultPickupMethod = await WorkOrderHelper.CheckShipmentMethodPreference();

                            }

                        // Supplier selection opens for non-pickup vendors, or when a shipment
                        // method was chosen; "close" means the choice was dismissed.
                        if (!IsPickup || (!string.IsNullOrEmpty(defaultPickupMethod) && defaultPickupMethod != "close"))
                        {
                            _ = Double.TryParse((string.IsNullOrWhiteSpace(CatItemDetailsObj.CatDetailsObj?.QtyAvailable) ? "" : CatItemDetailsObj.CatDetailsObj?.QtyAvailable), out double QtyAvailable);
                            // The header, profile and HomeStore are read again for the supplier
                            // search built below. It searches by manufacturer part number with
                            // supplier suggestions on, carries the order quantity, session id and
                            // item id, sends the placeholder image as an empty URL, and sends a
                            // blank home store as "" rather than a space.
                            var orderHeader = App.Database.GetOrderHeader();
                            var GetUserProfile = App.Database.GetCurrentUserDetails();
                            var homeStore = App.Database.GetUserDictionary("HomeStore");
                            var manufacturer = new List<string>();
                            manufacturer.Add(CatItemDetailsObj.Manufacturer);

                            if (homeStore == null || string.IsNullOrEmpty(homeStore.Value) || string.IsNullOrWhiteSpace(homeStore.Value))
                            {
                                UserHomeStore = "";
                            }
                            else
                            {
                                UserHomeStore = homeStore.Value;
                            }

                            //======Header Info========================
                            var searchObject = new SearchBO
                            {
                                Session_USERID = GetUserProfile.UserID,
                                Session_BUSUNIT = GetUserProfile.BusinessUnit,
                                Make = " ",
                                Model = " ",
                                AssetId = " ",
                                ImageUrl = CatItemDetailsObj.ItemImage != "zenrilin_default" ? CatItemDetailsObj.ItemImage : "",
                                IsSupplierSearch = true,
                                mfg = CatItemDetailsObj.Manufacturer,
                                mfgpartno = CatItemDetailsObj.MFGPartNumber,
                                SupplierID = CatItemDetailsObj.SupplierID,
                                Catagorylist = new List<string>(),
                                SupplierIdList = new List<string>(),
                                ManufacturerList = new List<string>(),
                                AGENTUSERBU = GetUserProfile.Session_AGENTUSERBU,
                                AGENTUSERID = GetUserProfile.Session_AGENTUSERID,
                                Session_SDIEMP = GetUserProfile.Session_SDIEMP,
                                Session_UserName = GetUserProfile.FirstName + GetUserProfile.LastName,
                                CurrentPage_URL = "",
                                Session_SDICAT = GetUserProfile.Session_SDICAT,
                                Session_CplusDB = GetUserProfile.Session_CplusDB,
                                Session_CplusDbSQL = GetUserProfile.Session_CplusDbSQL,
                                Session_SEARCH3M = GetUserProfile.Session_SEARCH3M,
                                Session_SEARCHORONASCO = GetUserProfile.Session_SEARCHORONASCO,
                                Session_SEARCHMSC = GetUserProfile.Session_SEARCHMSC,
                                Session_SEARCHCAPP = GetUserProfile.Session_SEARCHCAPP,
                                Session_SEARCHIMP = GetUserProfile.Session_SEARCHIMP,
                                Session_SEARCHSTAUFFER = GetUserProfile.Session_SEARCHSTAUFFER,
                                Session_CARTTAXEXMPTFLAG = GetUserProfile.Session_CARTTAXEXMPTFLAG,
                                Session_SearchQuery = CatItemDetailsObj.MFGPartNumber,
                                Session_AMAZONSEARCH = GetUserProfile.Session_AMAZONSEARCH,
                                SearchValue = CatItemDetailsObj.MFGPartNumber,
                                Query_Key = CatItemDetailsObj.MFGPartNumber,
                                Query_SITE = GetUserProfile.SiteName,
                                Query_USERID = GetUserProfile.UserID,
                                Query_Opt = "3",
                                chbCat = "TRUE",
                                Session_USESOLRSEARCH = GetUserProfile.Session_USESOLRSEARCH,
                                chbNonCat = "TRUE",
                                Quantity = Convert.ToString(CatItemDetailsObj.CatDetailsObj.OrderQty),
                                WorkOrder = (orderHeader != null && !string.IsNullOrWhiteSpace(orderHeader.WorkOrder)) ? orderHeader.WorkOrder : " ",
                                ShipToID = (!string.IsNullOrWhiteSpace(UserHomeStore)) ? UserHomeStore : "",
                                UserId = GetUserProfile.UserID,
                                Location = GetUserProfile.UserState,
                                Session_ID = Application.Current.Properties.ContainsKey("SESSION_ID") ? Application.Current.Properties["SESSION_ID"].ToString() : " ",
                                SOURCE = APPConstants.Source,
                                ItemID = CatItemDetailsObj.ItemID,
                                suppliersuggestion = true
                            };
                            if (IsPickup)
                            {
                                // The saved pickup preference decides whether the search asks for
                                // pickup suppliers.
                                var PickupIDSelected = Preferences.Get("IspickupSupplier", PreferenceState.NotSelected.ToString());
                                searchObject.IsPickupSupplier = PickupIDSelected == PreferenceState.Pickup.ToString() ? true : false;
                            }
                            else
                            {
                                searchObject.IsPickupSupplier = false;
                            }
                            // The priority flag follows the same rule as in GetItemsFromMfgNum.
                            var holdorders = App.Database.GetOrderHeader();
                            if (holdorders != null)
                            {
                                if (!string.IsNullOrWhiteSpace(holdorders.WOPriority))
                                {
                                    searchObject.priority_cd = "Y";
                                }
                                else
                                    searchObject.priority_cd = "N";
                            }
                            else
                                searchObject.priority_cd = "N";

                            // The Trade setting becomes the category, or a single space when it is
                            // missing or blank.
                            var getTraddetails = App.Database.GetUserDictionary("Trade");
                            if (getTraddetails == null || string.IsNullOrWhiteSpace(getTraddetails.Value))
                            {
                                searchObject.category = " ";
                            }
                            else
                            {
                                searchObject.category = getTraddetails.Value;
                            }

                            // ItemSupplierList takes over from here; this handler ends once it has
                            // been pushed.
                            await Shell.Current.Navigation.PushAsync(new ItemSupplierList(searchObject, false));
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData($"Exception occurred when initialising commands: {e}", false);
                // A failure pops the page after it is logged.
                await Shell.Current.Navigation.PopAsync();
            }
        }

        public async void OnIssuesTapped()
        {
            try
            {
                if (LastSelectedTab != "Issues")
                {
                    IssuesBoxHeight = SelectedBoxHeight;
                    IssuesTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "Issues";
                    // A null IssuesObj means the tab has not been fetched yet. After the first
                    // fetch it is always set, to an empty object when there were no rows.
                    if (CatItemDetailsObj.IssuesObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        // The tab text is parsed as a DataSet; table 0 holds the issue rows.
                        var ResultSet = JsonConvert.DeserializeObject<DataSet>(await CallTabAPI("ISS"));
                        // Only the last row's fields remain in the object, because each row writes
                        // to the same instance.
                        if (ResultSet.Tables[0].Rows.Count != 0)
                        {
                            NoRecordsErrorVisible = false;
                            IssuesVisible = true;
                            var bo = new IssuesBO();
                            for (int i = 0; i < ResultSet.Tables[0].Rows.Count; i++)
                            {

                                bo.TransactionDate = CheckNullString(ResultSet.Tables[0].Rows[i]["TranDate"]);
                                bo.Type = CheckNullString(ResultSet.Tables[0].Rows[i]["Type"]);
                                bo.Quantity = CheckNullString(ResultSet.Tables[0].Rows[i]["QTY"]);
                                bo.EmpID = CheckNullString(ResultSet.Tables[0].Rows[i]["EmpID"]);
                                bo.WorkOrder = CheckNullString(ResultSet.Tables[0].Rows[i]["Work_Order"]);
                                bo.Name = CheckNullString(ResultSet.Tables[0].Rows[i]["Name"]);
                            }
                            CatItemDetailsObj.IssuesObj = bo;
                        }
                        else
                        {
                            IssuesVisible = false;
                            NoRecordsErrorVisible = true;
                            // The HasNothing flag records an empty result, so later taps show the
                            // message without calling the service again.
                            IssuesHasNothing = true;
                            CatItemDetailsObj.IssuesObj = new IssuesBO();
                        }
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        // Repeat taps reuse the cached result and the flag set by the first fetch.
                        if (!IssuesHasNothing)
                        {
                            NoRecordsErrorVisible = false;
                            IssuesVisible = true;
                        }
                        else
                        {
                            IssuesVisible = false;
                            NoRecordsErrorVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        public async void OnBinLocTapped()
        {
            try
            {
                if (LastSelectedTab != "BinLoc")
                {
                    BinLocBoxHeight = SelectedBoxHeight;
                    BinLocTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "BinLoc";
                    if (CatItemDetailsObj.BinLocationObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        string Tabresp = await CallTabAPI("BIN");
                        DataSet ResultSet = null;
                        // A reply that cannot be parsed is treated the same as an empty bin list.
                        try
                        {
                            ResultSet = JsonConvert.DeserializeObject<DataSet>(Tabresp);
                        }
                        catch (Exception)
                        {
                            ResultSet = null;
                        }
                        // A parsed reply needs at least one table with at least one row; only the
                        // first row is shown.
                        if (ResultSet != null && ResultSet.Tables.Count > 0 && ResultSet.Tables[0].Rows.Count != 0)
                        {
                            NoRecordsErrorVisible = false;
                            BinLocationVisible = true;
                            var bo = new BinLocationBO();
                            // Owner, quantities and the four storage levels come from the first
                            // row, with "-" for blank values.
                            bo.Owner = CheckNullString(ResultSet.Tables[0].Rows[0]["BUSINESS_UNIT"]);
                            bo.QtyOnHand = CheckNullString(ResultSet.Tables[0].Rows[0]["QTY_ON_HAND"]);
                            bo.QtyAvailable = CheckNullString(ResultSet.Tables[0].Rows[0]["QTY_AVAILABLE"]);
                            bo.TotalQtyReserved = CheckNullString(ResultSet.Tables[0].Rows[0]["TOTAL_QTY_RESERVED"]);
                            bo.Crib = CheckNullString(ResultSet.Tables[0].Rows[0]["STORAGE_AREA"]);
                            bo.Aisle = CheckNullString(ResultSet.Tables[0].Rows[0]["STOR_LEVEL_1"]);
                            bo.Row = CheckNullString(ResultSet.Tables[0].Rows[0]["STOR_LEVEL_2"]);
                            bo.Shelf = CheckNullString(ResultSet.Tables[0].Rows[0]["STOR_LEVEL_3"]);
                            bo.Bin = CheckNullString(ResultSet.Tables[0].Rows[0]["STOR_LEVEL_4"]);
                            bo.DefaultLoc = CheckNullString(ResultSet.Tables[0].Rows[0]["DEFAULT_LOC"]);
                            // A missing bin quantity shows as 0, followed by the unit of measure;
                            // for example "0 EA".
                            bo.QtyBin = (CheckNullString(ResultSet.Tables[0].Rows[0]["QTY"]).Equals("-") ? "0" : CheckNullString(ResultSet.Tables[0].Rows[0]["QTY"])) + " " + CheckNullString(ResultSet.Tables[0].Rows[0]["UNIT_OF_MEASURE"]);
                            bo.QtyReserved = CheckNullString(ResultSet.Tables[0].Rows[0]["QTY_RESERVED_NOT_PICKED"]);
                            CatItemDetailsObj.BinLocationObj = bo;
                        }
                        else
                        {
                            BinLocationVisible = false;
                            NoRecordsErrorVisible = true;
                            BinHasNothing = true;
                            CatItemDetailsObj.BinLocationObj = new BinLocationBO();
                        }
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        if (!BinHasNothing)
                        {
                            NoRecordsErrorVisible = false;
                            BinLocationVisible = true;
                            
                        }
                        else
                        {
                            BinLocationVisible = false;
                            NoRecordsErrorVisible = true;

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This catch also closes the overlay opened above.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        public async void OnSrOtherSitesTapped()
        {
            try
            {
                if (LastSelectedTab != "SrOtherSites")
                {
                    SrOtherSiteBoxHeight = SelectedBoxHeight;
                    SrOtherSiteTextColor = SelectedTextColor;
                    HideLastSelectedTab();
                    LastSelectedTab = "SrOtherSites";
                    if (CatItemDetailsObj.SearchOtherSitesObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        // The tab text is parsed as a DataSet; the first table's name decides
                        // whether it holds other-site data.
                        var ResultSet = JsonConvert.DeserializeObject<DataSet>(await CallTabAPI("SITE"));
                        // Only a first table named "MultiSiteDisplay" counts as other-site data;
                        // any other shape shows no records.
                        if (ResultSet.Tables[0].TableName == "MultiSiteDisplay")
                        {
                            if (ResultSet.Tables[0].Rows.Count != 0)
                            {
                                NoRecordsErrorVisible = false;
                                SearchOtherSitesVisible = true;
                                var bo = new SearchOtherSitesBO();
                                // As with Issues, each row writes to the same object, so the last
                                // row's values remain.
                                for (int i = 0; i < ResultSet.Tables[0].Rows.Count; i++)
                                {
                                    bo.ItemID = CheckNullString(ResultSet.Tables[0].Rows[i]["INVITEMID"]);
                                    bo.Description = CheckNullString(ResultSet.Tables[0].Rows[i]["Description"]);
                                    bo.UOM = CheckNullString(ResultSet.Tables[0].Rows[i]["UOM"]);
                                    bo.SiteName = CheckNullString(ResultSet.Tables[0].Rows[i]["SiteName"]);
                                    bo.QuantityAvailable = CheckNullString(ResultSet.Tables[0].Rows[i]["QOH"]);
                                }
                                CatItemDetailsObj.SearchOtherSitesObj = bo;
                            }
                            else
                            {
                                SearchOtherSitesVisible = false;
                                NoRecordsErrorVisible = true;
                                SearchOtherHasNothing = true;
                                CatItemDetailsObj.SearchOtherSitesObj = new SearchOtherSitesBO();
                            }
                        }
                        else
                        {
                            SearchOtherSitesVisible = false;
                            NoRecordsErrorVisible = true;
                            SearchOtherHasNothing = true;
                            CatItemDetailsObj.SearchOtherSitesObj = new SearchOtherSitesBO();
                        }
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        if (!SearchOtherHasNothing)
                        {
                            NoRecordsErrorVisible = false;
                            SearchOtherSitesVisible = true;
                        }
                        else
                        {
                            SearchOtherSitesVisible = false;
                            NoRecordsErrorVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        public async void OnPurchaseHistTapped()
        {
            try
            {
                if (LastSelectedTab != "PurchaseHist")
                {
                    PurchaseHistTextColor = SelectedTextColor;
                    PurchaseHistBoxHeight = SelectedBoxHeight;
                    HideLastSelectedTab();
                    LastSelectedTab = "PurchaseHist";
                    if (CatItemDetailsObj.PurchaseHistoryObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        // The tab text is parsed as a DataSet; table 0 holds the purchase rows.
                        var ResultSet = JsonConvert.DeserializeObject<DataSet>(await CallTabAPI("CYCPURC"));
                        if (ResultSet.Tables[0].Rows.Count != 0)
                        {
                            NoRecordsErrorVisible = false;
                            PurchaseHistVisible = true;
                            var bo = new PurchaseHistoryBO();
                            // Each row writes to the same object, so the last purchase row's
                            // values remain.
                            for (int i = 0; i < ResultSet.Tables[0].Rows.Count; i++)
                            {
                                bo.ItemID = CheckNullString(ResultSet.Tables[0].Rows[i]["INV_ITEM_ID"]);
                                bo.POID = CheckNullString(ResultSet.Tables[0].Rows[i]["PO_ID"]);
                                bo.LineNBR = CheckNullString(ResultSet.Tables[0].Rows[i]["LINE_NBR"]);
                                bo.CancelStatus = CheckNullString(ResultSet.Tables[0].Rows[i]["CANCEL_STATUS"]);
                                bo.PODate = CheckNullString(ResultSet.Tables[0].Rows[i]["PO_DT"]);
                                bo.Quantity = CheckNullString(ResultSet.Tables[0].Rows[i]["QTY_PO"]);
                                bo.NetReceivedQty = CheckNullString(ResultSet.Tables[0].Rows[i]["NET_RCVD_QTY"]);
                            }
                            CatItemDetailsObj.PurchaseHistoryObj = bo;
                        }
                        else
                        {
                            PurchaseHistVisible = false;
                            NoRecordsErrorVisible = true;
                            PurchaseHistHasNothing = true;
                            CatItemDetailsObj.PurchaseHistoryObj = new PurchaseHistoryBO();
                        }
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        if (!PurchaseHistHasNothing)
                        {
                            NoRecordsErrorVisible = false;
                            PurchaseHistVisible = true;
                        }
                        else
                        {
                            PurchaseHistVisible = false;
                            NoRecordsErrorVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        public async void OnTransactionTapped()
        {
            try
            {
                if (LastSelectedTab != "Transactions")
                {
                    TransactionsTextColor = SelectedTextColor;
                    TransactionsBoxHeight = SelectedBoxHeight;
                    HideLastSelectedTab();
                    LastSelectedTab = "Transactions";
                    if (CatItemDetailsObj.TransactionsObj == null)
                    {
                        await progressBar.ShowProgressBar();

                        var ResultSet = JsonConvert.DeserializeObject<DataSet>(await CallTabAPI("CYCTRANS"));
                        // Transactions need both the storeroom table (0) and the transaction rows
                        // (1). The storeroom name and description come from the first row of table
                        // 0.
                        if (ResultSet.Tables[1].Rows.Count != 0 && ResultSet.Tables[0].Rows.Count != 0)
                        {
                            NoRecordsErrorVisible = false;
                            TransactionsVisible = true;
                            var bo = new TransactionsBO();
                            // Each transaction row writes to the same object, so the last row's
                            // values remain.
                            foreach (DataRow drow in ResultSet.Tables[1].Rows)
                            {
                                bo.TransDate = CheckNullString(drow["TRANSACTION_DATE"]);
                                bo.UOM = CheckNullString(drow["UNIT_MEASURE_STD"]);
                                bo.Qty = CheckNullString(drow["QTY"]);
                                bo.Group = CheckNullString(drow["TRANSACTION_GROUP"]);
                                bo.OrderNo = CheckNullString(drow["ORDER_NO"]);
                                bo.LineNo = CheckNullString(drow["ORDER_INT_LINE_NO"]);
                                bo.PONo = CheckNullString(drow["ISA_CUST_PO_LINE"]);
                                bo.WorkOrder = CheckNullString(drow["ISA_WORK_ORDER_NO"]);
                                bo.OprEntBy = CheckNullString(drow["OPRID_ENTERED_BY"]);
                                bo.TransOperId = CheckNullString(drow["OPRID1"]);
                                bo.StoreRoom = CheckNullString(ResultSet.Tables[0].Rows[0]["StoreRoom"]);
                                bo.Description = CheckNullString(ResultSet.Tables[0].Rows[0]["StoreRoomDesc"]);
                                bo.ReceivedID = CheckNullString(drow["RECEIVER_ID"]);
                                bo.ReceiverLine = CheckNullString(drow["RECV_LN_NBR"]);
                            }
                            CatItemDetailsObj.TransactionsObj = bo;
                        }
                        else
                        {
                            NoRecordsErrorVisible = true;
                            TransactionsHasNothing = true;
                            TransactionsVisible = false;
                            CatItemDetailsObj.TransactionsObj = new TransactionsBO();
                        }
                        await progressBar.HideProgressBar();
                    }
                    else
                    {
                        if (!TransactionsHasNothing)
                        {
                            NoRecordsErrorVisible = false;
                            TransactionsVisible = true;
                        }
                        else
                        {
                            TransactionsVisible = false;
                            NoRecordsErrorVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorMessage);
            }
        }

        /// <summary>
        /// Resets the previously selected tab to the unselected style and hides its content. An
        /// empty name (no tab chosen yet) resets all the data tabs at once.
        /// </summary>
        public void HideLastSelectedTab()
        {
            // An unknown name matches no case and resets nothing.
            switch (LastSelectedTab)
            {
                case "EquivalentParts":
                    EquivalentPartsBoxHeight = UnselectedBoxHeight;
                    EquivalentPartsTextColor = UnselectedTextColor;
                    IsEquivalentPartsVisible = false;
                    break;
                case "AlsoFits":
                    AlsoFitsTextColor = UnselectedTextColor;
                    AlsoFitsBoxHeight = UnselectedBoxHeight;
                    AlsoFitsVisible = false;
                    break;
                case "CatDetails":
                    CatDetTextColor = UnselectedTextColor;
                    CatDetBoxHeight = UnselectedBoxHeight;
                    CatDetailsVisible = false;
                    break;
                case "ItemDetails":
                    ItemDetTextColor = UnselectedTextColor;
                    ItemDetBoxHeight = UnselectedBoxHeight;
                    ItemDetailsVisible = false;
                    break;
                case "Usage":
                    UsageTextColor = UnselectedTextColor;
                    UsageBoxHeight = UnselectedBoxHeight;
                    LinksVisible = false;
                    break;
                case "Issues":
                    IssuesTextColor = UnselectedTextColor;
                    IssuesBoxHeight = UnselectedBoxHeight;
                    IssuesVisible = false;
                    break;
                case "BinLoc":
                    BinLocTextColor = UnselectedTextColor;
                    BinLocBoxHeight = UnselectedBoxHeight;
                    BinLocationVisible = false;
                    break;
                case "SrOtherSites":
                    SrOtherSiteTextColor = UnselectedTextColor;
                    SrOtherSiteBoxHeight = UnselectedBoxHeight;
                    SearchOtherSitesVisible = false;
                    break;
                case "PurchaseHist":
                    PurchaseHistTextColor = UnselectedTextColor;
                    PurchaseHistBoxHeight = UnselectedBoxHeight;
                    PurchaseHistVisible = false;
                    break;
                case "Transactions":
                    TransactionsTextColor = UnselectedTextColor;
                    TransactionsBoxHeight = UnselectedBoxHeight;
                    TransactionsVisible = false;
                    break;
                // Runs only for the first selection. Also Fits, Cat Details and Equivalent Parts
                // are left alone here because InitializePage already styled them.
                case "":
                    ItemDetTextColor = UnselectedTextColor;
                    ItemDetBoxHeight = UnselectedBoxHeight;
                    ItemDetailsVisible = false;

                    UsageTextColor = UnselectedTextColor;
                    UsageBoxHeight = UnselectedBoxHeight;
                    LinksVisible = false;

                    IssuesTextColor = UnselectedTextColor;
                    IssuesBoxHeight = UnselectedBoxHeight;
                    IssuesVisible = false;

                    BinLocTextColor = UnselectedTextColor;
                    BinLocBoxHeight = UnselectedBoxHeight;
                    BinLocationVisible = false;

                    SrOtherSiteTextColor = UnselectedTextColor;
                    SrOtherSiteBoxHeight = UnselectedBoxHeight;
                    SearchOtherSitesVisible = false;

                    PurchaseHistTextColor = UnselectedTextColor;
                    PurchaseHistBoxHeight = UnselectedBoxHeight;
                    PurchaseHistVisible = false;

                    TransactionsTextColor = UnselectedTextColor;
                    TransactionsBoxHeight = UnselectedBoxHeight;
                    TransactionsVisible = false;

                    break;
            }
        }
   }
}
