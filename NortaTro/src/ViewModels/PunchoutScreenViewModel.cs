/*
 * Loads the punch-out vendor list for the signed-in user. For one chosen vendor it fetches the
 * supplier site address and the session vendor configuration, then turns the cXML order message
 * returned from that site into cart rows. The parameterless constructor drives the list page
 * through PageLoad, which decodes a double-encoded DataSet, caches logos through binddata and
 * Getimage, and publishes the list. The three-argument constructor drives the details page through
 * PunchoutDetailsPageLoad. VendorConfig and vendorID are set on the details path and later read by
 * GetItemDetailsFromVendorSite, so that method depends on the details load having finished first.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Threading.Tasks;
using NortaTro.Models;
using Sharpnado.CollectionView.RenderedViews;
using System.Runtime.Serialization.Json;
using System.Dynamic;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// One view model serves both the punch-out list page and the vendor details page, and which
    /// fields are filled depends on the constructor used.
    /// </summary>
    class PunchoutScreenViewModel : PunchoutModel
    {
        /// <summary>
        /// Kept in step with HeartIcon: OnFavPageTapped passes the current value in and stores the
        /// value it gets back.
        /// </summary>
        public bool IsFavPage = false;
        public List<FavoritePagesTable> FavPages { get; set; }
        string VendorConfig;
        string vendorID;
        public string vendorName { get; set; }
        bool _tabbarvisible = false;
        public bool TabbarVisible
        {
            get
            {
                return _tabbarvisible;
            }
            set
            {
                SetProperty(ref _tabbarvisible, value);
            }
        }
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// vendorList is what the page shows and what the details constructor receives, while
        /// vendrlist holds the freshly loaded list before the location filter is applied.
        /// </summary>
        List<PunchoutBO> vendorList = new List<PunchoutBO>();
        List<PunchoutBO> vendrlist = new List<PunchoutBO>();
        /// <summary>
        /// This Constructor for PunchoutScreen Page Load 
        /// </summary>
        public PunchoutScreenViewModel()
        {
            // PageLoad is async void, so the constructor returns as soon as PageLoad reaches its
            // first await, and the command and heart icon are set up while the list is still
            // loading.
            try
            {

                PageLoad();
                FavPageCmd = new Command(OnFavPageTapped);

                TabbarVisible = true;
                SetFavPageICon();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// this constructor for Punchoutscreen details page
        /// </summary>
        public PunchoutScreenViewModel(string VendorID, List<PunchoutBO> vList, string VendorName)
        {
            try
            {
                // The passed list replaces the field, so the details path does not reload vendors.
                vendorList = vList;
                vendorID = VendorID;
                // A blank name becomes "-" so that cart rows built later always carry some
                // supplier text.
                vendorName = string.IsNullOrWhiteSpace(VendorName) ? "-" : VendorName;
                PunchoutDetailsPageLoad(VendorID);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Loading of Punchout Vendor list
        /// </summary>
        private async void PageLoad()
        {
            // Any failure, including the network call and decoding, lands in the catch, which logs
            // it and hides the progress bar and leaves PunchoutVendorsList as it was.
            try
            {
                await progressBar.ShowProgressBar();
                var userInfo = App.Database.GetCurrentUserDetails();
                // Request body for the vendor list API; the requestor is sent as "First, Last", so
                // the names Ann and Lee give "Ann, Lee".
                var jsonData = new
                {
                    BU = userInfo.BusinessUnit,
                    POS = 22,
                    SOURCESYSTEM = "GARDETRA",
                    BUYER = userInfo.UserID,
                    REQUESTOR = userInfo.FirstName + ", " + userInfo.LastName,
                    LOCATION = userInfo.Location,
                    THIRDPARTY_COMP_ID = userInfo.Session_THIRDPARTY_COMP_ID
                };

                var response = await APIHelper.CallAPIAsync(moduleNames.Punchout, methodNames.Punchout_PageLoad, jsonData, Enums.APIType.GARDETRASecure);
                // The response is a JSON string literal whose content is itself a serialized
                // DataSet, hence the two decoding passes, and only the first table is read.
                var obj = JsonConvert.DeserializeObject<DataSet>(JsonConvert.DeserializeObject<string>(response));
                vendrlist = obj.Tables[0].AsEnumerable().Select(dataRow => new PunchoutBO
                {
                    VendorId = dataRow.Field<string>("VENDOR_ID"),
                    VendorName = dataRow.Field<string>("PUNCHOUT_NAME"),
                    VendorIconURL = (dataRow.Field<string>("LOGOIMAGE").StartsWith("https://") ? dataRow.Field<string>("LOGOIMAGE") : (Environment.GetEnvironmentVariable("NORTATRO_API_URL") ?? "https://mobileapi.example/QA/") + dataRow.Field<string>("LOGOIMAGE")
                    ),
                    VendorOrgName = string.IsNullOrWhiteSpace(dataRow.Field<string>("NAME1")?.ToUpper()) ? "-" : dataRow.Field<string>("NAME1").ToUpper()
                }

                 ).ToList();

                //this FInal for getting image coming as null in punchout CollectionView
                await binddata();
                //for Getting the Vendors using BU and side based
                vendorList = vendrlist;
                // An empty result sets IsVendorsVisible to true, which here marks the no-vendors
                // state rather than the list itself.
                if (vendorList.Count > 0)
                {
                    // For location "PR" one vendor ID is dropped; when it is absent FirstOrDefault
                    // yields null and Remove finds nothing to remove.
                    if (userInfo.Location == "PR")
                        vendorList.Remove(vendorList.Where(x => x.VendorId == "W000000091").FirstOrDefault());
                    PunchoutVendorsList = vendorList;
                    // The list is also kept in application properties under "PunchoutVList" so
                    // other screens can read it without another call.
                    Application.Current.Properties["PunchoutVList"] = PunchoutVendorsList;
                    IsVendorsVisible = false;
                }
                else
                {
                    IsVendorsVisible = true;
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }

        }
        //this task is saving the Vendor details to SQLlite table
        private async Task binddata()
        {
            // Runs after vendrlist is filled and before it is copied to vendorList, so shown
            // vendors already have their imageSource. Logos are fetched one after another, and the
            // vendor ID and logo URL pairs are written to the local database in a single call. A
            // failure part way stops the loop, leaves later vendors without an image and skips the
            // save.
            try
            {
                List<PunchoutMerchantTable> vendor = new List<PunchoutMerchantTable>();
                if (vendrlist.Count > 0)
                {
                    foreach (var item in vendrlist)
                    {
                        item.imageSource = await Getimage(item.VendorIconURL);
                        vendor.Add(new PunchoutMerchantTable() { VendorId = item.VendorId, LogoUrl = item.VendorIconURL });
                    }
                    App.Database.InsertorUpdatePunchoutURL(vendor);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        //this method is Downloading Punchout Vendor Image Icons
        private async Task<ImageSource> Getimage(string vendorIconURL)
        {
            // Looks in the disk cache first and downloads only on a miss, then reloads from disk,
            // so cached and fresh logos are returned the same way. Errors are logged, and whatever
            // Source holds at that point, possibly null, is returned.
            var _downloadedImage = new Image();
            try
            {
                _downloadedImage.Source = ImageDownload.GetFromDisk(vendorIconURL);
                if (_downloadedImage.Source == null)
                {
                    byte[] imgBytes = await ImageDownload.DownloadImage(vendorIconURL);
                    ImageDownload.SaveToDisk(vendorIconURL, imgBytes);
                    _downloadedImage.Source = ImageDownload.GetFromDisk(vendorIconURL);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            return _downloadedImage.Source;
        }
        /// <summary>
        /// This method is used to change the favorite icon based on the latest changes in the database
        /// </summary>
        public void SetFavPageICon()
        {
            try
            {
                // Favourites are read from the local database on each call, so the icon follows
                // the stored state rather than the in-memory flag.
                FavPages = App.Database.GetFavouriteUserPages();
                var favPage = FavPages.Where(x => x.PageName.Equals(nameof(Views.PunchOutScreen))).FirstOrDefault();

                IsFavPage = favPage != null;
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        //This PunchoutSite Page load method "url,NavUrl,vendorID,session Vendorconfig"
        private async void PunchoutDetailsPageLoad(string VendorID)
        {
            // Sends the vendor ID with user details and fixed site fields to the logo-click API.
            // The reply is a JSON string holding a JSON array, and only its first element is read.
            try
            {
                await progressBar.ShowProgressBar();
                vendorID = VendorID;
                var userInfo = App.Database.GetCurrentUserDetails();
                var jsonData = new
                {
                    BU = userInfo.BusinessUnit,
                    POS = 22,
                    SOURCESYSTEM = "GARDETRA",
                    BUYER = userInfo.UserID,
                    REQUESTOR = userInfo.FirstName + ", " + userInfo.LastName,
                    VENDORID = VendorID,
                    ORDERNO = "",
                    ZEUSURL = "http://localhost/SDIXZEUS/",
                    WORKORDER = "",
                    CHARGECODE = "",
                    EMAIL = userInfo.EmailAddress,
                    CUSTID = userInfo.Session_CUSTID,
                    SITENAME = "Sample Plant - Riverside",
                    SERVERURL = "http://203.0.113.10:8080"
                };
                JArray obj = JsonConvert.DeserializeObject<JArray>(JsonConvert.DeserializeObject<string>(await APIHelper.CallAPIAsync(moduleNames.Punchout, methodNames.Punchout_LogoClick, jsonData, Enums.APIType.GARDETRASecure)));

                // VendorConfig is kept for GetItemDetailsFromVendorSite, which sends it back to
                // the server and checks it when choosing a price.
                VendorConfig = (obj[0]["Session_VENDOR_CONFIG"]).ToString();
                // A blank redirect becomes an empty string, and the two visibility flags are
                // always set as opposites so that either the site view or the not-available
                // message shows.
                VendorDetailsURL = string.IsNullOrWhiteSpace((obj[0]["RedirectURL"]).ToString()) ? string.Empty : (obj[0]["RedirectURL"]).ToString();
                if (string.IsNullOrWhiteSpace(VendorDetailsURL))
                {
                    IsVendorSiteAvailable = false;
                    IsVendorSiteNotAvailable = true;
                }
                else
                {
                    IsVendorSiteAvailable = true;
                    IsVendorSiteNotAvailable = false;
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// This function will be called when the favorite icon is tapped
        /// </summary>
        public async void OnFavPageTapped()
        {
            try
            {
                var userInfo = App.Database.GetCurrentUserDetails();
                // The helper receives the current favourite state and returns the new one, and the
                // heart icon follows the returned value.
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Punch-Out", AppResources.PickupFromLocalSupplier, nameof(Views.PunchOutScreen), "/punchout", userInfo);
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                // On failure the user sees a short generic alert and IsFavPage keeps its previous
                // value.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Getting the Punchoutitems from Supplierwebsite and Inserting into CartScreen
        /// </summary>
        public async void GetItemDetailsFromVendorSite(string PunchoutXMLFileName)
        {
            try
            {
                // Takes the name of a punch-out XML file; the API returns that file's contents as
                // cXML text. Each ItemIn child of PunchOutOrderMessage becomes one cart row, and
                // other child nodes are not added.
                await progressBar.ShowProgressBar();
                var userInfo = App.Database.GetCurrentUserDetails();

                // Many session flags travel with the vendor configuration, and the key name and
                // key value fields are sent as empty strings.
                var jsonData = new
                {
                    Config = VendorConfig,
                    PunchoutXMLFileName = PunchoutXMLFileName,
                    UrlEncryptKey = "",
                    NoCatalogSite = userInfo.Session_ZEUSNOCATALOGSITE,
                    ZenrilinSiteNameAppName = userInfo.Session_ZENRILIN_SITE,
                    BusinessUnit = userInfo.BusinessUnit,
                    UserId = userInfo.UserID,
                    AgentUserId = userInfo.Session_AGENTUSERID,
                    AgentUserBU = userInfo.Session_AGENTUSERBU,
                    SiteCurrency = userInfo.SESSION_SITE_CURRENCY,
                    ContSKUInputKeyName = "",
                    ContSKUInputValue = "",
                    CplsDB = userInfo.Session_CplusDB,
                    SessionSitePrefix = userInfo.Session_SITEPREFIX,
                    SessionItemMode = userInfo.Session_ITEMMODE,
                    SessionUsesolrsearch = userInfo.Session_USESOLRSEARCH,
                    SessionWebserviceurl = "",
                    SearchORONASCO = userInfo.Session_SEARCH3M,
                    SearchORON = userInfo.Session_SEARCHORONASCO,
                    SearchCAPP = userInfo.Session_SEARCHCAPP,
                    searchMSC = userInfo.Session_SEARCHMSC,
                    SearchIMP = userInfo.Session_SEARCHIMP,
                    SearchSTAUFFER = userInfo.Session_SEARCHSTAUFFER,
                    SessionCplusDBSQL = userInfo.Session_CplusDbSQL,
                    SessionWEBSITEID = userInfo.Session_WEBSITEID,
                    TaxExemptFlag = userInfo.Session_CARTTAXEXMPTFLAG,
                    NetSilverKeyName = "",
                    NetSilverKeyValue = "",
                    TaxExemptIndicatorKeyName = ""
                };

                // The reply is decoded once as JSON and its string form is loaded as XML, so a
                // reply that is not well-formed XML throws and goes to the catch.
                var obj = JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.Shopredirect, methodNames.Shopredirect_ReturnPunchoutXMLContents, jsonData, Enums.APIType.GARDETRASecure)).ToString();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(obj);
                XmlNode xmlHeader = xmlDoc.SelectSingleNode("cXML/Header");
                string VenName = vendorName;

                XmlNode xmlItem = xmlDoc.SelectSingleNode("cXML/Message/PunchOutOrderMessage");
                XmlNode xmlSupplierPartNo = null;
                OrderLineItemsTable orderlineitem = null;
                if (xmlItem != null)
                {
                    foreach (XmlNode xmlItemIn in xmlItem.ChildNodes)
                    {
                        // A new row object is created for every child node, including non-ItemIn
                        // ones, so after the loop orderlineitem refers to the row for the last
                        // child seen.
                        orderlineitem = new OrderLineItemsTable();
                        // When the vendor name in lower case equals "duns", a fixed supplier name
                        // is stored instead; otherwise the vendor name is used as given.
                        orderlineitem.RcmdSupplierName = VenName.ToLower() == "duns" ? "W W Quavarix" : VenName;
                        orderlineitem.Supplier = VenName.ToLower() == "duns" ? "W W Quavarix" : VenName;
                        orderlineitem.SupplierID = vendorID;
                        orderlineitem.ItemType = LineItemType.CatalogItem;
                        orderlineitem.IsPunchoutItem = true;
                        if (xmlItemIn.Name == "ItemIn")
                        {
                            // Parsed with the invariant culture. A missing quantity attribute throws
                            // and stops the loop, and items already added stay in the cart.
                            orderlineitem.Quantity = Convert.ToDouble(xmlItemIn.Attributes.GetNamedItem("quantity").Value, CultureInfo.InvariantCulture.NumberFormat);
                            // For these two vendor IDs the cart part number comes from
                            // SupplierPartAuxiliaryID, and for every other vendor it comes from
                            // SupplierPartID. A missing element gives "-", and found values are
                            // upper-cased.
                            if ((vendorID != null) && ((vendorID == "W000000091") || (vendorID == "0000006911")))
                            {
                                xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemID/SupplierPartAuxiliaryID");
                                if (xmlSupplierPartNo != null)
                                {
                                    orderlineitem.SupplierPartNum = xmlSupplierPartNo.InnerText.ToUpper();
                                }
                                else
                                {
                                    orderlineitem.SupplierPartNum = "-";
                                }
                            }
                            else
                            {
                                xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemID/SupplierPartID");
                                if (xmlSupplierPartNo != null)
                                {
                                    orderlineitem.SupplierPartNum = xmlSupplierPartNo.InnerText.ToUpper();
                                }
                                else
                                {
                                    orderlineitem.SupplierPartNum = "-";
                                }
                            }

                            // SupplierPartNo always comes from the auxiliary ID whatever the
                            // vendor. It is used below in the description and as a manufacturer
                            // part fallback.
                            xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemID/SupplierPartAuxiliaryID");
                            if (xmlSupplierPartNo != null)
                            {
                                orderlineitem.SupplierPartNo = xmlSupplierPartNo.InnerText.ToUpper();
                            }
                            else
                            {
                                orderlineitem.SupplierPartNo = "-";
                            }

                            xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/Description");
                            if (xmlSupplierPartNo != null)
                            {
                                orderlineitem.ItemDesc = xmlSupplierPartNo.InnerText.ToUpper().Trim();


                                // SupplierPartNo is "-" when the element is missing, so that case
                                // still appends. For example, "Hex Bolt" with no auxiliary ID
                                // becomes "HEX BOLT SUPPLIERPART: -".
                                if (orderlineitem.SupplierPartNo.Trim() != "")
                                {
                                    orderlineitem.ItemDesc = orderlineitem.ItemDesc + " SUPPLIERPART: " + orderlineitem.SupplierPartNo.Trim();
                                }
                            }
                            else
                            {
                                orderlineitem.ItemDesc = "-";
                            }

                            xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/UnitOfMeasure");
                            if (xmlSupplierPartNo != null)
                            {
                                // A unit of measure that is present but blank is stored as an
                                // empty string, while a missing element gives "-".
                                orderlineitem.UOM = (string.IsNullOrWhiteSpace(xmlSupplierPartNo.InnerText.ToUpper()) ? "" : xmlSupplierPartNo.InnerText.ToUpper());
                            }
                            else
                            {
                                orderlineitem.UOM = "-";
                            }

                            xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/ManufacturerPartID");
                            if (xmlSupplierPartNo != null)
                            {
                                // For vendor "W000000154" a blank or missing manufacturer part
                                // number falls back to SupplierPartNo, and any other vendor gets
                                // "-".
                                if (!string.IsNullOrWhiteSpace(xmlSupplierPartNo.InnerText.ToUpper().Trim()))
                                {
                                    orderlineitem.MfgPartNo = xmlSupplierPartNo.InnerText.ToUpper().Trim();
                                }
                                else
                                {
                                    //If coming as Blank from Punchout Supplier. If Supplier is ESP mfg =suplier
                                    orderlineitem.MfgPartNo = vendorID == "W000000154" ? orderlineitem.SupplierPartNo : "-";
                                }
                            }
                            else
                            {
                                //If Tag Not Avilable in the Punchout values. If Supplier is ESP mfg =suplier
                                orderlineitem.MfgPartNo = vendorID == "W000000154" ? orderlineitem.SupplierPartNo : "-";
                            }

                            xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/ManufacturerName");
                            if (xmlSupplierPartNo != null)
                            {
                                if (!string.IsNullOrWhiteSpace(xmlSupplierPartNo.InnerText.ToUpper().Trim()))
                                {
                                    orderlineitem.MfgName = xmlSupplierPartNo.InnerText.ToUpper().Trim();
                                }
                                else
                                {
                                    orderlineitem.MfgName = "-";
                                }
                            }
                            else
                            {
                                orderlineitem.MfgName = "-";
                            }

                            // Cost is read first, and Money then overwrites it when VendorConfig
                            // contains the marker tested below or when no nonzero Cost was set.
                            // With Cost 12.50 and Money 13.00 the price stays 12.5 unless the
                            // marker is present, in which case it becomes 13. When neither element
                            // exists both prices are set to 0.
                            if (xmlItemIn.SelectSingleNode("ItemDetail/UnitPrice/Cost") != null || xmlItemIn.SelectSingleNode("ItemDetail/UnitPrice/Money") != null)
                            {
                                xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/UnitPrice/Cost");
                                if (xmlSupplierPartNo != null && !string.IsNullOrWhiteSpace(xmlSupplierPartNo.InnerText))
                                {
                                    // Base and unit price always get the same value, and the
                                    // invariant culture makes "12.50" parse as 12.5 whatever the
                                    // device locale.
                                    orderlineitem.BasePrice = orderlineitem.UnitPrice = Convert.ToDouble(xmlSupplierPartNo.InnerText, CultureInfo.InvariantCulture.NumberFormat);
                                }

                                xmlSupplierPartNo = xmlItemIn.SelectSingleNode("ItemDetail/UnitPrice/Money");
                                if (xmlSupplierPartNo != null && !string.IsNullOrWhiteSpace(xmlSupplierPartNo.InnerText) && (VendorConfig.IndexOf("QUAVARIX") > -1 || orderlineitem.UnitPrice == 0)) //--Quavarix fix 5-13-2011
                                {
                                    orderlineitem.BasePrice = orderlineitem.UnitPrice = Convert.ToDouble(xmlSupplierPartNo.InnerText, CultureInfo.InvariantCulture.NumberFormat);
                                }
                            }
                            else
                            {
                                orderlineitem.BasePrice = orderlineitem.UnitPrice = 0;
                            }
                            // Descriptions are capped at 254 characters, so a 300-character
                            // description keeps its first 254 and a shorter one is left unchanged.
                            orderlineitem.ItemDesc = orderlineitem.ItemDesc.ToUpper().Substring(0, Math.Min(orderlineitem.ItemDesc.Length, 254));
                            App.Database.AddToCart(orderlineitem);
                            // Records that the cart now holds locally added lines.
                            Application.Current.Properties["LocalOrder"] = true;
                        }
                    }
                }

                // The vendor site page is closed before deciding whether to open the cart.
                await Shell.Current.Navigation.PopAsync();
                // Checks the row built for the last child node. When the "CARTVisiblity" property
                // exists and is false, a privilege message is shown instead of the cart, though
                // the rows were already added above.
                if (orderlineitem.ItemID != null || orderlineitem.MfgName != null || orderlineitem.ItemDesc != null || orderlineitem.MfgPartNo != null)
                {
                    if (Application.Current.Properties.ContainsKey("CARTVisiblity"))
                    {
                        if (!Convert.ToBoolean(Application.Current.Properties["CARTVisiblity"]))
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().LongAlert(AppResources.Insufficientprivilegesforaddingtocart);
                            return;
                        }
                    }
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemToShoppingCart);
                    await Shell.Current.Navigation.PushAsync(new Views.ShoppingCartScreen());
                }
                else
                    await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                await progressBar.HideProgressBar();
            }
        }
    }
}
