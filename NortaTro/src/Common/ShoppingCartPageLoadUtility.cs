/*
 * Keeps the device's local shopping cart in step with a remote shopping-cart service. The
 * page-load method builds one request from the current user profile and home store, maps each
 * returned cart line to an OrderLineItemsTable row, filters the rows and adds them to the local
 * database. The delete, clear and update methods each send a single request built from the user
 * profile and the given line. Every method reads the current user from App.Database first and logs
 * exceptions through ExceptionHandling instead of rethrowing. Responses with "error_description"
 * raise an alert, and the page-load and delete methods also handle "Token Expired" by wiping user
 * records and navigating to the login screen.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GARDETRA.Jalvavia.API;
using Xamarin.Forms;
using System.Linq;
using Microsoft.VisualStudio.Services.Common;

namespace NortaTro.Common {
    public class ShoppingCartPageLoadUtility {

        /// <summary>
        /// Every show and hide of progressBar is guarded, so callers may pass null to load the cart
        /// without a progress indicator.
        /// </summary>
        public static async Task ShoppingCartPageLoad(ProgressBarView progressBar) {

            try {
                if (progressBar != null) {
                    await progressBar.ShowProgressBar();
                }

                UserProfileTable user = App.Database.GetCurrentUserDetails();
                UserDictionaryTable currentStoreDictionaryRaw = App.Database.GetUserDictionary(Enums.CoreUserDictionary.HomeStore.ToString());
                string currentStore = "";
                // The && reduces this test to null-or-empty, so a whitespace-only Value is kept as
                // currentStore. It then becomes " " in the request, exactly as an empty store
                // does.
                if (currentStoreDictionaryRaw == null || string.IsNullOrEmpty(currentStoreDictionaryRaw.Value) && string.IsNullOrWhiteSpace(currentStoreDictionaryRaw.Value)) {
                    currentStore = "";
                }
                else {
                    currentStore = currentStoreDictionaryRaw.Value;
                }

                // The tuple is positional, so inserting or reordering an element shifts every
                // later argument the service receives. The name goes out as "Last,First" with no
                // space, and a blank store is sent as a single space rather than an empty string.
                var parameters = (user.UserID, user.BusinessUnit, "", user.UserType, "", user.Session_SDIEMP, $"{user.LastName},{user.FirstName}", "Y", user.Session_WEBSITEID, "SDIXZEUS/ShoppingCart.aspx",
                    user.Session_CplusDbSQL, user.Session_MobIssuing, user.Session_ITEMMODE, user.Session_SITEPREFIX, user.Session_CARTFAIL, "Y", user.Session_CplusDB, user.Session_SDICAT, "N", "N", "N",
                    "N", "N", "N", "N", user.UserState, !string.IsNullOrWhiteSpace(currentStore) ? currentStore : " ");
                var APIresponse = await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_Pageload, parameters, APIType.GARDETRASecure, true);
                // Any of these three error strings skips all processing without an alert, and the
                // local cart is left as it was.
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error") {
                    // No return follows the alert, so execution goes on to the token check and
                    // then to deserializing the same response.
                    if (APIresponse.Contains("error_description")) {
                        if (progressBar != null) {
                            await progressBar.HideProgressBar();
                        }
                        var jObj = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(jObj["error_description"]), AppResources.Ok);
                    }
                    if (APIresponse.Contains("Token Expired")) {
                        if (progressBar != null) {
                            await progressBar.HideProgressBar();
                        }
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync("//LoginScreen");
                        return;
                    }

                    #region Decoding the response and preparing the item list to store in DB.
                    // The response is parsed twice. If it is a JSON string that wraps JSON, the
                    // first pass unwraps it to the inner text. If it is a plain object, ToString
                    // reserializes it. Either way the typed deserialization gets object JSON.
                    Shopping_Cart_PageLoad_ResponseBO DeserializeObject = JsonConvert.DeserializeObject<Shopping_Cart_PageLoad_ResponseBO>(JsonConvert.DeserializeObject(APIresponse).ToString());
                    // The form-attribute table is cleared before repopulating so records from an
                    // earlier load do not linger. This happens even when the response has no
                    // CartItems.
                    App.Database.DeleteTable<ItemWithoutFormTable>();
                    if (DeserializeObject.CartItems != null) {
                        List<OrderLineItemsTable> cartItems = new List<OrderLineItemsTable>();
                        // The per-line try/catch logs a bad line and moves on to the rest. A line
                        // that fails inside the initializer is not added. One that fails later, in
                        // InsertItemWithoutForms, is already in cartItems.
                        DeserializeObject.CartItems.ForEach(x => {
                            try {
                                // ImageURL keeps the remote image only when it contains "http" in
                                // any case, otherwise it uses "zenrilin_default". An Itemid
                                // starting with "noncat" makes the line NonStocked and a non-cat
                                // form. For catalog lines, a blank SupplierPartNumber falls back
                                // to Itemid in SupplierPartNum. Price is parsed with invariant
                                // culture into both BasePrice and UnitPrice, so "12.50" gives 12.5
                                // and "abc" gives 0. A MIN_ORD_QTY that fails to parse gives 1.
                                // FilePath entries are joined with "|", and shipping_specs equal
                                // to "pu only" in any case marks the line as refrigerant.
                                cartItems.Add(new OrderLineItemsTable {
                                    ItemID = x?.Itemid,
                                    UniqNum = x?.UniqNum,
                                    ImageURL = !string.IsNullOrWhiteSpace(x?.Image) ? x?.Image.ToLower().Contains("http") == true ? x?.Image : "zenrilin_default" : "zenrilin_default",
                                    DueDate = Convert.ToString(x?.UDueDate),
                                    IsTaxExempt = x?.TaxFlag == "Y",
                                    CustomerNotes = x?.UNotes,
                                    MfgName = x?.Manufacturer,
                                    MfgPartNo = x?.Manufacturerpartnumber,
                                    ChargeCode = Convert.ToString(x?.ItemChgCode),
                                    ItemDesc = x?.ItemDescription,
                                    ItemType = x?.Itemid.ToLower().StartsWith("noncat") == true ? LineItemType.NonStocked : LineItemType.GARDETRACatalog,
                                    Quantity = Convert.ToDouble(x?.Quantity),
                                    UOM = x?.UOM,
                                    CartTableQTY = Convert.ToDouble(x?.Quantity),
                                    IsPriority = x?.UPriority == "R",
                                    RFQ = Convert.ToString(x?.RFQReq),
                                    EmployeeID = x?.EmpChgCode,
                                    IsSrcNonCatalog = x?.PaintColor == "WNST" ? true : false,
                                    LINE_FIELD_C6 = x?.PaintColor,
                                    IsNonCatForm = x?.Itemid.ToLower().StartsWith("noncat") ?? false,
                                    SupplierID = x?.SupplierID,
                                    SupplierPartNo = x?.Itemid.ToLower().StartsWith("noncat") == true ? !string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x?.SupplierPartNumberAux : x.SupplierPartNumber : x.SupplierPartNumber,
                                    SupplierPartNum = x?.Itemid.ToLower().StartsWith("noncat") == true ? !string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x?.SupplierPartNumber : x.SupplierPartNumber : !string.IsNullOrWhiteSpace(x.SupplierPartNumber) ? x.SupplierPartNumber : x.Itemid,
                                    SAPArticleNumber = x?.SAP_Article_Number,
                                    CoreCharge = x?.CORE_CHARGE,
                                    VariablePricing = x?.VARIABLE_PRICING,
                                    min_order_qty = double.TryParse(x?.MIN_ORD_QTY, out double mOq) ? mOq : 1,
                                    ItemCat = x?.ItemCat,
                                    Supplier = x?.SUPPLIERNAME,
                                    BasePrice = Double.TryParse(x?.Price, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double priceResult) ? priceResult : 0.00,
                                    UnitPrice = Double.TryParse(x?.Price, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double UnitPrice) ? UnitPrice : 0.00,
                                    RcmdSupplierName = x?.Itemid.ToLower().StartsWith("noncat") == true ? !string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x.SUPPLIERNAME : x.LineNo : "",
                                    FilePath = x.FilePath != null && x?.FilePath.Count > 0 ? string.Join("|", x.FilePath) : "",
                                    IsRefrigerant = x?.shipping_specs != null && !string.IsNullOrWhiteSpace(x?.shipping_specs.ToString()) ? x?.shipping_specs.ToString().ToLower() == "pu only" : false,
                                    CatalogAvailable = Convert.ToBoolean(x?.CatalogAvailable),
                                    FormAttribute = x?.FormAttribute,
                                    chkDelete = x?.chkDelete == null ? "" : x?.chkDelete.ToString()

                                });

                                // The form record is inserted at once, before the filter below
                                // runs. A line later dropped as "wnst" or "wcat" still leaves its
                                // entry in ItemWithoutFormTable.
                                if (!string.IsNullOrWhiteSpace(x?.FormAttribute)) {
                                    ItemWithoutFormTable itemWithoutFormTable = new ItemWithoutFormTable {
                                        FormAttribute = x?.FormAttribute,
                                        SupplierPartNO = x?.Itemid,
                                        MFGPartNO = x?.Manufacturerpartnumber
                                    };
                                    App.Database.InsertItemWithoutForms(itemWithoutFormTable);
                                }
                            }
                            catch (Exception e) {
                                ExceptionHandling.writeExceptionData(e.ToString(), false);
                            }
                        });
                        // A line is kept when LINE_FIELD_C6 is blank or is anything other than
                        // "wnst" or "wcat", compared case-insensitively. For example, "WCAT" is
                        // dropped and "punchout" is kept.
                        cartItems = cartItems.Where(x => {
                            if (string.IsNullOrWhiteSpace(x.LINE_FIELD_C6))
                                return true;
                            else {
                                if (!string.IsNullOrWhiteSpace(x.LINE_FIELD_C6) && x.LINE_FIELD_C6.ToLower() != "wnst" && x.LINE_FIELD_C6.ToLower() != "wcat")
                                    return true;
                            }
                            return false;
                        }).ToList();
                        // The count is checked before lines are excluded whose trimmed ItemID
                        // starts with "core" in any case, such as "CORE-12". If every line is a
                        // core line, AddToCart is called with an empty list.
                        if (cartItems.Count() > 0) {
                            App.Database.AddToCart(cartItems.Where(x => !x.ItemID.ToLower().Trim().StartsWith("core")).ToList(), false);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex) {
                // Any exception from the call, parsing or database writes ends here. The progress
                // bar is hidden and the error logged, and nothing is rethrown to the caller.
                if (progressBar != null) {
                    await progressBar.HideProgressBar();
                }
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// The result is true only when the response text contains "Item Is Deleted Successfully".
        /// Alerts, token expiry, other text and exceptions all give false. Progressbar is used
        /// without a null check, so callers must supply one.
        /// </summary>
        public static async Task<bool> DeleteItemFromUserCart(ProgressBarView Progressbar, OrderLineItemBO orderLineItemBO) {
            #region Big Deleteing role!
            try {

                await Progressbar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                // Blank and duplicate file paths are dropped before sending. NAItemFlag is false
                // here, which marks a single-line delete by ItemID and LineNum. The multi-item
                // variant sets it true and sends ItemIdList instead.
                DeleteInLineItemBO deleteInLineItemBO = new DeleteInLineItemBO {
                    userBU = user.BusinessUnit,
                    userID = user.UserID,
                    ItemID = orderLineItemBO.ItemID,
                    NAItemFlag = false,
                    LineNum = orderLineItemBO.UniqNum,
                    FilePath = orderLineItemBO.FilePath.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray()
                };
                var response = await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_DeleteFromUserCart, deleteInLineItemBO,
                    APIType.GARDETRASecure, true);
                // The bar is hidden straight after the call, before any checks, so the later hides
                // only repeat it.
                await Progressbar.HideProgressBar();
                // The error check runs before the token check. A response containing both strings
                // shows the alert and returns false without logging the user out.
                if (response.Contains("error_description")) {
                    await Progressbar.HideProgressBar();
                    var jObj = JsonConvert.DeserializeObject<JObject>(response);
                    await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(jObj["error_description"]), AppResources.Ok);
                    return false;
                }
                if (response.Contains("Token Expired")) {
                    await Progressbar.HideProgressBar();
                    App.Database.WipeUserRecords(true, true, false, true);
                    await Shell.Current.GoToAsync("//LoginScreen");
                    return false;
                }
                // Reparsing unwraps a JSON-string response before the text match. A response that
                // is not valid JSON throws here and ends in the catch with false.
                if (JsonConvert.DeserializeObject(response).ToString().Contains("Item Is Deleted Successfully")) {
                    return true;
                }
                return false;
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                await Progressbar.HideProgressBar();
                return false;
            }
            #endregion
        }

        /// <summary>
        /// All lines go in one request, each as its ItemID and UniqNum, with ItemID set to a single
        /// space and NAItemFlag set to true. An empty list still sends a request, with an empty
        /// ItemIdList. The success test and error handling match the single-item delete.
        /// </summary>
        public static async Task<bool> DeleteMuttipleItemFromUserCart(ProgressBarView Progressbar, List<OrderLineItemBO> orderLineItemBO) {
            #region Big Deleteing role!
            try {

                await Progressbar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();

                DeleteInLineItemBO deleteInLineItemBO = new DeleteInLineItemBO {
                    userBU = user.BusinessUnit,
                    userID = user.UserID,
                    NAItemFlag = true,
                    ItemID = " "
                };
                deleteInLineItemBO.ItemIdList = new List<itemdetail>();
                foreach (var item in orderLineItemBO) {
                    itemdetail itemdetail = new itemdetail {
                        ItemID = item.ItemID,
                        UniqNum = item.UniqNum
                    };
                    deleteInLineItemBO.ItemIdList.Add(itemdetail);

                }
                var response = await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_DeleteFromUserCart, deleteInLineItemBO,
                    APIType.GARDETRASecure, true);
                await Progressbar.HideProgressBar();
                if (response.Contains("error_description")) {
                    await Progressbar.HideProgressBar();
                    var jObj = JsonConvert.DeserializeObject<JObject>(response);
                    await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(jObj["error_description"]), AppResources.Ok);
                    return false;
                }
                if (response.Contains("Token Expired")) {
                    await Progressbar.HideProgressBar();
                    App.Database.WipeUserRecords(true, true, false, true);
                    await Shell.Current.GoToAsync("//LoginScreen");
                    return false;
                }
                if (JsonConvert.DeserializeObject(response).ToString().Contains("Item Is Deleted Successfully")) {
                    return true;
                }
                return false;
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                await Progressbar.HideProgressBar();
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Clears the user's whole remote cart in one call. The response is ignored, so the caller
        /// gets no success signal, and the local database is not changed here.
        /// </summary>
        public static async Task DeleteUserCart(ProgressBarView Progressbar) {
            try {
                await Progressbar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();

                // The three values are positional: user id, business unit and website id, in that
                // order.
                var parameters = (user.UserID, user.BusinessUnit, user.Session_WEBSITEID);
                await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_ClearUserCart, parameters, APIType.GARDETRASecure, true);
                await Progressbar.HideProgressBar();
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                await Progressbar.HideProgressBar();
            }

        }

        /// <summary>
        /// Updates only the line's file_path field. Only the first distinct non-blank path is sent,
        /// so with several attachments just one goes out. With none, newValue is null. The response
        /// is ignored.
        /// </summary>
        public static async Task UpdateItemDetails(ProgressBarView Progressbar, OrderLineItemBO orderLineItemBO) {
            try {
                await Progressbar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                updateLineItemDetailsBO updateInLineItemBO = new updateLineItemDetailsBO {
                    userID = user.UserID,
                    userBU = user.BusinessUnit,
                    Session_WEBSITEID = user.Session_WEBSITEID,
                    fldToUpdate = "file_path",
                    ItemID = orderLineItemBO.ItemID,
                    LineNum = orderLineItemBO.UniqNum,
                    newValue = orderLineItemBO.FilePath.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList().FirstOrDefault()
                };
                await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_UpdateLineLevelItem, updateInLineItemBO, APIType.GARDETRASecure, true);
                await Progressbar.HideProgressBar();

            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                await Progressbar.HideProgressBar();

            }

        }



        /// <summary>
        /// Sends the line's Quantity as the new QUANTITY value and shows no progress indicator.
        /// Quantity.ToString() follows the current culture, so 2.5 may be sent as "2,5" where a
        /// comma is the decimal separator. The response is ignored, and failures are only logged.
        /// </summary>
        public static async Task UpdateItemQTY(ProgressBarView Progressbar, OrderLineItemsTable orderLineItemBO) {
            try {
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                updateLineItemDetailsBO updateInLineItemBO = new updateLineItemDetailsBO {
                    userID = user.UserID,
                    userBU = user.BusinessUnit,
                    Session_WEBSITEID = user.Session_WEBSITEID,
                    fldToUpdate = "QUANTITY",
                    ItemID = orderLineItemBO.ItemID,
                    LineNum = orderLineItemBO.UniqNum,
                    newValue = orderLineItemBO.Quantity.ToString()
                };
                await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_UpdateLineLevelItem, updateInLineItemBO, APIType.GARDETRASecure, true);


            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }

        }
    }
}
