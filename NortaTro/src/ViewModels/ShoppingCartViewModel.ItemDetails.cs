/*
 * Refreshes shopping cart lines with catalog data from the search service and trims cart
 * quantities that exceed stock. GetItemDetails and GetFavItemDetails build the same search request
 * from the locally stored user profile, order header and user dictionary entries. Each posts it to
 * the search page-load method and parses the JSON reply into a DataSet, keeping only the
 * "SearchItemTable" rows whose ItemPrice does not contain "price". GetItemDetails writes those
 * rows onto matching entries of CurrentOrderDetails.LineItemBOs, while GetFavItemDetails returns
 * them as a table. CheckInventoryItemsQTY finds lines of one supplier ID whose quantity exceeds
 * availability, asks the user through a popup, then removes or caps them in memory, in the local
 * database and in the server cart; all three methods log exceptions instead of throwing.
 */
using GARDETRA.Jalvavia.API.constants;
using Sharpnado.MaterialFrame;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static System.Net.Mime.MediaTypeNames;
using AppResources = NortaTro.Resources.AppResources;
using ExceptionHandling = NortaTro.Common.ExceptionHandling;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using JObject = Newtonsoft.Json.Linq.JObject;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;




namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        #region Get Master Item Details DB

        /// <summary>
        /// Looks up catalog details for the given item IDs and updates matching cart lines in
        /// place; nothing is returned, so a failed or empty lookup leaves the lines unchanged and
        /// the task still completes normally.
        /// </summary>
        public async Task GetItemDetails(List<string> itemidlist)
        {
            try
            {
                // The HomeStore dictionary entry supplies the ship-to value; a missing entry or a
                // blank value falls back to an empty string, which becomes a single space at
                // ShipToID below.
                UserDictionaryTable homeStore = App.Database.GetUserDictionary("HomeStore");

                string JalvaviaCustomerNo = "";
                if (homeStore == null || string.IsNullOrEmpty(homeStore.Value) || string.IsNullOrWhiteSpace(homeStore.Value))
                {
                    JalvaviaCustomerNo = "";
                }
                else
                {
                    JalvaviaCustomerNo = homeStore.Value;
                }

                UserProfileTable UserRecords = App.Database.GetCurrentUserDetails();

                OrderDetailsTable headerdata = App.Database.GetOrderHeader();
                // Free-text and filter fields are blank and the category, supplier and
                // manufacturer lists are empty, so ItemIdList is the only item filter that carries
                // values in this request.
                SearchBO objparam = new SearchBO();
                objparam.Session_USERID = UserRecords.UserID;
                objparam.Session_BUSUNIT = UserRecords.BusinessUnit;
                objparam.ItemIdList = itemidlist;
                objparam.Make = "";
                objparam.Model = "";
                objparam.AssetId = "";
                objparam.Catagorylist = new List<string>();
                objparam.SupplierIdList = new List<string>();
                objparam.ManufacturerList = new List<string>();
                objparam.AGENTUSERBU = UserRecords.Session_AGENTUSERBU;
                objparam.AGENTUSERID = UserRecords.Session_AGENTUSERID;
                objparam.Session_SDIEMP = UserRecords.Session_SDIEMP;
                objparam.Session_UserName = UserRecords.FirstName + UserRecords.LastName;
                objparam.CurrentPage_URL = "";
                objparam.Session_SDICAT = UserRecords.Session_SDICAT;
                objparam.Session_CplusDB = UserRecords.Session_CplusDB;
                objparam.Session_CplusDbSQL = UserRecords.Session_CplusDbSQL;
                objparam.Session_SEARCH3M = UserRecords.Session_SEARCH3M;
                objparam.Session_SEARCHORONASCO = UserRecords.Session_SEARCHORONASCO;
                objparam.Session_SEARCHMSC = UserRecords.Session_SEARCHMSC;
                objparam.Session_SEARCHCAPP = UserRecords.Session_SEARCHCAPP;
                objparam.Session_SEARCHIMP = UserRecords.Session_SEARCHIMP;
                objparam.Session_SEARCHSTAUFFER = UserRecords.Session_SEARCHSTAUFFER;
                objparam.Session_CARTTAXEXMPTFLAG = UserRecords.Session_CARTTAXEXMPTFLAG;
                objparam.Session_SearchQuery = "";
                objparam.Session_AMAZONSEARCH = UserRecords.Session_AMAZONSEARCH;
                objparam.SearchValue = "";
                objparam.Query_Key = "";
                objparam.Query_SITE = UserRecords.SiteName;
                objparam.Query_USERID = UserRecords.UserID;
                objparam.Query_Opt = "3";
                objparam.chbCat = "TRUE";
                objparam.Session_USESOLRSEARCH = UserRecords.Session_USESOLRSEARCH;
                objparam.chbNonCat = "TRUE";
                // Blank values are sent as a single space rather than an empty string here, as
                // they are for ShipToID and category below.
                objparam.WorkOrder = ((headerdata != null) && !string.IsNullOrWhiteSpace(headerdata.WorkOrder)) ? headerdata.WorkOrder : " ";


                objparam.ShipToID = (!string.IsNullOrWhiteSpace(JalvaviaCustomerNo)) ? JalvaviaCustomerNo : " ";
                objparam.UserId = UserRecords.UserID;
                objparam.Location = UserRecords.UserState;
                objparam.IsSupplierSearch = true;
                objparam.suppliersuggestion = false;

                // The order header is read again; priority_cd is "Y" only when a header exists and
                // its WOPriority is non-blank, and "N" in every other case.
                OrderDetailsTable HeaderInfo = App.Database.GetOrderHeader();
                if (HeaderInfo != null)
                {
                    if (!string.IsNullOrWhiteSpace(HeaderInfo.WOPriority))
                    {
                        objparam.priority_cd = "Y";
                    }
                    else
                    {
                        objparam.priority_cd = "N";
                    }
                }
                else
                {
                    objparam.priority_cd = "N";
                }
                // The Trade dictionary entry becomes the category, or a single space when the
                // entry is missing or blank.
                UserDictionaryTable TradeAssign = App.Database.GetUserDictionary("Trade");
                if (TradeAssign == null || string.IsNullOrWhiteSpace(TradeAssign.Value))
                {
                    objparam.category = " ";
                }
                else
                {
                    objparam.category = TradeAssign.Value;
                }
                // The call returns the reply as a string; the three literal sentinels checked next
                // mark failures, in which case no line is touched and the method just ends.
                var APIresponse = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_Page_Load, objparam, APIType.GARDETRASecure, true);

                if ((APIresponse != "Server Error") && (APIresponse != "Internet Error") && (APIresponse != "Error"))
                {
                    // A reply carrying error_description hides the progress bar and shows that
                    // text in an alert; execution then goes on to the token check and the parsing
                    // below.
                    if (APIresponse.Contains("error_description"))
                    {
                        await progressBar.HideProgressBar();
                        JObject jobject = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed + "!", Convert.ToString(jobject["error_description"]), AppResources.Ok);
                    }

                    // On token expiry the stored user records are wiped and the app navigates to
                    // the login route, returning before any parsing.
                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("///LoginScreen");
                        return;
                    }

                    // The reply is a JSON string whose content is itself JSON: the first
                    // deserialization unwraps the string, the second reads it as a DataSet with
                    // tables addressed by name.
                    DataSet myDataSet = JsonConvert.DeserializeObject<DataSet>((string)JsonConvert.DeserializeObject(APIresponse));
                    DataTable SearchPageTable = new DataTable("SearchTable");


                    // Rows whose ItemPrice contains "price" in any letter case are dropped; when
                    // none remain an empty table is used, because CopyToDataTable throws on an
                    // empty sequence. Without a SearchItemTable the empty "SearchTable" stays and
                    // the loop below does nothing.
                    if (myDataSet.Tables.Contains("SearchItemTable"))
                    {
                        SearchPageTable = myDataSet.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price")).Count() > 0 ? myDataSet.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price")).CopyToDataTable() : new DataTable();
                    }

                    if (SearchPageTable != null)
                    {

                        // Each returned row is matched to cart lines case-insensitively on four
                        // keys: customerPartnumber to ItemID, vendor_id to SupplierID,
                        // manfPartNumber to MfgPartNo and manufacturer to MfgName.
                        SearchPageTable.AsEnumerable().ForEach(drow =>
                        {
                            // A row is applied only when at least one matching line is not a
                            // NonCatItem; each assignment below re-runs the four-key lookup and
                            // updates the first line it finds.
                            if (CurrentOrderDetails.LineItemBOs.Where(x => x.ItemType != LineItemType.NonCatItem && x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).Count() > 0)
                            {
                                // min_order_qty is parsed with the invariant culture, so a value
                                // such as "1.5" reads the same whatever the device locale is.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().min_order_qty = Double.Parse(drow["min_order_qty"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                                // A quantity that is not a whole multiple of the minimum order
                                // quantity is reset to the minimum itself. For example, with a
                                // minimum of 6, a quantity of 12 is kept and a quantity of 10
                                // becomes 6. A minimum of 0 leaves the quantity as it is.
                                if (Double.Parse(drow["min_order_qty"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0 && (CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().QTY % Double.Parse(drow["min_order_qty"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) != 0)
                                {
                                    CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().QTY = Double.Parse(drow["min_order_qty"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                }
                                // Supplier takes supplierName, or an empty string when that column
                                // is null or blank.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().Supplier = drow["supplierName"] != null && !String.IsNullOrWhiteSpace(drow["supplierName"].ToString()) ? drow["supplierName"].ToString() : "";

                                // Convert.ToString turns a DBNull cell into an empty string
                                // instead of throwing.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().VariablePricing = Convert.ToString(drow["variable_pricing"]);
                                // A blank SearchImage gives "zenrilin_default". A value containing
                                // "http" keeps only the text before its first "?", so "…a.jpg?v=2"
                                // becomes "…a.jpg". Any other value is appended to itemimgurl with
                                // backslashes turned into slashes, so "img\a.jpg" becomes
                                // itemimgurl + "img/a.jpg".
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().ImageURL = drow["SearchImage"].ToString().Trim() != "" ? (drow["SearchImage"].ToString().Contains("http") ? (drow["SearchImage"].ToString().Contains("?") ? drow["SearchImage"].ToString().Substring(0, drow["SearchImage"].ToString().IndexOf("?")) : drow["SearchImage"].ToString()) : itemimgurl + drow["SearchImage"].ToString().Replace("\\", "/")) : "zenrilin_default";
                                // UnitPrice is parsed from ItemPrice with the invariant culture;
                                // only rows that passed the "price" filter reach this point.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().UnitPrice = Double.Parse(drow["ItemPrice"].ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                // Set for every line matched by a returned row, so lines the
                                // search did not return keep their previous value.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().IsAvailFromCatalog = true;
                                // AttributeName and AttributeValue fall back to a single space
                                // when the cell is blank or whitespace.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().AttributeName = drow["AttributeName"].ToString().Trim() != null && !string.IsNullOrWhiteSpace(drow["AttributeName"].ToString()) ? drow["AttributeName"].ToString() : " ";
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().AttributeValue = drow["AttributeValue"].ToString().Trim() != null && !string.IsNullOrWhiteSpace(drow["AttributeValue"].ToString()) ? drow["AttributeValue"].ToString() : " ";
                                // IsRefrigerant is true only when shipping_specs equals "pu only"
                                // ignoring case; any other text, blank or null gives false.
                                CurrentOrderDetails.LineItemBOs.Where(x => x.ItemID.ToLower() == drow["customerPartnumber"].ToString().ToLower() && x.SupplierID.ToLower() == drow["vendor_id"].ToString().ToLower() && x.MfgPartNo.ToLower() == drow["manfPartNumber"].ToString().ToLower() && x.MfgName.ToLower() == drow["manufacturer"].ToString().ToLower()).FirstOrDefault().IsRefrigerant = drow["shipping_specs"] != null && !String.IsNullOrWhiteSpace(drow["shipping_specs"].ToString()) && drow["shipping_specs"].ToString().ToLower() == "pu only";
                            }
                        }
                        );
                    }
                }
            }
            catch (Exception ea)
            {
                // The exception is logged and swallowed, so the caller cannot tell a failed update
                // from a successful one.
                ExceptionHandling.writeExceptionData(ea.ToString(), false);

            }
        }

        /// <summary>
        /// Sends the same search request as GetItemDetails and returns the filtered result rows
        /// instead of updating the cart; the request differs only in a fixed Session_SDIEMP literal
        /// and SOURCE set to "WEB".
        /// </summary>
        public async Task<DataTable> GetFavItemDetails(List<string> itemidlist)
        {
            // This empty table is the result for every early exit: failure sentinels, token
            // expiry, a missing SearchItemTable, no row passing the filter, or an exception.
            DataTable FavSearchTable = new DataTable();
            try
            {
                UserDictionaryTable homeStore = App.Database.GetUserDictionary("HomeStore");

                string JalvaviaCustomerNo = "";
                if (homeStore == null || string.IsNullOrEmpty(homeStore.Value) || string.IsNullOrWhiteSpace(homeStore.Value))
                {
                    JalvaviaCustomerNo = "";
                }
                else
                {
                    JalvaviaCustomerNo = homeStore.Value;
                }

                UserProfileTable UserRecords = App.Database.GetCurrentUserDetails();

                OrderDetailsTable headerdata = App.Database.GetOrderHeader();
                SearchBO objparam = new SearchBO();
                objparam.Session_USERID = UserRecords.UserID;
                objparam.Session_BUSUNIT = UserRecords.BusinessUnit;
                objparam.ItemIdList = itemidlist;
                objparam.Make = "";
                objparam.Model = "";
                objparam.AssetId = "";
                objparam.Catagorylist = new List<string>();
                objparam.SupplierIdList = new List<string>();
                objparam.ManufacturerList = new List<string>();
                objparam.AGENTUSERBU = UserRecords.Session_AGENTUSERBU;
                objparam.AGENTUSERID = UserRecords.Session_AGENTUSERID;
                objparam.Session_SDIEMP = "GARDETRA";
                objparam.SOURCE = "WEB";
                objparam.Session_UserName = UserRecords.FirstName + UserRecords.LastName;
                objparam.CurrentPage_URL = "";
                objparam.Session_SDICAT = UserRecords.Session_SDICAT;
                objparam.Session_CplusDB = UserRecords.Session_CplusDB;
                objparam.Session_CplusDbSQL = UserRecords.Session_CplusDbSQL;
                objparam.Session_SEARCH3M = UserRecords.Session_SEARCH3M;
                objparam.Session_SEARCHORONASCO = UserRecords.Session_SEARCHORONASCO;
                objparam.Session_SEARCHMSC = UserRecords.Session_SEARCHMSC;
                objparam.Session_SEARCHCAPP = UserRecords.Session_SEARCHCAPP;
                objparam.Session_SEARCHIMP = UserRecords.Session_SEARCHIMP;
                objparam.Session_SEARCHSTAUFFER = UserRecords.Session_SEARCHSTAUFFER;
                objparam.Session_CARTTAXEXMPTFLAG = UserRecords.Session_CARTTAXEXMPTFLAG;
                objparam.Session_SearchQuery = "";
                objparam.Session_AMAZONSEARCH = UserRecords.Session_AMAZONSEARCH;
                objparam.SearchValue = "";
                objparam.Query_Key = "";
                objparam.Query_SITE = UserRecords.SiteName;
                objparam.Query_USERID = UserRecords.UserID;
                objparam.Query_Opt = "3";
                objparam.chbCat = "TRUE";
                objparam.Session_USESOLRSEARCH = UserRecords.Session_USESOLRSEARCH;
                objparam.chbNonCat = "TRUE";
                // As in GetItemDetails, a missing header or blank work order is sent as a single
                // space.
                objparam.WorkOrder = ((headerdata != null) && !string.IsNullOrWhiteSpace(headerdata.WorkOrder)) ? headerdata.WorkOrder : " ";


                objparam.ShipToID = (!string.IsNullOrWhiteSpace(JalvaviaCustomerNo)) ? JalvaviaCustomerNo : " ";
                objparam.UserId = UserRecords.UserID;
                objparam.Location = UserRecords.UserState;
                objparam.IsSupplierSearch = true;
                objparam.suppliersuggestion = false;

                OrderDetailsTable HeaderInfo = App.Database.GetOrderHeader();
                if (HeaderInfo != null)
                {
                    if (!string.IsNullOrWhiteSpace(HeaderInfo.WOPriority))
                    {
                        objparam.priority_cd = "Y";
                    }
                    else
                    {
                        objparam.priority_cd = "N";
                    }
                }
                else
                {
                    objparam.priority_cd = "N";
                }
                UserDictionaryTable TradeAssign = App.Database.GetUserDictionary("Trade");
                if (TradeAssign == null || string.IsNullOrWhiteSpace(TradeAssign.Value))
                {
                    objparam.category = " ";
                }
                else
                {
                    objparam.category = TradeAssign.Value;
                }
                // Same call and sentinel handling as in GetItemDetails; a sentinel reply skips
                // straight to returning the empty table.
                var APIresponse = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.Searchpage_Page_Load, objparam, APIType.GARDETRASecure, true);

                if ((APIresponse != "Server Error") && (APIresponse != "Internet Error") && (APIresponse != "Error"))
                {
                    if (APIresponse.Contains("error_description"))
                    {
                        // An error_description reply shows its alert and still falls through to
                        // parsing, like GetItemDetails.
                        await progressBar.HideProgressBar();
                        JObject jobject = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed + "!", Convert.ToString(jobject["error_description"]), AppResources.Ok);
                    }

                    if (APIresponse.Contains("Token Expired"))
                    {
                        await progressBar.HideProgressBar();
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("///LoginScreen");
                        // After the redirect to login the still-empty table is returned.
                        return FavSearchTable;
                    }

                    // The double deserialization unwraps a JSON string that itself contains the
                    // DataSet JSON.
                    DataSet myDataSet = JsonConvert.DeserializeObject<DataSet>((string)JsonConvert.DeserializeObject(APIresponse));


                    if (myDataSet.Tables.Contains("SearchItemTable"))
                    {
                        // Same ItemPrice filter as GetItemDetails; rows are copied into a new
                        // table, so the caller gets a table detached from the parsed DataSet.
                        FavSearchTable = myDataSet.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price")).Count() > 0 ? myDataSet.Tables["SearchItemTable"].AsEnumerable().Where(x => !x.Field<string>("ItemPrice").ToLower().Contains("price")).CopyToDataTable() : new DataTable();
                    }

                }
            }
            catch (Exception ea)
            {
                // Logged only; the initial empty table is then returned to the caller.
                ExceptionHandling.writeExceptionData(ea.ToString(), false);

            }
            return FavSearchTable;
        }

        #endregion



        #region Check Inventory QTY

        /// <summary>
        /// Returns true when no checked line exceeds its available quantity and nothing is changed;
        /// otherwise it removes or caps those lines and returns false, which is also the result
        /// after any exception.
        /// </summary>
        public async Task<bool> CheckInventoryItemsQTY()
        {
            try
            {

                List<OrderLineItemBO> ItemIdList = new List<OrderLineItemBO>();
                double qtyAvailable;
                foreach (OrderLineItemBO item in CurrentOrderDetails.LineItemBOs)
                {
                    // QtyAvailable is text parsed with the invariant culture; a null value reads
                    // as 0, and non-numeric text throws into the catch below.
                    qtyAvailable = Convert.ToDouble(item.QtyAvailable, System.Globalization.CultureInfo.InvariantCulture);

                    // Only lines whose SupplierID equals "w999999999" in any letter case are
                    // checked. With QTY 5 and QtyAvailable "3" the line is flagged; with QTY 3 and
                    // "3" it is not.
                    if (!string.IsNullOrWhiteSpace(item.SupplierID) && item.SupplierID.ToLower() == "w999999999" && (item.QTY > qtyAvailable))
                    {
                        ItemIdList.Add(item);
                    }
                }
                // With nothing over stock the method returns true without showing the popup.
                if (ItemIdList.Count == 0) { return true; };
                // The popup lists the flagged lines, and its result string chooses between
                // removing them and adjusting them.
                object result = await Shell.Current.Navigation.ShowPopupAsync(new RemoveQTYUnavailableItemPopup(ItemIdList));
                var ItemList = new List<OrderLineItemBO>();
                // "Remove" takes every flagged line out of the cart; any other result removes only
                // lines whose QtyAvailable text is exactly "0" and caps the rest.
                if (result.ToString() == "Remove")
                {
                    foreach (OrderLineItemBO item in ItemIdList)
                    {
                        // Only lines with a UniqNum are queued for server deletion; lines without
                        // one are removed from memory and the local database only.
                        if (!string.IsNullOrWhiteSpace(item.UniqNum))
                        {
                            ItemList.Add(item);
                        }
                        // Looping over the separate ItemIdList lets lines be removed from
                        // LineItemBOs without disturbing the loop.
                        CurrentOrderDetails.LineItemBOs.Remove(item);
                        App.Database.RemoveCartItem(item);
                    }

                }
                else
                {

                    foreach (var item in ItemIdList)
                    {
                        if (item.QtyAvailable == "0")
                        {
                            if (!string.IsNullOrWhiteSpace(item.UniqNum))
                            {
                                ItemList.Add(item);
                            }
                            CurrentOrderDetails.LineItemBOs.Remove(item);
                            App.Database.RemoveCartItem(item);


                        }
                        else
                        {

                            // The quantity is capped at what is available, so QTY 5 with
                            // QtyAvailable "3" becomes 3 and the line stays in the cart.
                            item.QTY = Convert.ToDouble(item.QtyAvailable, System.Globalization.CultureInfo.InvariantCulture);

                        }

                    }

                }
                // All server deletions go out in one batch call after the loops, and only when at
                // least one removed line had a UniqNum.
                if (ItemList != null && ItemList.Count > 0)
                {
                    await ShoppingCartPageLoadUtility.DeleteMuttipleItemFromUserCart(progressBar, ItemList);
                }

                // Sends "UpdateCartCount" with "TitleView" as sender so subscribers refresh the
                // cart count; it is sent even when lines were only capped.
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                // False tells the caller that flagged lines were found and the cart was changed.
                return false;

            }
            catch (Exception ex)
            {

                // Logged and reported as false, the same result as a cart that was changed.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }

        }

        #endregion



    }


}
