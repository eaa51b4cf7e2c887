/*
 * Drives the home screen. The constructor wires the commands, subscribes to requestor-approval
 * count messages and, unless a search-result flag is set, starts PageLoad. PageLoad sends the
 * user's session values to the home-page API, stores the returned flags, vendors and categories in
 * the local database, builds TileList and may raise the terms and release-notes popups. Tile and
 * button handlers then navigate, open browser links built from work-order, asset or API data, or
 * call further APIs. PageLoad fills userdetails, homePageAPIResponseBO and predictiveSearchBO,
 * which later handlers such as SearchTextChanged reuse, while OnTechHubTapped fills
 * SiteDetailsList for the site dropdown.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.BreachDetector;
using GARDETRA.Jalvavia.API;
using API = GARDETRA.Jalvavia.API;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.IdentityModel.Tokens.Jwt;
using Xamarin.CommunityToolkit.UI.Views;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.BOs;
using NortaTro.Models;
using NortaTro.Views;
using Newtonsoft.Json.Linq;
using NortaTro.Dependencies;

using NortaTro.Tables;
using Xamarin.CommunityToolkit.Helpers;
using NortaTro.Resources;
using NortaTro.PopupScreens;

using FFImageLoading;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Bound properties and commands assigned here without a declaration in this class, such as
    /// TileList, SugList, WO and the command fields, are inherited from HomePageModel. The async
    /// void handlers each wrap their work in try/catch and log through ExceptionHandling, because
    /// an exception escaping an async void method cannot be caught by its caller.
    /// </summary>
    public class HomePageViewModel : HomePageModel
    {
        private readonly bool WO_Direct = false;

        bool ShouldCheckUrl = true;

        /// <summary>
        /// One overlay instance shared by every handler in this class. Handlers that call
        /// ShowProgressBar also call HideProgressBar in their catch block, so a thrown exception
        /// does not leave the overlay on screen. PageLoad never shows it, but hides it at several
        /// points.
        /// </summary>
        private ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Set true when PageLoad starts and false when it finishes or fails. Nothing in PageLoad
        /// checks it, so it does not stop a second PageLoad from running at the same time.
        /// </summary>
        public bool IsPageLoading;
        private readonly string TechHubUrl = "https://techdocs.example/GARDETRADocs/Index";

        /// <summary>
        /// PageLoad clears this at its start and, at its end, calls ShowReleaseNotes only while it
        /// is still false.
        /// </summary>
        public bool IsReleaseNotesShown;

        /// <summary>
        /// Holds the user-dictionary row keyed "Category", reloaded each time MachNo_Tech runs.
        /// When its Value is non-blank it becomes the eqcat parameter of the search link.
        /// </summary>
        UserDictionaryTable Category;
        /// <summary>
        /// PageLoad replaces this with the SITE_URL of the external site whose description, trimmed
        /// and lower-cased, equals "techhub"; the initializer value stays when no such site is
        /// returned. OnTechHubTapped does not read this field and fetches its own site list
        /// instead.
        /// </summary>
        public string TechHubURL = "awbs://portal.example/content/facilities-management/outsource/tools/redirect.html?page=zeusapp";
        /// <summary>
        /// The base ends in "?", and MachNo_Tech appends "&amp;name=value" pairs to it.
        /// OpenTechValutBrowser opens the token URL without changing it.
        /// </summary>
        string Search_URL = "https://hub.example/teams/GARDETRAHub/jalvavia/pages/search.aspx?";
        /// <summary>
        /// Query-parameter prefixes used by MachNo_Tech. Each already ends in "=", so the value is
        /// concatenated directly. For example, Keyword_QP with asset ID A17 gives
        /// "&amp;keyword=A17" once the "&amp;" separator is put in front.
        /// </summary>
        readonly string EqCat_QP = "eqcat=";
        readonly string Keyword_QP = "keyword=";
        readonly string Make_QP = "eqmfg=";
        readonly string Type_QP = "eqtype=";
        readonly string Model_QP = "eqmod=";

        /// <summary>
        /// Request body for the search-suggestion API. Its session fields are copied from the user
        /// only in PageLoad, and SearchTextChanged changes just keywordStartsWith before each call.
        /// Suggestions requested after the constructor skipped PageLoad therefore carry whatever
        /// defaults PredictiveSearchBO has.
        /// </summary>
        PredictiveSearchBO predictiveSearchBO = new PredictiveSearchBO();
        /// <summary>
        /// Last parsed home-page response. PageLoad replaces it after a successful call and keeps
        /// reading it after the success block, for store locations, external sites and the terms
        /// flags; if the call failed, those reads see this initial object. OnTechHubTapped declares
        /// a local with the same name, so its site-list parsing never touches this field.
        /// </summary>
        HomePageAPIResponseBO homePageAPIResponseBO = new HomePageAPIResponseBO();
        /// <summary>
        /// Current user record from the local database, loaded in the constructor and again in
        /// PageLoad. PageLoad writes access flags and the terms status into it and persists it with
        /// UpdateUserDetails. The approval-count subscription reads DisplayRequestorApproval from
        /// it.
        /// </summary>
        UserProfileTable userdetails;
        string cipherText = "";
        string WordOrExcelUrl = "";

        private string _suglisttap;
        private DataSet _catds;

        public ICommand CopyTextCommand { get; set; }

        public event EventHandler<string> ApplyPreference;

        /// <summary>
        /// Category data handed to the CategoryPreference page by FilterByCategoryTapped, with the
        /// change notification raised through SetProperty. ClearPreferenceTapped replaces it with
        /// an empty DataSet rather than null, so after a clear the preference page receives an
        /// empty DataSet.
        /// </summary>
        public DataSet catds
        {
            get
            {
                return _catds;
            }
            set
            {
                SetProperty(ref _catds, value, nameof(catds));
            }
        }
        private string _selectedsite;
        /// <summary>
        /// Works as a one-shot trigger for a list selection. A non-null value is passed to
        /// DropDownListCmd, then the field goes back to null and a change is raised, so anything
        /// bound to it reads null again and picking the same site fires once more. Assigning null
        /// only stores it, with no notification.
        /// </summary>
        public string SelectedSite
        {
            get
            {
                return _selectedsite;

            }
            set
            {
                _selectedsite = value;
                if (_selectedsite != null)
                {
                    DropDownListCmd.Execute(_selectedsite);
                    _selectedsite = null;
                    OnPropertyChanged(nameof(SelectedSite));
                }
            }
        }

        /// <summary>
        /// Same one-shot pattern as SelectedSite. A tapped suggestion runs SugListcmd, which is
        /// SuglistTapped: it copies the text into SearchTxt and runs OnSearchTapped. The value then
        /// goes back to null, so the same suggestion can trigger again.
        /// </summary>
        public string SugListTap
        {
            get
            {
                return _suglisttap;

            }
            set
            {
                _suglisttap = value;
                if (_suglisttap != null)
                {
                    SugListcmd.Execute(_suglisttap);
                    _suglisttap = null;
                    OnPropertyChanged(nameof(SugListTap));
                }
            }
        }

        public ICommand SearchEntryUnfocusedCmd { get; set; }

        /// <summary>
        /// Has two modes. With IsFromPreferences, the instance only gets the pickup and ship-to
        /// commands with both pickup flags off; there is no user load, no other commands, no
        /// message subscription and no page load. Otherwise it loads the user, resets the search
        /// and work-order state, creates the commands, subscribes to approval counts and may start
        /// PageLoad. Any exception is logged and leaves the instance partly set up.
        /// </summary>
        public HomePageViewModel(bool IsFromPreferences = false)
        {
            try
            {
                if (IsFromPreferences == true)
                {
                    PickUpCmd = new Command(PickUpCheckTap);
                    ShiptoCmd = new Command(ShiptoCheckTap);
                    PickupSuppliersOnly = false;
                    PickupSupplierVisible = false;
                }
                else
                {
                    WO = "";
                    TileList = new ObservableCollection<HomePageTile>();
                    IsListEmpty = true;
                    // Loaded before the subscription below because its handler reads
                    // DisplayRequestorApproval from this record. PageLoad reloads it later.
                    userdetails = App.Database.GetCurrentUserDetails();
                    SugList = new ObservableCollection<string>();
                    PickupSuppliersOnly = false;
                    PickupSupplierVisible = false;
                    PickUpCmd = new Command(PickUpCheckTap);
                    ShiptoCmd = new Command(ShiptoCheckTap);
                    SearchTxt = "";
                    IsImageSearch = false;
                    SelSite = "Reference Site";

                    // Command takes an Action, so the awaitable OnSearchTapped is wrapped in an
                    // async lambda.
                    SearchCmd = new Command(async () => await OnSearchTapped());
                    OrderTapCmd = new Command<OrderStatusBO>(OnOrderTapped);
                    ViewAllCmd = new Command(OnViewAllTapped);
                    SubmitNonCatCmd = new Command(OnSubmitNonCatTapped);
                    PunchoutCmd = new Command(OnPunchoutTapped);
                    FilterByCategoryCmd = new Command(FilterByCategoryTapped);
                    SugListcmd = new Command<string>(SuglistTapped);
                    CopyTextCommand = new Command<string>(APPConstants.longPressHelper.CopyToClipboard);
                    SugListVisible = false;
                    SiteDDownCmd = new Command(SiteDropDownTapped);
                    DropDownListCmd = new Command<string>(DropDownListTapped);
                    CloseDDownListCmd = new Command(CloseDDownTapped);
                    GoToLinkCmd = new Command(GoToLinkTapped);
                    PassThroughCommand = new Command(PassThroughTapped);
                    TechHubCmd = new Command(OnTechHubTapped);
                    ClearWOCmd = new Command(ClearWOTapped);
                    SearchEntryUnfocusedCmd = new Command(SearchEntryUnfocused);
                    HomePageResponse = new HomePageResponseBO();
                    ShowHistoryBTnVisible = false;
                    HistoryBtnCmd = new Command(HistoryBtntoCommandClicked);
                    ImageSearchCmd = new Command(ImageSearchTapped);

                    // Listens for "ReqAprCount" from HomePageScreen, whose argument is the pending
                    // requestor-approval count as text. The count is kept in Application
                    // properties even before tiles exist, so a later PageLoad can seed the tile's
                    // NotifCount from it. For example, arg "3" hides the tile's activity indicator
                    // and shows a badge of 3, while "0" hides both. The subscriber is this
                    // instance, so each full-mode instance registers its own handler.
                    MessagingCenter.Subscribe<HomePageScreen, string>(this, "ReqAprCount", (sender, arg) =>
                    {
                        if (userdetails.DisplayRequestorApproval)
                        {
                            Xamarin.Forms.Application.Current.Properties["ReqAprCount"] = arg;

                            if (TileList != null && TileList.Count > 0)
                            {
                                // This is a plain string comparison against "0", so any other
                                // text, including "00" or "", counts as a pending count and shows
                                // the badge.
                                if (arg != "0")
                                {
                                    if (TileList.Where(x => x.TileImage == "req_appr").Count() > 0)
                                    {
                                        TileList.FirstOrDefault(x => x.TileImage == "req_appr").ShowActiveIndicator = false;
                                        TileList.FirstOrDefault(x => x.TileImage == "req_appr").NotifCount = arg;
                                        TileList.FirstOrDefault(x => x.TileImage == "req_appr").DisplayNotifCount = true;
                                    }
                                }
                                else
                                {
                                    if (TileList.Where(x => x.TileImage == "req_appr").Count() > 0)
                                    {
                                        TileList.FirstOrDefault(x => x.TileImage == "req_appr").DisplayNotifCount = false;
                                        TileList.FirstOrDefault(x => x.TileImage == "req_appr").ShowActiveIndicator = false;
                                    }
                                }
                            }
                        }
                    });

                    // PageLoad is skipped only when the IsSearchResult property exists and
                    // converts to true. The flag is then reset to false, so only this construction
                    // skips the load. PageLoad is async void, so the constructor returns before
                    // the API call completes.
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("IsSearchResult") == false || Convert.ToBoolean(Xamarin.Forms.Application.Current.Properties["IsSearchResult"]) == false)
                    {
                        PageLoad();
                    }

                    Xamarin.Forms.Application.Current.Properties["IsSearchResult"] = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Starts an image search: it runs the shipment-method preference check, then the image
        /// upload, and opens SearchresultScreen with the upload details and IsImageSearch set. It
        /// goes ahead only when the check returns non-blank text other than "close" in any letter
        /// case. Unlike OnSearchTapped, it does not look at the terms-acceptance flag.
        /// </summary>
        public async void ImageSearchTapped()
        {
            try
            {
                ImageUploaddetailsBO ImageDetails = new ImageUploaddetailsBO();
                // This local hides the bound SearchTxt property, so the results screen always
                // receives an empty keyword together with the image details.
                string SearchTxt = "";
                var imageSearchHelper = new ImageSearchHelper();

                //To Validate Preference Conditions. If Fails, We won't allow Image Search
                string isProceed = await WorkOrderHelper.CheckShipmentMethodPreference();
                if (!string.IsNullOrWhiteSpace(isProceed) && isProceed.ToLower() != "close")
                {
                    //Image Upload will return ImageUploaddetailsBO Details
                    var TempImageDetails = await imageSearchHelper.UploadTapped();
                    // A null upload result ends the tap with no navigation. IsImageSearch stays
                    // true afterwards until OnSearchTapped sets it back to false.
                    if (TempImageDetails != null)
                    {
                        IsImageSearch = true;
                        await Shell.Current.Navigation.PushAsync(new SearchresultScreen(SearchTxt, PickupSuppliersOnly, IsImageSearch, TempImageDetails));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the order-history popup for TrackingNum, which OnTechVaultClicked fills from a
        /// validated work order. With a blank tracking number the tap does nothing.
        /// </summary>
        public async void HistoryBtntoCommandClicked()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(TrackingNum))
                {
                    await WorkOrderHelper.showhistoryPopup(TrackingNum);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Ship-to and supplier pickup are kept mutually exclusive: each tap sets one flag and
        /// clears the other.
        /// </summary>
        void ShiptoCheckTap()
        {
            IsShipto = true;
            PickupSupplier = false;
        }

        void PickUpCheckTap()
        {
            IsShipto = false;
            PickupSupplier = true;
        }


        /// <summary>
        /// Fetches the reference-site list for the user's business unit on every tap, rebuilds
        /// SiteDetailsList from it, then opens the matching site in the system browser.
        /// DropDownListTapped also searches SiteDetailsList, so the site dropdown resolves links
        /// only from a list loaded here.
        /// </summary>
        public async void OnTechHubTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();

                // Replaced before the call, so after a failed or expired request the list is
                // empty.
                SiteDetailsList = new ObservableCollection<Sites>();
                string APIresponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.Mobile,
                                                    API.constants.methodNames.GetReferenceSiteList,
                                                    App.Database.GetCurrentUserDetails().BusinessUnit,
                                                    APIType.GARDETRAMobile);

                // The three literal strings are treated as failure results of CallAPIAsync; any
                // other text is handled as a server reply.
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                {
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        var errorjson = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(errorjson["error_description"]), AppResources.Ok);
                    }

                    // A "Token Expired" reply wipes the stored user records and routes to the
                    // login screen instead of parsing the list.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("//LoginScreen");
                    }
                    else
                    {
                        HomePageAPIResponseBO homePageAPIResponseBO = new HomePageAPIResponseBO();
                        // The reply body is a JSON string literal whose content is itself JSON, so
                        // it is decoded twice. The first call turns "\"[{...}]\"" into the text
                        // [{...}], and the second parses that text into ExternalSiteList rows.
                        string json = (string)JsonConvert.DeserializeObject(APIresponse);

                        homePageAPIResponseBO.ExternalSiteList = JsonConvert.DeserializeObject<IList<ExternalSiteList>>(json);
                        foreach (var item in homePageAPIResponseBO.ExternalSiteList)
                        {
                            // Only the description and URL of each row are kept;
                            // DropDownListTapped later matches on the Site text.
                            SiteDetailsList.Add(new Sites()
                            {
                                Site = item.SITE_DESC,
                                SiteUrl = item.SITE_URL,
                            });
                        }
                    }
                }

                await progressBar.HideProgressBar();
                // The match is exact after lower-casing and includes the space, so "Tech Hub"
                // matches but "TechHub" does not. PageLoad's TechHubURL lookup uses the form
                // without the space.
                await Browser.OpenAsync(SiteDetailsList.Where(x => x.Site.ToLower() == "tech hub").FirstOrDefault().SiteUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async void OnInteractiveImageClicked()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new InteracticeDiagram());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the secure TechVault API for a token URL and opens it. The request carries the
        /// current order's work-order type, or a single space when that is blank, with empty asset
        /// and trade values. The reply is a double-encoded DataSet; only a "Token" table leads to a
        /// browser launch, and every other shape shows the external-error toast. Callers reach this
        /// after an order header exists, because a null header would throw while building the
        /// request and end in the internal-error alert.
        /// </summary>
        public async Task OpenTechValutBrowser()
        {
            try
            {
                var Orderheaderdetails = App.Database.GetOrderHeader();
                TechVaultBO Input = new TechVaultBO()
                {
                    WO_Type = string.IsNullOrWhiteSpace(Orderheaderdetails.WO_Type) ? " " : Orderheaderdetails.WO_Type,
                    AssetID = "",
                    Tradename = ""
                };

                await progressBar.ShowProgressBar();

                string APIResponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.TechValut,
                                                API.constants.methodNames.GetEncryptedCredentials, Input,
                                                 APIType.GARDETRASecure);
                // Hidden as soon as the call returns, so the alerts and the browser launch below
                // all run without the overlay. The catch hides it again in case the call itself
                // threw.
                await progressBar.HideProgressBar();

                if (APIResponse != null)
                {
                    string json = (string)JsonConvert.DeserializeObject(APIResponse);

                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        var Dataset = JsonConvert.DeserializeObject<DataSet>(json);
                        if (Dataset != null && Dataset.Tables.Count > 0 && Dataset.Tables.Contains("Token"))
                        {
                            // The token URL is kept in a local, so Search_URL stays the base
                            // search page that MachNo_Tech builds its links on. Rows[0] throws
                            // when the Token table has no rows, and the catch then shows the
                            // internal-error alert.
                            string Token_URL = Dataset.Tables["Token"].Rows[0].Field<string>("token");
                            await Browser.OpenAsync(Token_URL, BrowserLaunchMode.SystemPreferred);
                        }
                        else
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                    }
                    else
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
                }
                else
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ExternalError);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }
        /// <summary>
        /// Opens TechVault, with three outcomes. An order header that already has a work order goes
        /// straight to OpenTechValutBrowser. Otherwise a WO typed by the user is validated with
        /// CheckWorkOrder; if accepted, the header is reread, the ship-to and history state are
        /// filled and the browser opens. With no WO or a rejected one, AskForWorkOrder shows the
        /// work-order popup.
        /// </summary>
        public async void OnTechVaultClicked()
        {
            try
            {
                OrderDetailsTable OrderHeader = App.Database.GetOrderHeader();

                //If there is an existing Work Order in Orders Table
                if (OrderHeader != null && !string.IsNullOrWhiteSpace(OrderHeader.WorkOrder))
                {
                    await OpenTechValutBrowser();
                    return;
                }

                //If there is no Work Order in Orders Table but user has already entered one
                bool isWorkOrderValid = !string.IsNullOrWhiteSpace(WO);
                if (isWorkOrderValid)
                    isWorkOrderValid = await WorkOrderHelper.CheckWorkOrder(WO);

                //New Order
                if (isWorkOrderValid)
                {
                    // Reread because the header loaded above had no work order. The lines below
                    // read WorkOrder and ShipTo from this fresh row and depend on a row being
                    // present after a successful check.
                    OrderHeader = App.Database.GetOrderHeader();

                    TrackingNum = OrderHeader.WorkOrder;
                    WOVisibility = true;
                    ShipToID = !string.IsNullOrWhiteSpace(OrderHeader.ShipTo) ? OrderHeader.ShipTo : "";
                    Dictionary<string, string> shiptolist = App.Database.GetShipToRecords("");
                    // When no ship-to key matches, FirstOrDefault returns the default pair whose
                    // Value is null, and the branch below turns that into "-".
                    WorkOrderDetails.ShipToAddress = shiptolist.FirstOrDefault(x => x.Key == OrderHeader.ShipTo).Value;

                    if (!string.IsNullOrWhiteSpace(WorkOrderDetails.ShipToAddress))
                    {
                        // Removes every hyphen and then the ship-to ID from the text. For example,
                        // ShipTo "ST01" with value "ST01 - 12 Oak Rd" becomes "ST01  12 Oak Rd"
                        // and then "  12 Oak Rd". Hyphens inside the address itself are removed as
                        // well.
                        WorkOrderDetails.ShipToAddress = WorkOrderDetails.ShipToAddress.Replace("-", "");
                        WorkOrderDetails.ShipToAddress = WorkOrderDetails.ShipToAddress.Replace(OrderHeader.ShipTo, "");
                    }
                    else
                        WorkOrderDetails.ShipToAddress = "-";

                    // The history button is shown only when the work order already has parts
                    // stored locally.
                    var Woparts = App.Database.GetWOParts();
                    if (Woparts != null && Woparts.Count > 0)
                        ShowHistoryBTnVisible = true;

                    await OpenTechValutBrowser();
                }
                else
                    AskForWorkOrder();

                // WO is cleared after both the browser path and the popup path, so the next tap
                // starts from an empty entry. AskForWorkOrder is async void, so the popup may
                // still be open when this runs.
                WO = string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnknownError, AppResources.Ok);
            }
        }

        /// <summary>
        /// Opens WO_Popup with this view model as its argument. The show is awaited only inside
        /// this async void method, so callers such as OnTechVaultClicked continue at once.
        /// </summary>
        public async void AskForWorkOrder()
        {
            try
            {
                await Shell.Current.Navigation.ShowPopupAsync(new WO_Popup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Builds a search-page link from the current equipment and opens it. With stored asset
        /// details it appends keyword (asset ID), eqcat, eqtype, eqmfg and eqmod in that order.
        /// Without them but with a work order, the keyword is the order's machine number and make
        /// and model come from the SupplierOrderEntry_PageLoad reply; with neither, it opens the
        /// bare search page. For example, asset A17, category Pumps, trade HVAC, make Mk1 and no
        /// model give base + "&amp;keyword=A17&amp;eqcat=Pumps&amp;eqtype=HVAC&amp;eqmfg=Mk1".
        /// </summary>
        public async void MachNo_Tech()
        {
            try
            {
                Category = App.Database.GetUserDictionary("Category");
                OrderDetailsTable OrderHeader = App.Database.GetOrderHeader();
                AssetDetailsTable assetDetails = App.Database.GetAssetDetails();

                // Works on a copy so the Search_URL field stays the bare base for later calls.
                string Searchcopy_URL = Search_URL;

                if (assetDetails != null)
                {
                    if (!string.IsNullOrWhiteSpace(assetDetails.AssetID))
                        Searchcopy_URL = Searchcopy_URL + "&" + Keyword_QP + assetDetails.AssetID;

                    if (Category != null && !string.IsNullOrWhiteSpace(Category.Value))
                        Searchcopy_URL = Searchcopy_URL + "&" + EqCat_QP + Category.Value;

                    var Typevalue = App.Database.GetUserDictionary("Trade");

                    // Trade is only null-checked, unlike the other parameters, so a blank Trade
                    // value still adds an empty "&eqtype=".
                    if (Typevalue != null)
                        Searchcopy_URL = Searchcopy_URL + "&" + Type_QP + Typevalue.Value;

                    if (!string.IsNullOrWhiteSpace(assetDetails.Make))
                        Searchcopy_URL = Searchcopy_URL + "&" + Make_QP + assetDetails.Make;

                    if (!string.IsNullOrWhiteSpace(assetDetails.Model))
                        Searchcopy_URL = Searchcopy_URL + "&" + Model_QP + assetDetails.Model;

                    await Browser.OpenAsync(Searchcopy_URL, BrowserLaunchMode.SystemPreferred);
                }
                else
                {
                    // The null-conditional read sends a missing order header to the bare-URL
                    // branch below.
                    if (!string.IsNullOrWhiteSpace(OrderHeader?.WorkOrder))
                    {
                        await progressBar.ShowProgressBar();
                        // Asks the mobile API for the supplier-order-entry data of this machine
                        // and ship-to; only the asset make and model are read from it.
                        var supplierorderEntryResponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.Mobile,
                                                API.constants.methodNames.SupplierOrderEntry_PageLoad,
                                                new ParameterBag<string, string>(OrderHeader?.MachineNo, OrderHeader?.ShipTo),
                                                NortaTro.Enums.APIType.GARDETRAMobile);

                        await progressBar.HideProgressBar();

                        // Double-encoded like the other replies: the outer string is unwrapped
                        // first, then parsed into a DataSet.
                        string jsondata = (string)JsonConvert.DeserializeObject(supplierorderEntryResponse);
                        DataSet SDIdataset = JsonConvert.DeserializeObject<DataSet>(jsondata);

                        // Here the keyword only needs a non-null machine number, so an empty one
                        // adds "&keyword=".
                        if (OrderHeader?.MachineNo != null)
                            Searchcopy_URL = Searchcopy_URL + "&" + Keyword_QP + OrderHeader?.MachineNo;

                        if (Category != null && !string.IsNullOrWhiteSpace(Category.Value))
                            Searchcopy_URL = Searchcopy_URL + "&" + EqCat_QP + Category.Value;

                        // DataTableCollection returns null for a missing table name, so a reply
                        // without SupplierOrderEntrytable throws on .Rows and ends in the catch's
                        // WO-data alert. Make and model come from the first row only.
                        if (SDIdataset.Tables["SupplierOrderEntrytable"].Rows.Count > 0)
                        {
                            var typevalue = App.Database.GetUserDictionary("Trade");
                            var Make = SDIdataset.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG");
                            var Model = SDIdataset.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG_ITM");

                            if (typevalue != null)
                                Searchcopy_URL = Searchcopy_URL + "&" + Type_QP + typevalue.Value;

                            if (!string.IsNullOrWhiteSpace(Make))
                                Searchcopy_URL = Searchcopy_URL + "&" + Make_QP + Make;

                            if (!string.IsNullOrWhiteSpace(Model))
                                Searchcopy_URL = Searchcopy_URL + "&" + Model_QP + Model;

                        }

                        await Browser.OpenAsync(Searchcopy_URL, BrowserLaunchMode.SystemPreferred);
                    }
                    else
                    {
                        await Browser.OpenAsync(Searchcopy_URL, BrowserLaunchMode.SystemPreferred);
                    }
                }

            }
            catch (Exception ex)
            {
                // Hides the overlay in case the exception came between the show and the hide, then
                // shows the WO-data error toast.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnerroroccurredwhilecheckingWOdata);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }



        public void SearchEntryUnfocused()
        {
            try
            {
                SugListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        /// <summary>
        /// Loads the home screen from the Homepage_Pageload API. It posts the user's session values
        /// and, on a usable reply, saves favourites, sorting columns, vendor lists and category
        /// defaults, sets access flags on the user and the shell, builds TileList and records terms
        /// acceptance. Outside that block it stores store locations, fills predictiveSearchBO and
        /// TechHubURL, may push the terms popup and finally offers release notes. Failures are
        /// logged and clear IsPageLoading.
        /// </summary>
        public async void PageLoad()
        {
            string APIresponse = "";

            try
            {
                IsReleaseNotesShown = false;
                IsPageLoading = true;
                // The user is reloaded and TileList replaced at the start, so a repeated load
                // starts from the current user record and an empty tile set.
                userdetails = App.Database.GetCurrentUserDetails();
                TileList = new ObservableCollection<HomePageTile>();
                List<CategoryPreferenceTable> existing = App.Database.GetPreference();

                // Request body built from the user's stored session values; the ship-to value
                // comes from the bound ShipToID, which OnTechVaultClicked may have set.
                HomePageBO homePageBO = new HomePageBO();
                homePageBO.cplusDbSQL = userdetails.Session_CplusDbSQL;
                homePageBO.CplusDB = userdetails.Session_CplusDB;
                homePageBO.UserID = userdetails.UserID;
                homePageBO.BUSUNIT = userdetails.BusinessUnit;
                homePageBO.imgbtnNonCatReq = "test";
                homePageBO.lnkNonCatReq = "desc ";
                homePageBO.divNonCatReq = "test";
                homePageBO.imgbtnPunchOut = "desc";
                homePageBO.lnkPunchOut = "test";
                homePageBO.divPunchOut = "desc";
                // First and last name are joined with no separator, so "Ann" and "Lee" become
                // "AnnLee".
                homePageBO.userName = userdetails.FirstName + userdetails.LastName;
                homePageBO.GARDETRAEmp = userdetails.Session_SDIEMP;
                homePageBO.TermsnConditionsAccept = "test";
                homePageBO.Cart = "";
                homePageBO.SHOPPAGE = "ShoppingCart.aspx";
                homePageBO.ltlAlert = "test";
                homePageBO.DummyMsg21 = "test";
                homePageBO.Session_I_Do_Not_Click = "";
                homePageBO.Session_PageSize = "";
                homePageBO.Session_Cart = "";
                homePageBO.Session_AttrbuteName = "";
                homePageBO.Session_CategoryID = "";
                homePageBO.Session_ClassID = "";
                homePageBO.Session_COMMODITYID = "";
                homePageBO.Session_FAMILYID = "";
                homePageBO.Session_LastRecord = "";
                homePageBO.Session_Minimize = "";
                // Session_PageSize was set to "" above; this later assignment is the one sent.
                homePageBO.Session_PageSize = "True";
                homePageBO.Session_ParentID = "";
                homePageBO.Session_SCREENNAME = "HomePage.aspx";
                homePageBO.Session_SEGMENTID = "";
                homePageBO.Session_SkipBread = "";
                homePageBO.Session_TermsnConditionsAccept = "";
                homePageBO.Session_UnClass = "";
                homePageBO.Session_USERID = userdetails.UserID;
                homePageBO.Session_xmlData = "";
                homePageBO.Session_xmlToUrl = "";
                homePageBO.Session_SITE_CONTACTS = "";
                homePageBO.Session_AMAZONSEARCH = userdetails.Session_AMAZONSEARCH;
                homePageBO.Session_USERTYPE = userdetails.UserType;
                homePageBO.Session_PRODVIEW = userdetails.Session_PRODVIEW;
                homePageBO.Session_PROD_DESCPREFERENCE = userdetails.Session_PROD_DESCPREFERENCE;
                homePageBO.Session_SITEBU = userdetails.Session_SITEBU;
                homePageBO.Session_SEARCH3M = userdetails.Session_SEARCH3M;
                homePageBO.Session_SEARCHORONASCO = userdetails.Session_SEARCHORONASCO;
                homePageBO.Session_SEARCHCAPP = userdetails.Session_SEARCHCAPP;
                homePageBO.Session_SEARCHMSC = userdetails.Session_SEARCHMSC;
                homePageBO.Session_SEARCHIMP = userdetails.Session_SEARCHIMP;
                homePageBO.Session_SEARCHSTAUFFER = userdetails.Session_SEARCHSTAUFFER;
                homePageBO.Session_CATLTREEHLDFLAG = userdetails.Session_CARTTAXEXMPTFLAG;
                homePageBO.Session_SHOPPAGE = "SHOPPINGCART.ASPX";
                homePageBO.Session_ZEUSNOCATALOGSITE = userdetails.Session_ZEUSNOCATALOGSITE;
                homePageBO.Session_SDIEMP = userdetails.Session_SDIEMP;
                homePageBO.Session_AGENTUSERID = userdetails.Session_AGENTUSERID;
                homePageBO.m_siteCurrency = "";
                homePageBO.Session_SiteLang = userdetails.Session_SITELANG;
                homePageBO.Session_ShipToID = ShipToID;
                homePageBO.Session_Thirdparty_Id = userdetails.Session_THIRDPARTY_COMP_ID;
                homePageBO.IsReqApprovalCount = false;


                APIresponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.Homepage,
                                                API.constants.methodNames.Homepage_Pageload,
                                                homePageBO,
                                                 APIType.SDIAPI);

                // Only a reply other than the three failure strings enters this block. Otherwise
                // TileList stays empty and IsListEmpty keeps its previous value.
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                {
                    // An error_description reply shows its message in an alert; the Token Expired
                    // check below still runs after it.
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        var errorjson = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(errorjson["error_description"]), AppResources.Ok);
                    }

                    // An expired token wipes the stored user records and replaces MainPage with a
                    // new AppShell instead of parsing the reply.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        Xamarin.Forms.Application.Current.MainPage = new AppShell();
                    }
                    else
                    {
                        // Double-encoded reply: the outer string is unwrapped, then parsed into
                        // HomePageAPIResponseBO.
                        string json = (string)JsonConvert.DeserializeObject(APIresponse);

                        homePageAPIResponseBO = JsonConvert.DeserializeObject<HomePageAPIResponseBO>(json);
                        if (homePageAPIResponseBO.FavOrder_Category != null)
                            App.Database.InsertFavCategory(homePageAPIResponseBO.FavOrder_Category.ToList());

                        // Sorting columns are saved as one "|"-joined preference; for example
                        // ["PRICE", "NAME"] becomes "PRICE|NAME". An empty table leaves the
                        // previous value in place.
                        if (homePageAPIResponseBO!=null && homePageAPIResponseBO.SortingTable != null && homePageAPIResponseBO.SortingTable.Count > 0)
                            Preferences.Set("SortingTable", string.Join("|", homePageAPIResponseBO.SortingTable.Select(x => x.SortedColumns).ToList()));

                        // Access flags come from the first FrontEndFlags row only. Each chained
                        // assignment gives the bound visibility property and the matching user
                        // field the same value; the user record is persisted later in this method
                        // with UpdateUserDetails.
                        userdetails.Display_Punchout = PunchoutVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].PunchoutAccess);
                        userdetails.Display_NonCatalog = NonCatVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].NonCatalogRequestAccess);
                        userdetails.Display_Supplier_Order_Entry = SupOrdEntryVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].SupplierOrderEntryAccess);
                        bool TechVaultVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].TechVaultAccess);
                        bool TechHubVisible = userdetails.Display_Reference_Site = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].TechHubAccess);
                        bool ReferenceVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].ReferenceSiteAccess);
                        bool HelpVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].HelpAccess);
                        bool TruckStockVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].TruckStock);
                        bool InteractiveImagesVisible = Convert.ToBoolean(homePageAPIResponseBO.FrontEndFlags[0].InteractiveImages);
                        // Maps page keys to whether the user may open them. Any page that is now
                        // denied but still marked as a favourite is removed from favourites, and
                        // then the whole map goes to the shell view model.
                        Dictionary<string, bool> permissions = new Dictionary<string, bool>
                        {
                            { "OrderStatusScreen", userdetails.DisplayOrderStatus },
                            { "RequestorApproval", userdetails.DisplayRequestorApproval },
                            { "OrderApproval", userdetails.DisplayApproveOrder },
                            { "NonCatalogRequestScreen", NonCatVisible },
                            { "PunchOutScreen", PunchoutVisible },
                            { "SupplierOrderEntryScreen", SupOrdEntryVisible },
                            { "ReferenceSitesScreen", ReferenceVisible },
                            { "AdvancedSupplierOrderEntry", userdetails.Display_ASOE },
                            { "Sourced Non-Catalog Entry", userdetails.Display_Sourced_NonCatalog_Entry },
                        };

                        foreach (var entry in permissions)
                        {
                            if (!entry.Value && App.Database.IsFavPage(entry.Key))
                            {
                                App.Database.RemoveFavPage(entry.Key);//remove fav page if removed permission
                            }
                        }
                        App.AppShellVMOBj.SetUserPermissions(permissions);
                        App.AppShellVMOBj.SetBUDetail(userdetails.WAL_PHONE_NUM, userdetails.WAL_EMAIL_ID, userdetails.WAL_CONTACT_FLAG);

                        // Tile order is fixed: Search first, then the flag-dependent tiles in this
                        // sequence, and the material-management launcher last. The flags only
                        // decide which tiles in between appear.
                        TileList.Add(new HomePageTile { TileImage = "search", TileName = AppResources.Search, TileCommand = new Command(SearchPageTapped), DisplayNotifCount = false, ShowActiveIndicator = false });

                        if (TruckStockVisible)
                            TileList.Add(new HomePageTile { TileImage = "TruckStock", TileName = AppResources.TruckStock, TileCommand = new Command(TruckStuckTapped), DisplayNotifCount = false, ShowActiveIndicator = false });

                        if (SupOrdEntryVisible)
                            TileList.Add(new HomePageTile { TileImage = "soe_icon", TileName = AppResources.SupplierCallIn, TileCommand = new Command(SOE_Tapped), DisplayNotifCount = false, ShowActiveIndicator = false }); ;

                        if (InteractiveImagesVisible)
                            TileList.Add(new HomePageTile { TileImage = "gear", TileName = "Interactive Images", TileCommand = new Command(OnInteractiveImageClicked), DisplayNotifCount = false, ShowActiveIndicator = false });

                        if (PunchoutVisible)
                            TileList.Add(new HomePageTile { TileImage = "punch_out", TileName = AppResources.PunchOut, TileCommand = new Command(OnPunchoutTapped), DisplayNotifCount = false, ShowActiveIndicator = false }); ;

                        if (NonCatVisible)
                            TileList.Add(new HomePageTile { TileImage = "noncat_icon", TileName = AppResources.NonCatalogRequest, TileCommand = new Command(OnSubmitNonCatTapped), DisplayNotifCount = false, ShowActiveIndicator = false }); ;

                        if (userdetails.DisplayOrderStatus == true)
                            TileList.Add(new HomePageTile { TileImage = "order_status", TileName = AppResources.Order_Status, TileCommand = new Command(OrderStatus_Tapped), DisplayNotifCount = false, ShowActiveIndicator = false });

                        // The approval tile starts with its activity indicator on and its badge
                        // hidden. It is seeded with the last count stored by the ReqAprCount
                        // subscription, or a single space, and the subscription's next message
                        // turns the indicator off and sets the badge.
                        if (userdetails.DisplayRequestorApproval == true)
                        {
                            string appr_count = " ";
                            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ReqAprCount"))
                            {
                                appr_count = Xamarin.Forms.Application.Current.Properties["ReqAprCount"].ToString();
                            }
                            TileList.Add(new HomePageTile
                            {
                                TileImage = "req_appr",
                                TileName = AppResources.RequestorApproval,
                                TileCommand = new Command(() => Shell.Current.Navigation.PushAsync(new OrderListScreen("RequestorApproval"))),
                                DisplayNotifCount = false,
                                ShowActiveIndicator = true,
                                NotifCount = appr_count
                            });
                        }

                        if (TechHubVisible)
                            TileList.Add(new HomePageTile { TileImage = "techhub_icon", TileName = AppResources.Tech_Hub, TileCommand = new Command(OnTechHubTapped), DisplayNotifCount = false, ShowActiveIndicator = false });

                        if (TechVaultVisible)
                            TileList.Add(new HomePageTile { TileImage = "techhub_icon", TileName = AppResources.TechVault, TileCommand = new Command(OnTechVaultClicked), DisplayNotifCount = false, ShowActiveIndicator = false });

                        if (HelpVisible)
                            TileList.Add(new HomePageTile { TileImage = "help", TileName = AppResources.Incidents, TileCommand = new Command(PassThroughTapped), DisplayNotifCount = false, ShowActiveIndicator = false });

                        TileList.Add(new HomePageTile { TileImage = "zeusmm_tile", TileName = "Launch Zenrilin MM", TileCommand = new Command(OpenZenrilinMMTapped), DisplayNotifCount = false, ShowActiveIndicator = false });
                        IsListEmpty = false;

                        if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ReqAprCount"))
                        {
                            TileList.Where(x => x.TileImage == "req_appr").FirstOrDefault(x => x.ShowActiveIndicator = false);

                            if (Convert.ToString(Xamarin.Forms.Application.Current.Properties["ReqAprCount"]) != "0")
                            {
                                TileList.Where(x => x.TileImage == "req_appr").FirstOrDefault(x => x.DisplayNotifCount = true);
                            }
                        }


                        // Terms count as not accepted only when the user's T&C flag trims to empty
                        // and the site contract flag is not "Y". For example, flag "" with
                        // contract "N" gives false; flag "" with contract "Y", or any non-blank
                        // flag, gives true.
                        bool Isagree = homePageAPIResponseBO.FrontEndFlags[0].SESSION_UserTAndCFlag.Trim() == "" && homePageAPIResponseBO.FrontEndFlags[0].SESSION_SiteContractFlag != "Y" ? false : true;
                        // Both branches persist the user record, which also saves the access flags
                        // written into it above.
                        if (!Isagree)
                        {
                            userdetails.IsAccptTermsandCond = false;
                            App.Database.UpdateUserDetails(userdetails);
                        }
                        else
                        {
                            userdetails.IsAccptTermsandCond = true;
                            App.Database.UpdateUserDetails(userdetails);
                        }

                        // CatIconVisible mirrors acceptance, as it does in TNCAgreeTapped and
                        // TNCDisagreeTapped.
                        CatIconVisible = userdetails.IsAccptTermsandCond;

                        // Kept in the app-wide Application properties, where code outside this
                        // view model can read these flags.
                        Xamarin.Forms.Application.Current.Properties["PunchoutVisible"] = PunchoutVisible;
                        Xamarin.Forms.Application.Current.Properties["NonCatVisible"] = NonCatVisible;
                        Xamarin.Forms.Application.Current.Properties["SupOrdEntryVisible"] = SupOrdEntryVisible;

                        // Pickup vendors are inserted only when the reply has any; each row keeps
                        // the set ID, vendor ID and name.
                        if (homePageAPIResponseBO.Pickup_VendorList.Count > 0)
                        {
                            List<PickupVendorListTable> pickupVendorList = new List<PickupVendorListTable>();
                            homePageAPIResponseBO.Pickup_VendorList.ForEach(pickup =>
                            {
                                pickupVendorList.Add(new PickupVendorListTable()
                                {
                                    Set_Id = pickup.SETID,
                                    VendorId = pickup.VENDOR_ID,
                                    VendorName = pickup.NAME1
                                });
                            });
                            App.Database.InsertPickupVendors(pickupVendorList);
                        }
                        App.Database.GetPickupVendors();

                        if (homePageAPIResponseBO.HallVendorsTbl.Count >= 0)
                        {
                            List<HALVendorListTable> halVendorList = new List<HALVendorListTable>();
                            homePageAPIResponseBO.HallVendorsTbl.ForEach(pickup =>
                            {
                                halVendorList.Add(new HALVendorListTable()
                                {
                                    Set_Id = pickup.SETID,
                                    VendorId = pickup.VENDOR_ID,
                                    VendorName = pickup.NAME1
                                });
                            });
                            App.Database.InsertHALVendors(halVendorList);
                        }
                        App.Database.GetHALVendors();

                        if (homePageAPIResponseBO.HalCountryCodeTbl.Count >= 0)
                        {
                            List<HALCountryCodeTable> hALCountryCodes = new List<HALCountryCodeTable>();
                            homePageAPIResponseBO.HalCountryCodeTbl.ForEach(pickup =>
                            {
                                hALCountryCodes.Add(new HALCountryCodeTable()
                                {
                                    COUNTRY_2CHAR = pickup.COUNTRY_2CHAR,
                                });
                            });
                            App.Database.InsertHALCountryCodes(hALCountryCodes);
                        }
                        App.Database.GetHALCountryCode();

                        // Category preferences are seeded from TradeCatalogList only while the
                        // local table is empty, so selections saved earlier survive later page
                        // loads. Every seeded row starts unselected.
                        var preferences = App.Database.GetPreference();
                        if (preferences == null || preferences.Count == 0)
                        {
                            if (homePageAPIResponseBO.TradeCatalogList != null)
                            {
                                List<CategoryPreferenceTable> newPreferences = new List<CategoryPreferenceTable>();
                                homePageAPIResponseBO.TradeCatalogList.ForEach(cat =>
                                {
                                    newPreferences.Add(new CategoryPreferenceTable()
                                    {
                                        BussinessUnit = cat.BUSINESS_UNIT_OM,
                                        Description = cat.DESCR,
                                        FieldName = cat.FIELDNAME,
                                        IsSelected = false
                                    });
                                });

                                App.Database.InsertCategoryPreference(newPreferences);
                            }
                        }
                    }
                }

                // Runs even when the API call failed, in which case it sees the initial response
                // object. The first store's address is saved under the key "BentonStoreAddr", and
                // every store's ID and supplier ID are upserted.
                if (homePageAPIResponseBO.StoreLocBenDS != null)
                {
                    if (homePageAPIResponseBO.StoreLocBenDS.Count > 0)
                    {
                        UserDictionaryTable userDictionaryTable = new UserDictionaryTable();
                        userDictionaryTable.Key = "BentonStoreAddr";
                        userDictionaryTable.Value = homePageAPIResponseBO.StoreLocBenDS[0].Bentonville_Address;

                        App.Database.InsertorUpdateUserDictionary(userDictionaryTable);

                        List<BentonvilleStoreListTable> bentonvillestorelist = new List<BentonvilleStoreListTable>();
                        homePageAPIResponseBO.StoreLocBenDS.ForEach(store =>
                        {
                            bentonvillestorelist.Add(new BentonvilleStoreListTable()
                            {
                                StoreId = store.Session_StoreLocBen,
                                VendorId = store.Session_InventorySupplierID
                            });
                        });

                        App.Database.InsertOrUpdateBentonStores(bentonvillestorelist);
                    }
                }

                //Search Result

                predictiveSearchBO.Session_BUSUNIT = userdetails.BusinessUnit;
                // Copies the user's session values into predictiveSearchBO, which
                // SearchTextChanged sends with every suggestion request.
                predictiveSearchBO.Session_USERID = userdetails.UserID;
                predictiveSearchBO.Session_AGENTUSERBU = userdetails.Session_AGENTUSERBU;
                predictiveSearchBO.Session_AGENTUSERID = userdetails.Session_AGENTUSERID;
                predictiveSearchBO.Session_CplusDB = userdetails.Session_CplusDB;
                predictiveSearchBO.Session_CplusDbSQL = userdetails.Session_CplusDbSQL;
                predictiveSearchBO.Session_SITEPREFIX = userdetails.Session_SITEPREFIX;
                predictiveSearchBO.Session_ITEMMODE = userdetails.Session_ITEMMODE;
                predictiveSearchBO.Session_USESOLRSEARCH = userdetails.Session_USESOLRSEARCH;
                predictiveSearchBO.Session_SDICAT = userdetails.Session_SDICAT;
                predictiveSearchBO.Session_SEARCH3M = userdetails.Session_SEARCH3M;
                predictiveSearchBO.Session_SEARCHORONASCO = userdetails.Session_SEARCHORONASCO;
                predictiveSearchBO.Session_SEARCHCAPP = userdetails.Session_SEARCHCAPP;
                predictiveSearchBO.Session_SEARCHMSC = userdetails.Session_SEARCHMSC;
                predictiveSearchBO.Session_SEARCHIMP = userdetails.Session_SEARCHIMP;
                predictiveSearchBO.Session_SEARCHSTAUFFER = userdetails.Session_SEARCHSTAUFFER;
                predictiveSearchBO.Session_ShowPrice = userdetails.Session_ShowPrice;
                predictiveSearchBO.Session_CARTTAXEXMPTFLAG = userdetails.Session_CARTTAXEXMPTFLAG;
                predictiveSearchBO.Session_PRODVIEW = userdetails.Session_PRODVIEW;
                predictiveSearchBO.Session_ZEUSNOCATALOGSITE = userdetails.Session_ZEUSNOCATALOGSITE;
                predictiveSearchBO.Session_ZENRILIN_SITE = userdetails.Session_ZENRILIN_SITE;

                // Keeps the URL of the last external site whose description trims and lower-cases
                // to "techhub". With no match, TechHubURL keeps its previous value.
                if (homePageAPIResponseBO?.ExternalSiteList != null)
                {
                    foreach (var item in homePageAPIResponseBO.ExternalSiteList)
                    {
                        if (item.SITE_DESC.ToLower().Trim() == "techhub")
                        {
                            TechHubURL = item.SITE_URL;
                        }
                    }
                }

                //Getting Terms and Condition
                if (homePageAPIResponseBO.FrontEndFlags[0]?.SESSION_SiteContractFlag != "Y")
                {
                    HomePageResponse.TermsandConditionStatus = userdetails.IsAccptTermsandCond;
                    if (HomePageResponse.TermsandConditionStatus == false)
                    {
                        await progressBar.HideProgressBar();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new TermsAndConditionPopup(this), true);

                    }
                }



                // Release notes come last, after any terms popup has been pushed; the check inside
                // ShowReleaseNotes decides whether anything is shown.
                IsPageLoading = false;
                await progressBar.HideProgressBar();
                if (!IsReleaseNotesShown)
                {
                    await ShowReleaseNotes();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                IsPageLoading = false;
                await progressBar.HideProgressBar();
            }

            // A final hide after the try/catch, so the overlay is dismissed on both the normal and
            // the exception path.
            await progressBar.HideProgressBar();
        }

        /// <summary>
        /// Launches the material-management app through its URL scheme, adding the current work
        /// order when one exists. For example, work order 40012 gives the scheme followed by
        /// "workorder?trackingnumber=40012". When TryOpenAsync reports that nothing can open the
        /// URL, the InstallUpdate alert is shown.
        /// </summary>
        private async void OpenZenrilinMMTapped()
        {
            try
            {
                string url = "zeusmaterialmanagement://";
                var currentworkorder = App.Database.GetOrderHeader();
                if (currentworkorder != null && !string.IsNullOrWhiteSpace(currentworkorder.WorkOrder))
                {
                    url = url + "workorder?trackingnumber=" + currentworkorder.WorkOrder;
                }
                var status = await Xamarin.Essentials.Launcher.TryOpenAsync(url);

                if (!status)
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.InstallUpdate, AppResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Prepares the terms screen state. A new HomePageResponseBO replaces the old one, so
        /// TermsandConditionStatus returns to its default. The fixed terms text is then stored,
        /// with Environment.NewLine separating sections, and the agree and disagree commands are
        /// created.
        /// </summary>
        public void TermsandConditionLoad()
        {
            try
            {
                HomePageResponse = new HomePageResponseBO();

                HomePageResponse.TermsandConditionString = "GARDETRA, Inc. (“GARDETRA”) welcomes you to GARDETRA’s online marketplace (the “Zenrilin eMarketplace”), which enables users to leverage GARDETRA’s buying power to get the best prices with a simple, online marketplace of tail-spend and MRO items and other products and services (“Products”). You, for yourself and on behalf of any person, organization, entity, or employer for which you are acting (collectively, “you”), acknowledge that accessing, viewing, or using Zenrilin eMarketplace is subject to the following terms and conditions (“Terms”).  Your employer or other contracting party may have a MRO Services Agreement or another agreement with GARDETRA that applies to some or all of Zenrilin eMarketplace or Products (collectively, the “Agreement”).  Any Agreement shall govern with respect to those provisions that specifically conflict with the provisions of these Terms and these Terms shall govern with respect to all other non-conflicting provisions." + Environment.NewLine + Environment.NewLine + "Registration.When an individual associated with your organization registers the business and creates the first business user account associated with your organization(“Administrator”), the Administrator can invite others to be part of your account.By entering into these Terms or creating an account, you hereby acknowledge and agree to other additional terms governing your use of particular features, functionality, products and services, including PO Terms and Conditions with respect to you as an “GARDETRA Client”, all of which are incorporated by reference as if fully set forth herein.Each additional user that purchases or otherwise acts on behalf of your organization must register separately to join your account, and any transferring, sharing, or assigning of a registration to any person or entity is strictly prohibited. You are responsible for ensuring that all users affiliated with your account are aware of and comply with these Terms.You and your users may also be required to provide us with certain information about yourself including some types of personally identifiable information, including your name, phone number, email address, billing address and other payment details.Any personal information that you provide to us via Zenrilin eMarketplace is subject to our Privacy Policy.You are responsible for ensuring that your password and account login are kept secret, safe, and secure at all times.GARDETRA will not be held responsible or liable for any misuse of your account in the event that a third party has access to and uses your password and account login in any way.If any Administrator or user that is associated with your account leaves your organization or is no longer authorized to purchase, approve or otherwise act on behalf of you, you are solely responsible for contacting GARDETRA to have that Administrator or user's account closed, disabled or removed from your account." + Environment.NewLine +
                "Quotes.Prices, including any discounts, will be displayed on Zenrilin eMarketplace or may be offered to you in a quotation provided through Zenrilin eMarketplace (“Quote”). Any pricing shall be valid through a date specified on the Quote, if applicable(or if no such date, 5 days) after which it shall be null and void. Any preprinted or other terms and conditions provide by you in connection with your purchase shall be inapplicable, unless otherwise agreed in writing by GARDETRA.Except as otherwise explicitly stated in the applicable Quote, all fees are non-refundable.Where applicable, the fees and the term of use for additional users and other items procured during an existing subscription term will co-terminate with and be prorated through the end date of the subscription term for any applicable Products." + Environment.NewLine +
                "Fees, Pricing, and Payments." + Environment.NewLine + "Pricing.The pricing and invoicing terms for each Product will be set forth in Zenrilin eMarketplace or the applicable Quote. " + Environment.NewLine +
                "Taxes.You are also responsible for paying any governmental taxes imposed in connection with use of Zenrilin eMarketplace or the purchase or any Products made available through Zenrilin eMarketplace, including sales, use, and excise taxes (excluding only taxes on GARDETRA’s net income). To the extent that GARDETRA is obligated to collect such taxes, the applicable tax will be added to your billing account, unless you provide GARDETRA with an exemption certificate or a direct payment certificate for which GARDETRA may claim an available exemption from such taxes." + Environment.NewLine +
                "Credit Card Orders. In case an order is to be paid with a credit card, the user agrees that the debit/credit card details provided to GARDETRA are correct and accurate and that the user is an authorized user of that card." + Environment.NewLine + Environment.NewLine +
                "Prices on Orders.All prices displayed on Zenrilin eMarketplace are quoted in U.S.dollars.Products are only available for delivery to addresses within the 48 contiguous United States.GARDETRA reserves the right without prior notice to discontinue or change specifications and prices on products and services offered on Zenrilin eMarketplace without incurring any obligation to Customer. Products displayed on Zenrilin eMarketplace are available while supplies last. Descriptions of, or references to, products or services on Zenrilin eMarketplace do not imply endorsement of that product or service, or constitute a warranty, by GARDETRA. The receipt by Customer of an order confirmation does not constitute GARDETRA's acceptance of an order. Prior to GARDETRA's acceptance of an order, verification of information may be required. GARDETRA reserves the right at any time after receipt of an order to accept or decline an order, or any portion thereof, even after receipt of an order confirmation from GARDETRA.GARDETRA reserves the right to limit the order quantity on any item and to refuse service to any customer without prior notification. In the event that a Product is listed at an incorrect price, GARDETRA shall have the right to refuse or cancel orders placed for the Product listed at the incorrect price, regardless of whether the order has been confirmed and the account charged.If the account has already been charged for the purchase and the order is canceled, GARDETRA shall promptly issue a credit to the account in the amount of the incorrect price, or provide a refund at Customer’s election. The risk of loss and title for all Products purchased by Customer and shipped by a Supplier or GARDETRA pass to Customer upon delivery to the carrier for shipment." + Environment.NewLine + Environment.NewLine +
                "Payment and Returns.Upon receipt of any Product, Customer shall have 5days to review the Product to verify conformance to these Terms and the applicable documentation.Your failure to give notice of rejection within 5 days of delivery shall be deemed to be acceptance of the Product.  Upon rejection, GARDETRA shall work with the applicable Supplier to encourage the Supplier to cure the reported failure as soon as practicable.You must contact GARDETRA’s customer service at (555) 010-0100 for a Return Merchandise Authorization(“RMA”) before returning any Products.All returns must be in their original, undamaged manufacturer packaging with all original packing slips and documentation and shipped back to the Customer Fulfillment Center from which they originated. If the Product fails to conform to the Terms or the applicable documentation in any material respect, Customer may reject the Product describing the failure in reasonable detail." + Environment.NewLine + Environment.NewLine +
                "Authority.For avoidance of doubt, GARDETRA does not own, distribute or manufacture any Products in Zenrilin eMarketplace. You hereby authorize GARDETRA to exercise such powers to facilitate the purchases and other services as provided herein. GARDETRA is not responsible for any loss or damage incurred as a result of any Products or with respect to your use or disclosure of any Products. If there is a dispute between you and any distributor, manufacturer or other supplier of the Products (a “Supplier”), GARDETRA will provide reasonable assistance and cooperation, but you hereby release GARDETRA from any claims, demands, or damages of any kind and of any nature arising out of or relating to any such dispute." + Environment.NewLine + Environment.NewLine +
                "Limitations.EXCEPT FOR THE WARRANTY TERMS EXPRESSLY PROVIDED BY ANY SUPPLIER, ZENRILIN EMARKETPLACE, PRODUCTS, GARDETRA MATERIALS, SERVICES, CONTENT, INFORMATION, AND OTHER MATERIALS ON, IN AND MADE AVAILABLE THROUGH ZENRILIN EMARKETPLACE ARE PROVIDED “AS IS,” AND NEITHER PARTY MAKES ANY WARRANTIES, EXPRESS OR IMPLIED, INCLUDING THE IMPLIED WARRANTY OF MERCHANTABILITY OR FITNESS FOR A PARTICULAR PURPOSE.IN NO EVENT WILL GARDETRA, SUPPLIERS, OR THEIR RESPECTIVE SUBSIDIARIES OR AFFILIATES, OR THEIR RESPECTIVE DIRECTORS, OFFICERS, EMPLOYEES, AGENTS, SUCCESSORS OR ASSIGNS, BE LIABLE TO CUSTOMER OR ANY OTHER PARTY FOR ANY LOST PROFITS, LOST DATA, INTERRUPTION OF BUSINESS, OR OTHER SPECIAL, INDIRECT, PUNITIVE, INCIDENTAL, OR CONSEQUENTIAL DAMAGES OF ANY KIND, WHETHER IN CONTRACT, TORT (INCLUDING NEGLIGENCE) OR OTHERWISE, ARISING OUT OF OR IN CONNECTION WITH THESE TERMS, ZENRILIN EMARKETPLACE, PRODUCTS, GARDETRA MATERIALS, SERVICES, CONTENT, INFORMATION, AND OTHER MATERIALS ON, IN AND MADE AVAILABLE THROUGH ZENRILIN EMARKETPLACE, AND WHETHER OR NOT SUCH PARTY HAS BEEN ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.IN NO EVENT SHALL GARDETRA BE LIABLE IN THE AGGREGATE FOR ANY CLAIMS OR DAMAGES IN ANY AMOUNT EXCEEDING THE LESSER OF(A) THE AMOUNT OF COST OF THE PRODUCT IN QUESTION OR(B) THE AMOUNTS PAID UNDER THE APPLICABLE ORDER." + Environment.NewLine +
                "Indemnity.Customer shall defend, indemnify and hold GARDETRA and its affiliates, managers, directors, officers, partners, employees, agents, suppliers, successors and assigns(“Indemnitiees”) harmless, to the full extent permitted in law or equity, from and against all claims, actions, suits, or other proceedings, whether civil, criminal, administrative, or investigative(“Claims”) to the extent proximately caused by or resulting from: (a) Customer’s use of Zenrilin eMarketplace, including the Products, except to the extent proximately caused by or resulting from any misrepresentation or non-fulfillment or breach by GARDETRA of any representation or warranty contained in these Terms and(b) any misrepresentation or non-fulfillment or breach by Customer of these Terms or the terms or conditions of any Supplier.Customer shall assume the defense or settlement of any Claim with counsel of its choice; provided that such counsel is reasonably acceptable to GARDETRA.Customer shall advance all expenses incurred by Indemnitees in connection with the investigation, defense, settlement, or appeal of any such Claim.  Indemnitees shall have the right to participate in the defense or settlement of such Claims at their own cost and expense.Customer may not settle, decline to appeal, or otherwise dispose of any such Claim without the prior consent of GARDETRA, which consent shall not be unreasonably withheld.Customer shall not consent to entry into judgment or enter into any settlement that admits Indemnitee liability, provides for injunctive or other non-monetary relief affecting the Indemnitee, or that does not include as an unconditional term the giving by each claimant or plaintiff to the Indemnitee of a release from all liability with respect to such claim.  Customer’s liability under this Section shall be reduced to the extent that Customer is actually prejudiced by GARDETRA’s failure to give notice promptly after GARDETRA learns of such Claim." + Environment.NewLine +
                "Availability; Nature of the Internet.GARDETRA uses reasonable efforts to ensure that Zenrilin eMarketplace is generally available, excluding scheduled maintenance time. GARDETRA will make commercially reasonable efforts to provide notice of scheduled maintenance. However, there may be occasions when access to Zenrilin eMarketplace will be interrupted or unavailable. GARDETRA will use reasonable commercial efforts to minimize such disruption where it is within its reasonable control. Customer agrees that GARDETRA shall not be liable to Customer for any modification, suspension or discontinuance of Zenrilin eMarketplace. Customer understands that the technical processing and transactions of any Products may be transferred unencrypted and involve (a) transmissions over various networks; and(b) changes to conform and adapt to technical requirements of connecting networks or devices.Please be advised that GARDETRA employs standard Secure Sockets Layer(SSL) protocol to encrypt all communications between its customers and GARDETRA’s Zenrilin eMarketplace.However, GARDETRA cannot be held liable beyond these standards for protection of confidentiality for information transmitted across the internet." + Environment.NewLine +
                "Unauthorized Activities.Customer shall not (a) sell, rent, display, sublicense, summarize, or otherwise provide any GARDETRA Materials to any other person or entity; (b) publish any GARDETRA Materials within the meaning of the United States Copyright Act; (c) refer to, reproduce, distribute, make available, or use any item of the GARDETRA Materials as part of any effort to develop any service or product having any characteristics, attributes, expressions, or quality similar to the services or products provided by the GARDETRA herein or to compete with the GARDETRA; (d) reverse engineer, copy, modify, create derivative works, alter, maintain, enhance, remove, or replace data or otherwise modify Zenrilin eMarketplace or other GARDETRA Materials; (e) make any unauthorized use or disclosure of any GARDETRA Materials; or(g) remove from, alter, modify, or deface any copyright or other proprietary notices contained on, affixed to, or encoded or recorded in any item of the GARDETRA Materials.Customer acknowledges and agrees that the unauthorized use of the GARDETRA Materials could cause irreparable harm to GARDETRA and that in the event of such unauthorized use, GARDETRA shall be entitled to an injunction in addition to any other remedies available at law or in equity.GARDETRA reserves the right to audit and electronically monitor Customer’s use of Zenrilin eMarketplace, and to deploy various methods to prevent abuse of Zenrilin eMarketplace, including any of the unauthorized activities discussed above." + Environment.NewLine +
                "Term and Termination. The initial term of these Terms will commence on the Registration Date and continue until terminated by either Party.Either party may, by written notice to other party, terminate these Terms, in whole or in part, in the event that the other party: (a) materially breaches these Terms and such breach is incapable of cure or, with respect to a material breach capable of cure, the other party does not cure such breach within thirty days after receipt of written notice of such breach; or(b) terminates or suspends its business activities, becomes insolvent, undertakes liquidation, admits in writing its inability to pay its debts as they mature, makes an assignment for the benefit of creditors, becomes subject to direct control of a trustee, receiver, or similar authority, or becomes subject to any bankruptcy or insolvency proceeding under federal or state statutes.Notwithstanding the foregoing, GARDETRA may, by written notice to you, terminate these Terms, in whole or in part, in the event that (a) there is little or no activity by you in Zenrilin eMarketplace; or(b) you fail to pay any amount due to GARDETRA within fifteen days after GARDETRA gives you written notice of such non-payment.You may terminate these Terms, or close, disable or remove your account or any of your user’s accounts at any time by contacting us at(555) 010-0199." + Environment.NewLine +
                "Ownership.With the exception of the Products, Zenrilin eMarketplace and all methodology, user interfaces, trademarks, logos, content, and computer code therein(collectively, the “GARDETRA Content”), including the design, structure, selection, coordination, expression, “look and feel,” and arrangement of the Zenrilin eMarketplace, is owned by GARDETRA and is protected by trade dress, trade secret, copyright, patent, and trademark laws, and other intellectual property rights.Zenrilin eMarketplace may not be used, copied, reproduced, modified, republished, disassembled, reverse engineered, uploaded, or distributed in any way for any purpose without GARDETRA’s express prior written consent." + Environment.NewLine +
                "Miscellaneous.These Terms, and all matters arising out of or related to these Terms, shall be governed by and interpreted under the laws of the Commonwealth of Pennsylvania, without giving effect to any conflict or choice of law principles thereof or any similar provision that would cause the law of any other jurisdiction other than the Commonwealth of Pennsylvania to apply.Customer hereby expressly waives any right to a trial by jury, agrees that these Terms shall exclusively be enforced by any federal court located in the Eastern District of Pennsylvania or state court of competent jurisdiction in the Commonwealth of Pennsylvania and consents to the personal jurisdiction and venue of these courts for any lawsuit arising from or related to these Terms.These Terms and the Agreement constitute the complete and exclusive statement of the agreement between the parties with respect to the subject matter of these Terms, and these Terms supersede any and all prior oral or written communications, proposals, representations, and agreements. It may be amended only by mutual agreement expressed in writing and signed by both parties, and any attempted amendment in violation of this Section shall be void. These Terms, and all rights and obligations under these Terms, may be assigned by GARDETRA.These Terms, and all rights and obligations under these Terms, may not be assigned by Customer. Any attempted assignment in violation of this Section shall be void. Except with respect to Suppliers, the parties do not intend, nor shall any clause be interpreted, to create under these Terms any obligations of either GARDETRA or Customer in favor of, or benefits to, or rights in, any third party.The waiver or failure of either party to exercise in any respect any right provided under these Terms shall not be deemed a waiver of such right in the future or a waiver of any other rights established under these Terms.If any provision of these Terms is held to be invalid, illegal or unenforceable for any reason, such invalidity, illegality or unenforceability shall not affect any other provisions of these Terms, and such provision will be deemed modified to the limited extent required to permit its enforcement in a manner most closely representing the intention of the parties as expressed herein. Headings in these Terms are included for reference only and shall not constitute a part of these Terms for any other purpose.When used herein, the words “includes” and “including” and their syntactical variations shall be deemed followed by the words “without limitation. ";
                TNCAgreeCmd = new Command(TNCAgreeTapped);
                TNCDisagreeCmd = new Command(TNCDisagreeTapped);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        /// <summary>
        /// Opens CategoryPreference with an empty first argument and the current catds, without
        /// awaiting the push.
        /// </summary>
        public void FilterByCategoryTapped(object obj)
        {
            try
            {
                Shell.Current.Navigation.PushAsync(new CategoryPreference("", catds));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the acceptance to the Homepage API with an empty body and treats any reply
        /// containing "True" as success; the check is case-sensitive, so "\"True\"" passes and
        /// "true" does not. On success the user record, the CARTVisiblity property and
        /// CatIconVisible are all set true. The top popup is closed whether or not the server
        /// accepted.
        /// </summary>
        public async void TNCAgreeTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();

                var user = App.Database.GetCurrentUserDetails();
                var APIResponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.Homepage,
                                                API.constants.methodNames.TermsnConditionAccept_Click,
                                                "",
                                                APIType.SDIAPI);
                bool isAccepted = APIResponse.Contains("True") ? true : false;
                if (isAccepted)
                {
                    user.IsAccptTermsandCond = true;
                    App.Database.UpdateUserDetails(user);
                    Xamarin.Forms.Application.Current.Properties["CARTVisiblity"] = user.IsAccptTermsandCond;
                    CatIconVisible = user.IsAccptTermsandCond;
                }
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Records the refusal locally only, with no API call: the user record, CARTVisiblity and
        /// CatIconVisible become false, and the top popup is closed without awaiting.
        /// </summary>
        public void TNCDisagreeTapped()
        {
            try
            {
                var user = App.Database.GetCurrentUserDetails();
                user.IsAccptTermsandCond = false;
                App.Database.UpdateUserDetails(user);
                Xamarin.Forms.Application.Current.Properties["CARTVisiblity"] = user.IsAccptTermsandCond;
                CatIconVisible = user.IsAccptTermsandCond;

                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Runs a text search. The suggestion list is hidden first in every case, and blank text
        /// stops there. Otherwise apostrophes, plus signs and minus signs are removed ("O-ring's"
        /// becomes "Orings") and suggestions are cleared. SearchresultScreen opens only when the
        /// shipment-method check returns non-blank text other than lowercase "close" and the stored
        /// user has accepted the terms. The search text is cleared whether or not navigation
        /// happened.
        /// </summary>
        public async Task OnSearchTapped()
        {
            try
            {
                //Disabling SugList Visible Property When Search Clicked
                SugListVisible = false;
                SugListHeight = 0;

                var userdetails = App.Database.GetCurrentUserDetails();

                if (SearchTxt.Trim() != "")
                {
                    SearchTxt = SearchTxt.Replace("'", "");
                    SearchTxt = SearchTxt.Replace("+", "");
                    SearchTxt = SearchTxt.Replace("-", "");
                    SugList.Clear();
                    IsImageSearch = false;
                    ImageUploaddetailsBO ImageDetails = null;

                    string isProceed = await WorkOrderHelper.CheckShipmentMethodPreference();
                    if (!string.IsNullOrEmpty(isProceed) && isProceed != "close" && userdetails.IsAccptTermsandCond)
                    {
                        await Shell.Current.Navigation.PushAsync(new SearchresultScreen(SearchTxt, PickupSuppliersOnly, IsImageSearch, ImageDetails));
                    }
                    SearchTxt = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// With a current work order, the status screen receives WOOrderstatuslist; otherwise it
        /// gets an empty collection. Either way the tapped OrderNo is passed along.
        /// </summary>
        public void OnOrderTapped(OrderStatusBO orderStatus)
        {
            try
            {
                var Orderheaderdetails = App.Database.GetOrderHeader();
                if (Orderheaderdetails != null && Orderheaderdetails.WorkOrder != null)
                    Shell.Current.Navigation.PushAsync(new OrderStatusScreen(WOOrderstatuslist, orderStatus.OrderNo));
                else
                    Shell.Current.Navigation.PushAsync(new OrderStatusScreen(new ObservableCollection<OrderStatusBO>(), orderStatus.OrderNo));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same work-order test as OnOrderTapped: the work order's status list when one
        /// exists, otherwise the screen's parameterless constructor.
        /// </summary>
        public void OnViewAllTapped()
        {
            try
            {
                var Orderheaderdetails = App.Database.GetOrderHeader();
                if (Orderheaderdetails != null && Orderheaderdetails.WorkOrder != null)
                    Shell.Current.Navigation.PushAsync(new OrderStatusScreen(WOOrderstatuslist));
                else
                    Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public async void OnSubmitNonCatTapped()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new NonCatalogRequestScreen(false));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public void OnSubmitSourcedNonCatTapped()
        {
            try
            {
                Shell.Current.Navigation.PushAsync(new SourcedNoncatEntry(false));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        public void OnPunchoutTapped()
        {
            try
            {
                Shell.Current.Navigation.PushAsync(new PunchOutScreen(false));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes search suggestions for the current text, sending predictiveSearchBO with
        /// keywordStartsWith set to SearchTxt through the timeout API type. A reply is parsed when
        /// it lacks "error" in any case or contains "[". A decoded value that is blank or starts
        /// with "[null" hides the list; otherwise the list height is 23 per suggestion, so 4
        /// suggestions give 92. Blank text just hides the list.
        /// </summary>
        public async void SearchTextChanged()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(SearchTxt) && !string.IsNullOrEmpty(SearchTxt))
                {
                    predictiveSearchBO.keywordStartsWith = SearchTxt;

                    var APIres = await APIHelper.CallAPIAsync(API.constants.moduleNames.Menu,
                                                API.constants.methodNames.Menu_SearchSuggestions,
                                                predictiveSearchBO,
                                                APIType.GARDETRATimeout);

                    if (APIres.ToLower().Contains("error") == false || APIres.Contains("["))
                    {
                        string json = (string)JsonConvert.DeserializeObject(APIres);

                        if (json.StartsWith("[null") || string.IsNullOrWhiteSpace(json))
                        {
                            SugListVisible = false;
                            SugListHeight = 0;
                        }
                        else
                        {
                            // SugList is replaced rather than refilled, so the bound collection
                            // instance changes with each response.
                            SugList = JsonConvert.DeserializeObject<ObservableCollection<string>>(json);

                            if (SugList.Count > 0)
                            {
                                SugListVisible = true;
                                SugListHeight = SugList.Count * 23;
                            }
                            else
                            {
                                SugListVisible = false;
                                SugListHeight = 0;
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(SearchTxt) && string.IsNullOrEmpty(SearchTxt))
                    {
                        SugListVisible = false;
                        return;
                    }
                }
                else
                    SugListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        /// <summary>
        /// Copies the chosen suggestion into SearchTxt and runs the full search, with the same
        /// character stripping and checks as the search button.
        /// </summary>
        public async void SuglistTapped(string obj)
        {
            try
            {
                SearchTxt = obj;
                await OnSearchTapped();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Hides the keyboard, then shows the dropdown only when SiteList has entries; otherwise a
        /// long toast reports that no sites are available.
        /// </summary>
        public void SiteDropDownTapped()
        {
            try
            {
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();

                if (SiteList.Count > 0)
                    DDownListVisible = true;
                else
                    DependencyService.Get<IMessage>().LongAlert(AppResources.NoSitesAvailable);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the selected label, then looks up the URL in SiteDetailsList by exact Site text.
        /// For a name not in the list, IndexOf returns -1, the indexer throws, and the exception is
        /// logged with SelSite already changed and the dropdown still open.
        /// </summary>
        public void DropDownListTapped(string siteobj)
        {
            try
            {
                SelSite = siteobj;

                SelSiteLink = SiteDetailsList[SiteDetailsList.IndexOf(SiteDetailsList.Where(site => site.Site == siteobj).FirstOrDefault())].SiteUrl;

                DDownListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public void CloseDDownTapped()
        {
            try
            {
                DDownListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Always shows the LinkRefInfo warning first and opens SelSiteLink only after the user
        /// dismisses it.
        /// </summary>
        public async void GoToLinkTapped()
        {
            try
            {
                await Shell.Current.DisplayAlert(AppResources.Warning, AppResources.LinkRefInfo, AppResources.Ok);
                await Browser.OpenAsync(SelSiteLink.ToString(), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Requests a pass-through login link for the homepage and opens it. The user counts as
        /// third-party when the stored third-party company ID is non-blank and not "0"; for example
        /// "0" or "" gives false and "12" gives true. The reply is decoded as a JSON string twice,
        /// so the doubly quoted value becomes the plain text that Browser.OpenAsync receives. A
        /// blank result shows the server-error toast.
        /// </summary>
        public async void PassThroughTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();

                var userdetailsdb = App.Database.GetCurrentUserDetails();
                var inputBO = new PassThroughAuthe();
                inputBO.UserID = userdetailsdb.UserID;
                inputBO.UserBu = userdetailsdb.BusinessUnit;
                inputBO.EmailID = userdetailsdb.EmailAddress;
                inputBO.PassWord = "";
                inputBO.OrderNumber = "";
                inputBO.PONumber = "";
                inputBO.IsThirdParty = !string.IsNullOrWhiteSpace(userdetailsdb.Session_THIRDPARTY_COMP_ID) && userdetailsdb.Session_THIRDPARTY_COMP_ID != "0";
                inputBO.HomepageRequest = true;
                inputBO.customFields = new List<customFields>() { new NortaTro.Models.customFields() { customFieldName = "order_number", customFieldValue = "" } };

                string APIResponse = await APIHelper.CallAPIAsync(API.constants.moduleNames.PassThroughAuthe,
                                                 constants.methodNames.PassThroughAuthe_PassAutheInitialize,
                                                 inputBO,
                                                 NortaTro.Enums.APIType.GARDETRASecure);

                await progressBar.HideProgressBar();
                string json1 = (string)JsonConvert.DeserializeObject(APIResponse);
                json1 = (string)JsonConvert.DeserializeObject(json1);

                if (!string.IsNullOrWhiteSpace(json1))
                {
                    await Browser.OpenAsync(json1);
                }
                else
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrOccuredinServer + "," + AppResources.PleaseTryAgain + "!");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Resets all search preferences after a Yes on the confirmation; No changes nothing.
        /// Selected categories are unselected one by one, the Category and Trade dictionary rows
        /// are removed and catds is emptied. Selected suppliers are unselected and saved back,
        /// while the manufacturer table is cleared outright. The BOM is cleared and the three
        /// selection labels are blanked.
        /// </summary>
        public async Task ClearPreferenceTapped()
        {
            try
            {
                if (await Shell.Current.DisplayAlert(AppResources.Warning + "!", AppResources.ClrPreferenceAlertTxt + "?", AppResources.Yes, AppResources.No))
                {
                    await progressBar.ShowProgressBar();
                    var selectedcatList = App.Database.GetSelectedCategoryList();

                    if (selectedcatList.Count() > 0)
                    {
                        foreach (var cat in selectedcatList)
                        {
                            cat.IsSelected = false;
                            App.Database.UpdatePreference(cat);
                        }
                    }

                    App.Database.RemoveUserDictionary("Category");
                    App.Database.RemoveUserDictionary("Trade");
                    catds = new DataSet();

                    var selectedsuppList = App.Database.GetSupplierList();
                    if (selectedsuppList != null && selectedsuppList.Count > 0)
                    {
                        selectedsuppList.Where(x => x.IsSelected == true).ForEach(x => x.IsSelected = false);
                        App.Database.InsertorUpdateSuppliers(selectedsuppList);
                    }

                    var selectedMfgList = App.Database.GetManufacturerList();
                    if (selectedMfgList != null && selectedMfgList.Count > 0)
                    {
                        selectedMfgList.Where(x => x.IsSelected == true).ForEach(x => x.IsSelected = false);
                        App.Database.clearManufactureTable();
                    }

                    App.Database.ClearBOM();

                    await progressBar.HideProgressBar();

                    SelectedCatText = "";
                    SelectedManfText = "";
                    SelectedSuppText = "";

                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ClrPreferenceTxt);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Passes this instance to SearchPageScreen; the push is not awaited.
        /// </summary>
        public void SearchPageTapped()
        {
            Shell.Current.Navigation.PushAsync(new SearchPageScreen(this));
        }
        public void TruckStuckTapped()
        {
            Shell.Current.Navigation.PushAsync(new TruckStock());
        }

        public void OrderStatus_Tapped()
        {
            Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
        }

        public async void SOE_Tapped()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new SupplierOrderEntryScreen());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Drops the current work order: clears the local cart and the Category and Trade
        /// dictionary rows, and hides the work-order area. It then deletes the user cart through
        /// ShoppingCartPageLoadUtility, which gets the shared overlay, shows a toast and resets the
        /// IspickupSupplier preference to NotSelected.
        /// </summary>
        public async void ClearWOTapped()
        {
            try
            {
                App.Database.ClearShoppingCart(true);
                App.Database.RemoveUserDictionary("Category");
                App.Database.RemoveUserDictionary("Trade");

                WOVisibility = false;
                await ShoppingCartPageLoadUtility.DeleteUserCart(progressBar);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Workordercleared);
                Preferences.Set("IspickupSupplier",PreferenceState.NotSelected.ToString());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the release-notes popup at most once per version and build. The first gate passes
        /// on the first launch ever, or when the previous and current version or build differ. The
        /// second gate compares the stored "PreviousVersion" with "version.build" (2.3 and 41 give
        /// "2.3.41"); a match means the notes were already shown. After the popup, an
        /// IsHistoryClicked preference of "True" is reset to "False" and the history page opens.
        /// </summary>
        public async Task ShowReleaseNotes()
        {
            try
            {
                var first = VersionTracking.IsFirstLaunchEver;
                if (VersionTracking.IsFirstLaunchEver || (VersionTracking.PreviousVersion != null && VersionTracking.CurrentVersion != null && (VersionTracking.PreviousVersion != VersionTracking.CurrentVersion)) || ((VersionTracking.PreviousBuild != null && VersionTracking.CurrentBuild != null) && (VersionTracking.PreviousBuild != VersionTracking.CurrentBuild)))
                {
                    var value = Preferences.Get("PreviousVersion", "nothing");
                    if (value != null && value.ToString() != (VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild))
                    {
                        await Shell.Current.Navigation.ShowPopupAsync(new ReleaseNotesPopup());
                        var value1 = Preferences.Get("IsHistoryClicked", "NotSelected")?.ToString();
                        if (value1 == "True")
                        {
                            Preferences.Set("IsHistoryClicked", "False");
                            await Shell.Current.Navigation.PushAsync(new ReleaseNotesHistoryWebView());
                        }
                    }

                }
                // Written on every call that gets this far, whether or not the popup showed, so
                // the stored marker tracks the running version and build.
                Preferences.Set("PreviousVersion", VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }
    }
}
