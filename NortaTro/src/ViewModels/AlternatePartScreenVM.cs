/*
 * Builds the alternate-parts screen for a list of favourite items and lets the user change
 * quantities, add results to the cart or open item details. The constructor stores the items,
 * pulls out their IDs and wires the four commands; bindData must then be awaited to fill
 * alternatePartsList. bindData sends the IDs, with user, store, work order and trade details, to
 * the alternate-part API. It turns the returned SearchItemTable rows into SearchListBO objects and
 * groups them under each requested ID by matching their AlternateItemID lists. It also writes
 * catalog flags and comments back to the local favourites through App.Database. The quantity and
 * cart commands then act on the SearchListBO objects held in those groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
    public class AlternatePartScreenVM : AlternatePartModel
    {
        /// <summary>
        /// Used only by bindData: shown just before the API call and hidden again on every way out,
        /// including the catch block, so the spinner never outlives a load.
        /// </summary>
        readonly ProgressBarView progressBar = new ProgressBarView();

        /// <summary>
        /// Prefix for SearchImage values that do not contain "http"; such values have backslashes
        /// turned into forward slashes before they are appended.
        /// </summary>
        private string itemimgurl = "https://portal.example/catalogImages/DETAIL_PAGE/";
        /// <summary>
        /// Keeps the same list object that was passed to the constructor; bindData stamps its
        /// items, sends it as ALtPartsList and saves its items with UpdateFavItem in the failure
        /// branches.
        /// </summary>
        public List<FavItemListBO> favItemListBOs = new List<FavItemListBO>();
        /// <summary>
        /// The commands are assigned before anything that can throw, so a null or empty list still
        /// leaves them wired; any exception here is only logged.
        /// </summary>
        public AlternatePartScreenVM(List<FavItemListBO> _itemList)
        {
            try
            {
                addToCartCmd = new Command<SearchListBO>(addToCart);
                decrementQtyCmd = new Command<SearchListBO>(decrementQty);
                incremnetQtyCmd = new Command<SearchListBO>(incrementQty);
                goToItemDeatilsCmd = new Command<SearchListBO>(goToItemDeatils);
                // Keeps the IDs in input order, duplicates included; bindData later builds one
                // group per entry in this same order.
                itemList = _itemList.Select(x => x.ItemID).ToList();
                favItemListBOs = _itemList;
                isPagePushed = true;
                itemListText = string.Empty;
                // Builds an upper-cased, comma-separated label, e.g. IDs ab1 and cd2 give "AB1,
                // CD2, ", and the Substring below trims the trailing two characters to "AB1, CD2".
                foreach (string item in itemList)
                {
                    itemListText += item.ToUpper() + ", ";
                }
                // With no items the text is empty and Substring(0, -2) throws
                // ArgumentOutOfRangeException, which the catch logs; itemList and favItemListBOs
                // are already set by then.
                itemListText = itemListText.Substring(0, itemListText.Length - 2);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Raises the quantity by one minimum-order step, e.g. min_order_qty 5 takes Qty from 5 to
        /// 10; no upper bound is checked.
        /// </summary>
        public void incrementQty(SearchListBO item)
        {
            try
            {
                double.TryParse(item.package_qty, out double packageqty);
                item.Qty += item.min_order_qty;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Lowers the quantity by one step only while the result stays at or above min_order_qty.
        /// With min 5, Qty 10 becomes 5, but Qty 5 stays 5 because 0 is below the minimum. With
        /// min_order_qty 0 the subtraction leaves Qty unchanged.
        /// </summary>
        public void decrementQty(SearchListBO item)
        {
            try
            {

                double.TryParse(item.package_qty, out double packageqty);
                if ((item.Qty - item.min_order_qty) >= item.min_order_qty && item.Qty > 0)
                {
                    item.Qty -= item.min_order_qty;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }

        /// <summary>
        /// Copies a search result into a new cart line and saves it through App.Database. On
        /// success a toast confirms it; any exception instead shows the internal-error toast and is
        /// logged.
        /// </summary>
        public void addToCart(SearchListBO item)
        {
            try
            {
                // Quantity is the Qty the user set with the increment and decrement commands;
                // QtyAvailable is stored as text, and UnitPrice is the BasePrice parsed in
                // bindData.
                OrderLineItemsTable searchedLine = new OrderLineItemsTable
                {
                    ItemID = item.ItemId,
                    ImageURL = item.ImgUrl,
                    MfgName = item.Manufacturer,
                    MfgPartNo = item.MFGPartNumber,
                    Quantity = Convert.ToDouble(item.Qty),
                    UOM = item.UOM,
                    ItemDesc = item.CatalogDesc,
                    ItemType = LineItemType.CatalogItem,
                    SupplierID = item.SupplierId,
                    SupplierPartNo = "",
                    SupplierPartNum = item.SupplierPartNumber,
                    Supplier = item.Supplier,
                    SAPArticleNumber = item.SAP_Article_Number,
                    QtyAvailable = item.QuantityonHand.ToString(),
                    ItemLocation = item.ItemLocation,
                    UnitPrice = item.BasePrice,
                    ItemCat = item.Category,
                    CoreCharge = item.Core_Charge
                };
                App.Database.AddToCart(searchedLine, true);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Runs as a command handler, so it is async void; failures in building the page or in the
        /// push are caught here and only logged.
        /// </summary>
        public async void goToItemDeatils(SearchListBO item)
        {
            try
            {
                // Passes only the identifying fields and the current quantity, with Qty converted
                // to Int32 for the details screen.
                CatalogItemDetailsScreen itemDetalPage = new CatalogItemDetailsScreen(new CatalogItemDetailsBO()
                {
                    ItemId = item.ItemId,
                    Manufacturer = item.Manufacturer,
                    SupplierId = item.SupplierId,
                    MFGPartNumber = item.MFGPartNumber,
                    QTY= Convert.ToInt32(item.Qty)
                });
                await Shell.Current.Navigation.PushAsync(itemDetalPage);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds alternatePartsList from the API and must be awaited after construction, because
        /// the constructor makes no call. On failure the list ends empty or holds groups with only
        /// an ID, depending on which branch runs.
        /// </summary>
        public async Task bindData()
        {
            try
            {
                // Each load starts from a new empty collection; later branches replace it outright
                // rather than clearing it.
                alternatePartsList = new ObservableCollection<AlternatePartsBO>();
                isPagePushed = false;

                // A missing entry or a null or empty value leaves ShipToID empty. A
                // whitespace-only value passes through here and becomes a single space when the
                // search object is built.
                var storeIDData = App.Database.GetUserDictionary("HomeStore");
                string ShipToID ="";
                if (string.IsNullOrEmpty(storeIDData?.Value)&& string.IsNullOrWhiteSpace(storeIDData?.Value))
                {
                    ShipToID = "";
                }
                else
                {
                    ShipToID = storeIDData.Value;
                }
                
                // currentuser is read without a null check, so a null user throws into the catch
                // block.
                var currentuser = App.Database.GetCurrentUserDetails();

                var OrderHead = App.Database.GetOrderHeader();
                // Most filter lists and text fields are sent empty. Blank WorkOrder and ShipToID
                // are sent as a single space, and Session_UserName joins first and last name with
                // no separator.
                SearchBO searchBO = new SearchBO
                {
                    Session_USERID = currentuser.UserID,
                    Session_BUSUNIT = currentuser.BusinessUnit,
                    ItemIdList= itemList,
                    Make = "",
                    Model = "",
                    AssetId = "",
                    Catagorylist = new List<string>(),
                    SupplierIdList = new List<string>(),
                    ManufacturerList = new List<string>(),
                    AGENTUSERBU = currentuser.Session_AGENTUSERBU,
                    AGENTUSERID = currentuser.Session_AGENTUSERID,
                    Session_SDIEMP = currentuser.Session_SDIEMP,
                    Session_UserName = currentuser.FirstName + currentuser.LastName,
                    CurrentPage_URL = "",
                    Session_SDICAT = currentuser.Session_SDICAT,
                    Session_CplusDB = currentuser.Session_CplusDB,
                    Session_CplusDbSQL = currentuser.Session_CplusDbSQL,
                    Session_SEARCH3M = currentuser.Session_SEARCH3M,
                    Session_SEARCHORONASCO = currentuser.Session_SEARCHORONASCO,
                    Session_SEARCHMSC = currentuser.Session_SEARCHMSC,
                    Session_SEARCHCAPP = currentuser.Session_SEARCHCAPP,
                    Session_SEARCHIMP = currentuser.Session_SEARCHIMP,
                    Session_SEARCHSTAUFFER = currentuser.Session_SEARCHSTAUFFER,
                    Session_CARTTAXEXMPTFLAG = currentuser.Session_CARTTAXEXMPTFLAG,
                    Session_SearchQuery = "",
                    Session_AMAZONSEARCH = currentuser.Session_AMAZONSEARCH,
                    SearchValue = "",
                    Query_Key = "",
                    Query_SITE = currentuser.SiteName,
                    Query_USERID = currentuser.UserID,
                    Query_Opt = "3",
                    chbCat = "TRUE",
                    Session_USESOLRSEARCH = currentuser.Session_USESOLRSEARCH,
                    chbNonCat = "TRUE",
                    WorkOrder = OrderHead != null && !string.IsNullOrWhiteSpace(OrderHead.WorkOrder) ? OrderHead.WorkOrder :" ",
                    ShipToID = !string.IsNullOrWhiteSpace(ShipToID)? ShipToID : " ",
                    UserId = currentuser.UserID,
                    Location = currentuser.UserState,
                    IsSupplierSearch = true,
                    suppliersuggestion = false
                };
                // Before the call every favourite is stamped "NA" with an unavailable message, and
                // the list is attached as ALtPartsList, so the request carries these values.
                favItemListBOs.ForEach(x => { x.Isa_Catalog_Flag = "NA"; x.ISA_COMMENTS = "Parts and alternate parts are not available right now, please check again later."; });
                searchBO.ALtPartsList = favItemListBOs;
                #region Building Specifiers       

                // priority_cd is "Y" only when an order header exists and its WOPriority is not
                // blank; every other case sends "N".
                var orderHeaderDetails = App.Database.GetOrderHeader();
                if (orderHeaderDetails != null)
                {
                    if (!string.IsNullOrWhiteSpace(orderHeaderDetails.WOPriority))
                    {
                        searchBO.priority_cd = "Y";
                    }
                    else
                    {
                        searchBO.priority_cd = "N";
                    }
                }
                else
                {
                    searchBO.priority_cd = "N";
                }

                // A missing or blank Trade entry sends a single space as category.
                var tradeVal = App.Database.GetUserDictionary("Trade");
                if (tradeVal != null && !string.IsNullOrWhiteSpace(tradeVal.Value))
                {
                    searchBO.category = tradeVal.Value;
                }
                else
                {
                    searchBO.category = " ";
                }
                #endregion

                await progressBar.ShowProgressBar();
                // APIHelper returns text. The literal values "Server Error", "Internet Error" and
                // "Error" are handled by the else branch below, and a blank response falls to the
                // outermost else.
                string APIresponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.AlternatePart_PageLoad, searchBO, APIType.GARDETRAMobile);
                if (!string.IsNullOrWhiteSpace(APIresponse))
                {
                    if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                    {
                        // A body containing error_description is parsed as a JSON object so its
                        // message can be shown; this test runs before the Token Expired test.
                        if (APIresponse.Contains("error_description"))
                        {
                            await progressBar.HideProgressBar();
                            var jsonobj = JsonConvert.DeserializeObject<JObject>(APIresponse);
                            await Shell.Current.DisplayAlert(AppResources.LoadingFailed + "!", Convert.ToString(jsonobj["error_description"]), AppResources.Ok);
                            alternatePartsList = new ObservableCollection<AlternatePartsBO>();
                        }
                        else if (APIresponse.Contains("Token Expired"))
                        {
                            await progressBar.HideProgressBar();
                            // On an expired token the stored user records are wiped and the shell
                            // routes to LoginScreen; alternatePartsList stays as the empty
                            // collection created above.
                            App.Database.WipeUserRecords(true, true, false, true);
                            await Shell.Current.GoToAsync("///LoginScreen");
                        }
                        else
                        {
                            string[] QtyAndLocation = { "", "" };
                            bool istruckstock = false, iscrib = false;
                            // The body is a JSON string literal whose content is itself JSON, so
                            // it is deserialized twice: first to the inner string, then to a
                            // DataSet.
                            var deserializApiResponse = (string)JsonConvert.DeserializeObject(APIresponse);
                            var Dataset = JsonConvert.DeserializeObject<DataSet>(deserializApiResponse);

                            DataTable dataTable = new DataTable("SearchTable");
                            if (Dataset.Tables.Contains("SearchItemTable"))
                            {
                                // Keeps only SearchItemTable rows whose ItemPrice text does not
                                // contain "price" in any case; if none remain, an empty DataTable
                                // is used. A null ItemPrice throws on ToLower and ends in the
                                // catch block. Without a SearchItemTable the empty SearchTable
                                // stays.
                                dataTable = Dataset.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price")).Count() > 0 ?
                                   (Dataset.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price"))).CopyToDataTable() : new DataTable();
                            }


                            if (dataTable != null && dataTable.Rows.Count > 0)
                            {
                                var SearchResultList = new ObservableCollection<SearchListBO>();
                                // Rows are mapped one at a time into SearchResultList. A field
                                // containing a literal \N is treated as missing: ExtndDesc then
                                // becomes "None" and customer_part_number_woprefix becomes "-".
                                // MFGPartNumber falls back to CustomColItemID when manfPartNumber
                                // is blank. IsFav and Favicon each query App.Database with the
                                // same four keys.
                                dataTable.AsEnumerable().ForEach(drow =>
                                {

                                    istruckstock = false;
                                    iscrib = false;
                                    // Reset for each row so that one row's split values never
                                    // carry over to the next row when actual_qty is missing.
                                    QtyAndLocation = null;
                                    if (!Convert.IsDBNull(drow["actual_qty"]) && !string.IsNullOrWhiteSpace(drow["actual_qty"].ToString()))
                                    {
                                        // actual_qty holds parts joined by '^'. The first part is
                                        // written back into CustomColQOH and read as
                                        // QuantityonHand, and the second becomes ItemLocation. For
                                        // example "12^A3" gives quantity 12 and location A3.
                                        QtyAndLocation = drow["actual_qty"].ToString().Split('^');

                                        if (QtyAndLocation.Count() > 0)
                                        {
                                            drow["CustomColQOH"] = QtyAndLocation[0];
                                            istruckstock = QtyAndLocation.Count() > 2 && QtyAndLocation[2].ToLower() == "t" ? true : false;
                                            iscrib = QtyAndLocation.Count() > 2 && QtyAndLocation[2].ToLower() == "c" ? true : false;
                                        }

                                    }

                                    // ImgUrl is "zenrilin_default" for a blank SearchImage. An
                                    // http value is cut at its first '?', and any other value is
                                    // appended to itemimgurl. Qty starts at min_order_qty, or 8
                                    // when that text does not parse. BasePrice is parsed with the
                                    // invariant culture and falls back to 0.
                                    SearchResultList.Add(new SearchListBO
                                    {
                                        ImgUrl = (drow["SearchImage"].ToString().Trim() != "") ? (drow["SearchImage"].ToString().Contains("http") ? (drow["SearchImage"].ToString().Contains("?") ? drow["SearchImage"].ToString().Substring(0, drow["SearchImage"].ToString().IndexOf("?")) : drow["SearchImage"].ToString()) : itemimgurl + drow["SearchImage"].ToString().Replace("\\", "/")) : "zenrilin_default",
                                        VendorLogo = $"https://portal.example/ZEUSWM/Images/SupplierLogo/{drow["vendor_id"] ?.ToString()}.png",
                                        SupplierId = drow["vendor_id"] != null ? Convert.ToString(drow["vendor_id"]) : "",
                                        BasePrice = drow["ItemPrice"] != null ? (Double.TryParse(drow["ItemPrice"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out Double price) ? Double.Parse(drow["ItemPrice"].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0) : 0.00,
                                        ItemId = drow["customerPartnumber"].ToString(),
                                        CatalogDesc = drow["ExtndDesc"].ToString().Contains("\\N") ? "None" : drow["ExtndDesc"].ToString().Replace("+", ""),
                                        Supplier = drow["supplierName"].ToString(),
                                        min_order_qty = Convert.ToDouble(drow["min_order_qty"]),
                                        package_qty = drow["package_qty"].ToString(),
                                        Core_Charge = drow["core_charges"].ToString(),
                                        Variable_Pricing = drow["variable_pricing"].ToString(),
                                        Form = drow["form"].ToString(),
                                        Category = drow["CategoryName"].ToString(),
                                        QuantityonHand = Convert.IsDBNull(drow["CustomColQOH"]) ? 0 : Convert.ToDouble(drow["CustomColQOH"]),
                                        Qty = Double.TryParse(drow["min_order_qty"].ToString(), out Double testing) ? (testing) : 8,
                                        UOM = Convert.IsDBNull(drow["UOM"]) ? "-" : drow["UOM"].ToString(),
                                        MFGPartNumber = !string.IsNullOrWhiteSpace(drow["manfPartNumber"].ToString()) ? drow["manfPartNumber"].ToString() : drow["CustomColItemID"].ToString(),
                                        Manufacturer = drow["manufacturer"].ToString(),
                                        Mfg_std = drow["mfg_std"].ToString(),
                                        mfg_part_std = drow["mfg_part_std"].ToString(),
                                        mfg_part_edesc = drow["mfg_part_edesc"].ToString(),
                                        IsFav = App.Database.IsFavItem(drow["manufacturer"].ToString(), drow["manfPartNumber"].ToString(), drow["vendor_id"].ToString(), Convert.ToString(drow["customerPartnumber"])),
                                        Favicon = App.Database.IsFavItem(drow["manufacturer"].ToString(), drow["manfPartNumber"].ToString(), drow["vendor_id"].ToString(), Convert.ToString(drow["customerPartnumber"])) ? "filled_heart" : "empty_heart",
                                        SAP_Article_Number = drow["customer_part_number_woprefix"].ToString().Contains("\\N") || string.IsNullOrWhiteSpace(Convert.ToString(drow["customer_part_number_woprefix"])) ? "-" : drow["customer_part_number_woprefix"].ToString(),
                                        SupplierPartNumber = Convert.IsDBNull(drow["supplier_part_number"]) ? "" : drow["supplier_part_number"].ToString(),
                                        ItemLocation = QtyAndLocation != null && QtyAndLocation.Count() > 1 ? QtyAndLocation[1] : "",
                                        AlternateItemID = Convert.IsDBNull(drow["AlternateItemID"]) ? "" : drow["AlternateItemID"] != null ? drow["AlternateItemID"].ToString() : "",
                                        AlternateItemIDList = Convert.IsDBNull(drow["AlternateItemID"]) ? new List<string>() : drow["AlternateItemID"] != null ? drow["AlternateItemID"].ToString().ToLower().Split('|').ToList() : new List<string>()
                                    });
                                });

                                // Builds one group per requested ID in itemList order. A result
                                // joins every group whose ID appears in its lower-cased, '|'-split
                                // AlternateItemID, so matching ignores case: "AB12|cd34" becomes
                                // ["ab12","cd34"] and matches requested ID "CD34". One result can
                                // sit in several groups, and results matching none are dropped.
                                foreach (var itemID in itemList)
                                {
                                    AlternatePartsBO alternateObject = new AlternatePartsBO
                                    {
                                        itemGroupgroupedItemID = itemID
                                    };
                                    List<SearchListBO> items = SearchResultList.Where(x => x.AlternateItemIDList.Contains(itemID.ToLower())).ToList();
                                    if (items != null && items.Count > 0)
                                    {
                                        alternateObject.itemList = new ObservableCollection<SearchListBO>(items);
                                        alternateObject.isAlternatePartsAvailable = true;
                                    }
                                    else
                                    {
                                        alternateObject.itemList = new ObservableCollection<SearchListBO>();
                                        alternateObject.isAlternatePartsAvailable = false;
                                    }
                                    alternatePartsList.Add(alternateObject);
                                }                               
                            }
                            else
                            {
                                // With no usable rows each requested ID still gets a group, but no
                                // itemList or availability flag is assigned here.
                                foreach (var itemID in itemList)
                                {
                                    AlternatePartsBO alternateObject = new AlternatePartsBO
                                    {
                                        itemGroupgroupedItemID = itemID
                                    };
                                    alternatePartsList.Add(alternateObject);
                                }
                            }
                            // When the response carries an AlternateParts table, its rows become
                            // FavItemListBO objects through a JSON round trip and each is saved
                            // with UpdateFavItem. Otherwise each local favourite is marked "N"
                            // with the cart-icon comment and saved.
                            if (Dataset.Tables.Contains("AlternateParts") && Dataset.Tables["AlternateParts"].Rows.Count > 0)
                            {
                                var alternatePartFavItems = JsonConvert.DeserializeObject<List<FavItemListBO>>(JsonConvert.SerializeObject(Dataset.Tables["AlternateParts"]));
                                foreach(var item in alternatePartFavItems)
                                {
                                    App.Database.UpdateFavItem(item);
                                }                                
                            }
                            else
                            {
                                foreach (var item in favItemListBOs)
                                {
                                    item.Isa_Catalog_Flag = "N";
                                    item.ISA_COMMENTS = "Click on the cart icon to view alternate parts.";
                                    App.Database.UpdateFavItem(item);
                                }
                            }

                        }

                    }
                    else
                    {
                        // The known failure texts show the external-error toast, leave the list
                        // with no groups and mark each favourite "N", as in the no-table case.
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        alternatePartsList = new ObservableCollection<AlternatePartsBO>();
                        foreach (var item in favItemListBOs)
                        {
                            item.Isa_Catalog_Flag = "N";
                            item.ISA_COMMENTS = "Click on the cart icon to view alternate parts.";
                            App.Database.UpdateFavItem(item);
                        }
                    }
                }
                else
                {
                    // A blank response still gives each requested ID a group and marks the
                    // favourites "N", but shows no message.
                    foreach (var itemID in itemList)
                    {
                        AlternatePartsBO alternateObject = new AlternatePartsBO
                        {
                            itemGroupgroupedItemID = itemID
                        };
                        alternatePartsList.Add(alternateObject);
                    }
                    foreach (var item in favItemListBOs)
                    {
                        item.Isa_Catalog_Flag = "N";
                        item.ISA_COMMENTS = "Click on the cart icon to view alternate parts.";
                        App.Database.UpdateFavItem(item);
                    }
                }
                // Any group that ended with items is marked available; groups without an itemList
                // keep whatever flag they already have.
                foreach (var item in alternatePartsList)
                {                    
                    if(item.itemList !=null && item.itemList.Count > 0)
                    {
                        item.isAlternatePartsAvailable = true;
                    }
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                // Any failure hides the progress bar, logs the exception, shows the internal-error
                // toast and leaves an empty list with isPagePushed false. The favourites may
                // already carry the "NA" stamp set before the call.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                alternatePartsList = new ObservableCollection<AlternatePartsBO>();
                isPagePushed = false;
            }
        }
    }
}
