/*
 * Loads a signed-in user's startup data from the server into the local database, then opens the
 * home page. GetCommonDataAsync copies the stored profile into the shared userprofileObj and
 * clears asset details. It may queue a work-order check, then awaits the environment-details call,
 * which GetEnvironmentDetailsCompletion parses unless the "IsPRODDB" preference is set. It then
 * queues the mobile login call, whose response MobileLoginContinuation unpacks. That response is
 * one row of string columns holding favourites, cart, employee, ship-to, menu, home store and
 * contact data, each saved locally inside a few separate try blocks. Progress values from 0.5 to
 * 1.0 go out through MessagingCenter, and all queued tasks are awaited before navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.VisualStudio.Services.Common;
using NortaTro.BOs;
using NortaTro.Tables;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.ViewModels;
using Newtonsoft.Json;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using NortaTro.Enums;

namespace NortaTro.Common
{
    /// <summary>
    /// Static-only helper whose two static fields are reset at the start of every
    /// GetCommonDataAsync run, so it expects one run at a time.
    /// </summary>
    public class CommonDataHelper
    {

        /// <summary>
        /// Tasks started during one run, awaited together before navigating to the home page.
        /// </summary>
        static List<Task> ApiCalls;

        /// <summary>
        /// Every exception is logged and swallowed, so callers always see a normal completion.
        /// Navigation happens only when a current user exists and no earlier step threw.
        /// </summary>
        public async static Task GetCommonDataAsync()
        {
            try
            {
                // A fresh list each run keeps tasks from a previous run out of this run's
                // Task.WhenAll.
                ApiCalls = new List<Task>();
                // MobileLoginContinuation also reads and modifies this same profile object and
                // later writes it back with UpdateUserDetails.
                userprofileObj = App.Database.GetCurrentUserDetails();
                // Removes every stored asset detail record by passing the current list to the
                // delete call.
                App.Database.DeleteAssertDetails(App.Database.GetAssetDetails());
                // Times the whole block, from here until all queued calls have finished.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                // The work-order check runs only when a "TrackingNumber" property exists and is
                // not null.
                if (Application.Current.Properties.ContainsKey("TrackingNumber"))
                {
                    if (Application.Current.Properties["TrackingNumber"] != null)
                    {
                        var orderLine = App.Database.GetOrderHeader();

                        OrderDetailsTable orderDetails = new OrderDetailsTable();

                        if (orderLine != null)
                        {
                            orderDetails = orderLine;
                        }
                        // The tracking number, converted to a string, is the work order number
                        // given to CheckWorkOrder.
                        var WorkOrderNo = Convert.ToString(Application.Current.Properties["TrackingNumber"]);

                        orderDetails.WorkOrder = WorkOrderNo;

                        // Task.Run starts the check at once, so it runs alongside the calls below
                        // and is awaited only at Task.WhenAll.
                        ApiCalls.Add(Task.Run(async () => {
                            return await WorkOrderHelper.CheckWorkOrder(WorkOrderNo, true);
                        }));
                    }
                }

                // This call is awaited before the login call is built. The session fields come
                // from the stored profile, and the IP address is sent empty.
                var resultData = await APIHelper.CallAPIAsync(moduleNames.Menu, methodNames.Menu_GetEnvironmentDetails,
                new
                {
                    sessUserBu = userprofileObj.BusinessUnit,
                    sessUserId = userprofileObj.Session_SDIEMP,
                    sessZenrilinSite = userprofileObj.Session_ZENRILIN_SITE,
                    sessIPAddress = "",
                    sessIsOls = userprofileObj.Session_USESOLRSEARCH,
                    sessTestMode = userprofileObj.Session_TESTMODE,
                    sessClientLogoImagePath = userprofileObj.Session_ClientLogoImagePath,
                    sessIsCrossSiteAcc = userprofileObj.Session_ISACrossSiteAcc
                }, APIType.GARDETRASecure);

                // The preference defaults to false, so the environment response is parsed unless
                // "IsPRODDB" has been set to true.
                if (!Preferences.Get("IsPRODDB", false))
                {
                    GetEnvironmentDetailsCompletion(resultData);
                }

                // Without a current user, the login call, the wait and the navigation are all
                // skipped. In that case a queued work-order task is left unawaited.
                if (App.Database?.GetCurrentUserDetails() != null)
                {
                    var homestore = App.Database.GetUserDictionary("HomeStore");

                    // Both a missing "HomeStore" entry and a blank value end up as "".
                    string Homesore = "";

                    if (homestore != null)
                    {
                        if (string.IsNullOrEmpty(homestore.Value) || string.IsNullOrWhiteSpace(homestore.Value))
                        {
                            Homesore = "";
                        }
                        else
                        {
                            Homesore = homestore.Value;
                        }
                    }
                    else
                    {
                        Homesore = "";
                    }

                    // Username is sent as "Last,First", and most flags are fixed strings. An empty
                    // home store is sent as a single space, so "" becomes " ".
                    var loginInput = new
                    {
                        UserId = userprofileObj.UserID,
                        Busunit = userprofileObj.BusinessUnit,
                        ServerDB = "",
                        SESSION_SDIEMP = userprofileObj.UserType,
                        Pingflg = "",
                        SessionEmpid = userprofileObj.Session_SDIEMP,
                        Username = userprofileObj.LastName + "," + userprofileObj.FirstName,
                        IsAgentAccess = "Y",
                        WEBSITEID = userprofileObj.Session_WEBSITEID,
                        OrdPage = "SDIXZEUS/ShoppingCart.aspx",
                        Sess_CplusDb = userprofileObj.Session_CplusDbSQL,
                        Sess_Mob_Issuing = userprofileObj.Session_MobIssuing,
                        Sess_Item_Mode = userprofileObj.Session_ITEMMODE,
                        prefix = userprofileObj.Session_SITEPREFIX,
                        Sess_Cart_Fail = userprofileObj.Session_CARTFAIL,
                        Sess_ISPFMEXISTS = "Y",
                        Sess_Cplus_Db = userprofileObj.Session_CplusDB,
                        SESSION_SDICAT = userprofileObj.Session_SDICAT,
                        Sess_AddtoPR = "N",
                        SESSION_APPROVER = "N",
                        gPageFrom = "N",
                        AssetRequired = "N",
                        SearchKeyword = "N",
                        brand = "N",
                        model = "N",
                        State = userprofileObj.UserState,
                        HomeStore = !string.IsNullOrWhiteSpace(Homesore) ? Homesore : " "
                    };

                    // Asks for the first page of favourites, up to 500 items, with no search or
                    // sort.
                    NortaTro.BOs.FavItemIBO favItemIBO = new NortaTro.BOs.FavItemIBO()
                    {
                        SessionUserid = userprofileObj.UserID,
                        SessionBusunit = userprofileObj.BusinessUnit,
                        SessionAgentuserbu = "",
                        SessionAgentuserid = "",
                        SessionSdiemp = userprofileObj.UserType,
                        SessionUserName = userprofileObj.LastName + "," + userprofileObj.FirstName,
                        PageNo = 1,
                        ItemCount = 500,
                        SearchText = "",
                        SearchColumn = "",
                        SortColumn = "",
                        SortValue = ""
                    };


                    string versionName = VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild;
                    if (Device.RuntimePlatform == Device.Android)
                        versionName = versionName.Substring(0, 5);


                    // UALBO carries the session identity, the fixed channel "MOB" and the version
                    // string built above.
                    var UALBO = new
                    {
                        SessionSdiemp = userprofileObj.Session_SDIEMP,
                        SERVER_DB = "FALSE",
                        ActionDescription = "",
                        SessionUserid = userprofileObj.UserID,
                        SessionBusunit = userprofileObj.BusinessUnit,
                        SessionUsertype = userprofileObj.UserType,
                        PageName = "HomePage.aspx",
                        CustId = userprofileObj.Session_CUSTID,
                        CoName = userprofileObj.Session_CONAME,
                        SessionSiteBu = userprofileObj.Session_SITEBU,
                        Prefix = userprofileObj.Session_SITEPREFIX,
                        SessionAgentuserbu = userprofileObj.Session_AGENTUSERBU,
                        SessionAgentuserid = userprofileObj.Session_AGENTUSERID,
                        MAC_ADDRESS = "",
                        CHANNEL = "MOB",
                        APP_VERSION = versionName,
                        SessionUserName = userprofileObj.LastName + "," + userprofileObj.FirstName
                    };
                    // The three payloads are wrapped in one object, so a single MobileLogin call
                    // carries them all.
                    var LoginInuputBO = new
                    {
                        LoginInput = loginInput,
                        favItemIBO = favItemIBO,
                        UALBO = UALBO,
                        IsRoundRobin = false
                    };

                    // Sent on the UI-facing MessagingCenter before the login call starts;
                    // listeners subscribe to "Progress" from a string sender.
                    MessagingCenter.Send("CommonDataHelper", "Progress", 0.65);
                    ApiCalls.Add(Task.Run(async () =>
                    {

                        // OnlyOnRanToCompletion runs MobileLoginContinuation only when the call
                        // succeeded. On a faulted call the continuation is cancelled, so awaiting
                        // it throws and the outer catch skips navigation. result.Result is the raw
                        // response string.
                        await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.MobileLogin, LoginInuputBO, APIType.GARDETRAMobile).ContinueWith(result =>
                        {
                            MobileLoginContinuation(result.Result);
                        }, TaskContinuationOptions.OnlyOnRanToCompletion);
                    }));

                    // Any exception from the work-order check or from the login processing
                    // surfaces here and lands in the catch, skipping navigation.
                    await Task.WhenAll(ApiCalls);
                    stopWatch.Stop();
                    // Get the elapsed time as a TimeSpan value.
                    TimeSpan ts = stopWatch.Elapsed;
                    // Format and display the TimeSpan value.
                    Console.WriteLine(String.Format("Time taken for common data block: {0} seconds", ts.Seconds));

                    stopWatch.Reset();

                    App.IsPushNotificationAndroid = true;
                    // The absolute "//" route makes HomePageScreen the Shell's current root rather
                    // than pushing it on the stack.
                    await Shell.Current.GoToAsync("//HomePageScreen");
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and the method then returns normally.
                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while fetching common data: {0}", ex));
            }
        }

        /// <summary>
        /// Shared profile, replaced at the start of every GetCommonDataAsync run and updated by
        /// MobileLoginContinuation.
        /// </summary>
        private static UserProfileTable userprofileObj = new UserProfileTable();


        /// <summary>
        /// Runs on a thread-pool thread as the login continuation. The response is a JSON string
        /// that itself contains JSON, parsed into a one-row table whose string columns are read by
        /// position: 0 is the cart page response, 1 is the home menu, 2 holds favourites, 3 the
        /// home store and 4 contact details.
        /// </summary>
        private static void MobileLoginContinuation(string resultData)
        {

            MessagingCenter.Send("CommonDataHelper", "Progress", 0.85);

            // The first DeserializeObject unwraps the outer JSON string, and ToString gives the
            // inner JSON that becomes the DataTable. Failures here are not caught in this method
            // and fail the queued task.
            DataTable numTable = JsonConvert.DeserializeObject<DataTable>(JsonConvert.DeserializeObject(resultData).ToString());

            // Column 2 holds the favourites as a serialized DataSet.
            var tables = numTable.Rows[0].Field<string>(2);

            #region FavItems
            try
            {
                if (!string.IsNullOrWhiteSpace(tables))
                {
                    DataSet obj = JsonConvert.DeserializeObject<DataSet>(tables);
                    // Reads Tables[0], so the DataSet must contain at least one table.
                    if (obj != null && obj.Tables[0].Rows.Count != 0)
                    {
                        // All rows are converted before anything is removed, so a row that throws
                        // leaves the stored favourites untouched.
                        List<FavoriteItemsTable> favItemsTable = new List<FavoriteItemsTable>();
                        foreach (DataRow dr in obj.Tables[0].Rows)
                        {
                            // IDs starting with "noncat", in any case, become NonCatItem. PRICE is
                            // parsed with the invariant culture, so "12.50" gives 12.5 and
                            // unparseable text gives 0. A non-blank ISA_KIT_COMPONENTS marks a kit
                            // item, and CORECHARGES equal to "core" sets DTIsCoreCharge.
                            favItemsTable.Add(new FavoriteItemsTable
                            {
                                ItemID = dr["ISA_CP_ITEM_ID"].ToString(),
                                ItemType = dr["ISA_CP_ITEM_ID"].ToString().ToLower().StartsWith("noncat") ? LineItemType.NonCatItem : LineItemType.Item,
                                ImageUrl = dr["IMAGE_NAME"] != null ? dr["IMAGE_NAME"].ToString() : "",
                                YourCategory = dr["ISA_FAVS_CATEGORY"].ToString(),
                                YourSubCategory = dr["ISA_FAVS_SUBCATEGORY"].ToString(),
                                YourDescription = dr["ISA_CP_FAV_ALT_DSC"].ToString(),
                                Manufacturer = dr["MANUFACTURER"].ToString(),
                                MFGPartNum = dr["CLIENT_MFG_PART"].ToString(),
                                ItemDescription = dr["ITEM_DESC"].ToString(),
                                ItemCategory = dr["ITEM_CATEGORY"].ToString(),
                                UOM = dr["UNIT_OF_MEASURE"] != null ? dr["UNIT_OF_MEASURE"].ToString() : "",
                                SUPPLIER_ID = dr["SUPPLIER_ID"] != null ? dr["SUPPLIER_ID"].ToString() : "",
                                SAPArticleNumber = dr["ISA_NONCAT_KEY"] != null ? dr["ISA_NONCAT_KEY"].ToString() : "",
                                SUPPLIER_PART_NUM = dr["SUPPLIER_PART_NUM"] != null ? dr["SUPPLIER_PART_NUM"].ToString() : "",
                                SUPPLIER_NAME = dr["SUPPLIER_NAME"] != null ? dr["SUPPLIER_NAME"].ToString() : "",
                                BasePrice = dr["PRICE"] != null ? (Double.TryParse(Convert.ToString(dr["PRICE"]), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double a) ? a : 0.00) : 0.00,
                                MIN_ORD_QTY = 1,
                                Isa_Catalog_Flag = dr["ISA_CATALOG_FLAG"] != null ? dr["ISA_CATALOG_FLAG"].ToString() : string.Empty,
                                ISA_COMMENTS = dr["ISA_COMMENTS"] != null && !String.IsNullOrEmpty(dr["ISA_COMMENTS"].ToString()) ? dr["ISA_COMMENTS"].ToString() : " ",
                                ISA_KIT_COMPONENTS = dr["ISA_KIT_COMPONENTS"] != null && !String.IsNullOrWhiteSpace(Convert.ToString(dr["ISA_KIT_COMPONENTS"])) ? dr["ISA_KIT_COMPONENTS"].ToString() : " ",
                                IS_KIT_ITEM = dr["ISA_KIT_COMPONENTS"] != null && !String.IsNullOrWhiteSpace(Convert.ToString(dr["ISA_KIT_COMPONENTS"])),
                                DTIsCoreCharge = dr["CORECHARGES"] != null && !String.IsNullOrWhiteSpace(Convert.ToString(dr["CORECHARGES"])) && dr["CORECHARGES"].ToString().ToLower() == "core",
                            });
                        }
                        // Stored favourites are replaced wholesale by the new list.
                        App.Database.RemoveFavItems();
                        foreach (FavoriteItemsTable item in favItemsTable)
                        {
                            App.Database.AddFavItem(item);
                        }
                    }
                }
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData("Exception occurred while loading favorite items list" + ex.ToString()); }
            #endregion

            #region EpmloyeeCC

            try
            {
                // Column 0 holds the cart page response that feeds the employees, ship-to
                // addresses, cart lines and the cart-visibility flag.
                Shopping_Cart_PageLoad_ResponseBO responseObj = JsonConvert.DeserializeObject<Shopping_Cart_PageLoad_ResponseBO>(numTable.Rows[0].Field<string>(0));

                var employeesListTable = new List<EmployeesTable>();

                responseObj.EmployeeCC.ForEach(x =>
                {
                    // Keeps the first entry for each EMP_ID and drops later duplicates.
                    if (employeesListTable.Count(y => y.EmpId == x.EMP_ID) < 1)
                    {
                        employeesListTable.Add(new EmployeesTable
                        {
                            EmpId = x.EMP_ID,
                            FirstName = x.ISA_EMPLOYEE_NAME,
                            Email = x.ISA_EMPLOYEE_EMAIL,
                            Region = x.REGION
                        });
                    }
                });

                // An empty list inserts nothing and leaves stored employees unchanged.
                if (employeesListTable.Count > 0)
                {
                    App.Database.insertEmployeeDetails(employeesListTable);
                }

                var shipToTables = new List<ShipToTable>();
                responseObj.ShipToDD.ForEach(x =>
                {
                    // Ship-to entries are deduplicated by CUSTID, keeping the first one.
                    if (shipToTables.Where(y => y.CUSTID == x.CUSTID).Count() < 1)
                    {
                        shipToTables.Add(new ShipToTable
                        {
                            LATITUDE = x.LATITUDE,
                            LONGITUDE = x.LONGITUDE,
                            CUSTID = x.CUSTID,
                            LOCNAME = x.LOCNAME,
                            COUNTRY = x.COUNTRY
                        });
                    }
                });

                if (shipToTables.Count > 0)
                {
                    // When the profile's ShiptoVal matches a CUSTID, it is replaced by that
                    // location's LOCNAME. For example, "C100" becomes "Main Plant" when that entry
                    // has CUSTID "C100".
                    if (shipToTables.Count(a => a.CUSTID == userprofileObj.ShiptoVal) > 0)
                    {
                        userprofileObj.ShiptoVal = shipToTables.FirstOrDefault(x => x.CUSTID == userprofileObj.ShiptoVal)?.LOCNAME;
                        App.Database.UpdateUserDetails(userprofileObj);
                    }


                    App.Database.InsertShiptoDetails(shipToTables);
                }
                #endregion

                #region Cart

                var cartItems = new List<OrderLineItemsTable>();


                // Each cart line is converted in its own try, so a line that throws is logged and
                // left out while the rest continue.
                responseObj.CartItems.ForEach(x =>
                {
                    try
                    {
                        // Images without "http" fall back to "zenrilin_default". Non-catalog
                        // punchout lines take SupplierPartNumberAux as SupplierPartNo. Catalog
                        // lines with a blank supplier part use Itemid as SupplierPartNum.
                        // RcmdSupplierName is SUPPLIERNAME for punchout, LineNo for other
                        // non-catalog lines, and "" otherwise. File paths are joined with "|", so
                        // ["a.pdf","b.jpg"] becomes "a.pdf|b.jpg".
                        cartItems.Add(new OrderLineItemsTable
                        {
                            ItemID = x?.Itemid,
                            ImageURL = !string.IsNullOrWhiteSpace(x?.Image) ? (x?.Image.ToLower().Contains("http") == true ? x?.Image : "zenrilin_default") : "zenrilin_default",
                            DueDate = Convert.ToString(x?.UDueDate),
                            IsTaxExempt = x?.TaxFlag == "Y" ? true : false,
                            CustomerNotes = x?.UNotes,
                            MfgName = x?.Manufacturer,
                            MfgPartNo = x?.Manufacturerpartnumber,
                            ChargeCode = Convert.ToString(x?.ItemChgCode),
                            ItemDesc = x?.ItemDescription,
                            ItemType = x?.Itemid.ToLower().StartsWith("noncat") == true ? LineItemType.NonCatItem : LineItemType.Item,
                            Quantity = Convert.ToDouble(x?.Quantity),
                            CartTableQTY = Convert.ToDouble(x?.Quantity),
                            UOM = x?.UOM,
                            IsPriority = x?.UPriority == "R" ? true : false,
                            RFQ = Convert.ToString(x?.RFQReq),
                            EmployeeID = x?.EmpChgCode,
                            IsSrcNonCatalog = x?.PaintColor == "WNST" ? true : false,
                            LINE_FIELD_C6 = x?.PaintColor,
                            IsNonCatForm = x?.Itemid.ToLower().StartsWith("noncat") == true ? true : false,
                            SupplierID = x?.SupplierID,
                            SupplierPartNo = x?.Itemid.ToLower().StartsWith("noncat") == true ? (!string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x?.SupplierPartNumberAux : x.SupplierPartNumber) : x.SupplierPartNumber,
                            SupplierPartNum = x?.Itemid.ToLower().StartsWith("noncat") == true ? (!string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x?.SupplierPartNumber : x.SupplierPartNumber) : (!string.IsNullOrWhiteSpace(x.SupplierPartNumber) ? x.SupplierPartNumber : x.Itemid),
                            SAPArticleNumber = x?.SAP_Article_Number,
                            CoreCharge = x?.CORE_CHARGE,
                            VariablePricing = x?.VARIABLE_PRICING,
                            min_order_qty = Double.TryParse(x?.MIN_ORD_QTY, out Double outputNum) ? outputNum : 1,
                            ItemCat = x?.ItemCat,
                            Supplier = x?.SUPPLIERNAME,
                            BasePrice = Double.TryParse(x?.Price, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Double outputNum0) ? outputNum0 : 0,
                            UnitPrice = Double.TryParse(x?.Price, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out Double outputNum1) ? outputNum1 : 0,
                            RcmdSupplierName = x?.Itemid.ToLower().StartsWith("noncat") == true ? (!string.IsNullOrWhiteSpace(x.PaintColor) && x.PaintColor.ToLower().Contains("punchout") ? x.SUPPLIERNAME : x.LineNo) : "",
                            FilePath = x.FilePath != null && x?.FilePath.Count > 0 ? string.Join("|", x.FilePath) : "",
                            IsRefrigerant = x?.shipping_specs != null && !string.IsNullOrWhiteSpace(x?.shipping_specs.ToString()) ? (x?.shipping_specs.ToString().ToLower() == "pu only" ? true : false) : false,
                            CatalogAvailable = Convert.ToBoolean(x?.CatalogAvailable),
                            FormAttribute = x?.FormAttribute,
                            UniqNum = x?.UniqNum,
                            chkDelete = x?.chkDelete == null ? "" : x?.chkDelete.ToString()
                        });

                    }
                    catch (Exception EX)
                    {
                        ExceptionHandling.writeExceptionData(EX.ToString());
                    }
                });

                // The local cart is cleared even when the response has no lines, so it ends up
                // holding only what the server returned.
                App.Database.ClearShoppingCart(false);

                // Drops lines whose LINE_FIELD_C6 is "wnst" or "wcat" in any case, and keeps lines
                // where it is blank.
                cartItems = cartItems.Where(x => string.IsNullOrWhiteSpace(x.LINE_FIELD_C6) || (!string.IsNullOrWhiteSpace(x.LINE_FIELD_C6) && x.LINE_FIELD_C6.ToLower() != "wnst" && x.LINE_FIELD_C6.ToLower() != "wcat")).ToList();
                // AddToCart receives only IDs that, after trimming and lowercasing, do not start
                // with "core", so " CORE-12" is left out.
                if (cartItems.Count() > 0)
                {
                    // Not adding Core Charge Items from SQL server, since they are additional records here

                    //Saving cart items in the loacl SQLite DB 
                    App.Database.AddToCart(cartItems.Where(x => !x.ItemID.ToLower().Trim().StartsWith("core")).ToList(), false);


                }

                #endregion

                #region Homepage Menu

                // Get contact email and phone number
                try
                {
                    // Column 4 holds a DataSet whose first row carries the contact visibility
                    // flag, email and phone.
                    string aa = numTable.Rows[0].Field<string>(4);
                    if (!string.IsNullOrWhiteSpace(aa))
                    {
                        DataSet obj2 = JsonConvert.DeserializeObject<DataSet>(aa);
                        if (obj2 != null && obj2.Tables.Count > 0 && obj2.Tables[0].Rows.Count > 0)
                        {
                            // The flag is upper-cased. These values stay in memory until
                            // UpdateUserDetails at the end of this block.
                            userprofileObj.WAL_CONTACT_FLAG = Convert.ToString(obj2.Tables[0].Rows[0]["PHONE_EMAIL_VISIBLE"]).ToUpper();
                            userprofileObj.WAL_EMAIL_ID = Convert.ToString(obj2.Tables[0].Rows[0]["EMAIL_ID"]);
                            userprofileObj.WAL_PHONE_NUM = Convert.ToString(obj2.Tables[0].Rows[0]["PHONE_NUM"]);
                        }
                    }
                }
                catch (Exception ex) { ExceptionHandling.writeExceptionData("Error occured while prsing State" + ex.ToString()); }

                // The cart is marked visible only when the response hashtable has the key
                // "ADDCART".
                Application.Current.Properties["CARTVisiblity"] = responseObj.Hashtable.Where(x => x.Key == "ADDCART").Count() > 0;

                // Column 1 holds the home menu JSON.
                HomeMenuBO homeMenuBO = JsonConvert.DeserializeObject<HomeMenuBO>(numTable.Rows[0].Field<string>(1));

                if (homeMenuBO != null)
                {
                    //Setting the session varibales
                    userprofileObj.DisplayOrderStatus = userprofileObj.DisplayRequestorApproval = userprofileObj.DisplayApproveOrder = userprofileObj.Display_ASOE = userprofileObj.Display_Sourced_NonCatalog_Entry = false;

                    foreach (var menu in homeMenuBO.UserMenu)
                    {
                        // Matches exact, case-sensitive menu names and ignores any other entry.
                        switch (menu.ISA_IDENTIFIER_NAME)
                        {
                            case "Order Status Report":
                                userprofileObj.DisplayOrderStatus = true;
                                break;
                            case "Requestor Approval":
                                userprofileObj.DisplayRequestorApproval = true;
                                break;
                            case "Approve Orders":
                                userprofileObj.DisplayApproveOrder = true;
                                break;
                            case "Advance Supplier Order Entry":
                                userprofileObj.Display_ASOE = true;
                                break;
                        }
                    }

                    // Release notes are replaced when the response has any, and deleted when the
                    // list is missing or empty.
                    if (homeMenuBO.VersionTable != null && homeMenuBO.VersionTable.Count > 0)
                    {
                        List<VersionTable> listVT = new List<VersionTable>();
                        foreach (var qq in homeMenuBO.VersionTable)
                        {
                            listVT.Add(qq);
                        }
                        App.Database.InsertReleaseNotes(listVT);
                    }
                    else
                    {
                        App.Database.DeleteReleaseNotes();
                    }

                    if (homeMenuBO.SiteURL != null && homeMenuBO.SiteURL.Count > 0)
                    {

                        // The stored "JalvaviaURL" preference is overwritten with the first
                        // entry's Site_URL.
                        if (!string.IsNullOrEmpty(Convert.ToString(homeMenuBO.SiteURL.FirstOrDefault())) || !String.IsNullOrWhiteSpace(Convert.ToString(homeMenuBO.SiteURL.FirstOrDefault())))
                        {
                            string sJalvaviaURL = homeMenuBO.SiteURL.FirstOrDefault()?.Site_URL.ToString();
                            Preferences.Set("JalvaviaURL", sJalvaviaURL);
                        }
                    }
                }
                // One write saves the ship-to, contact and menu changes. It is skipped if any
                // earlier step in this try threw.
                App.Database.UpdateUserDetails(userprofileObj);
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData("Error occurred while parsing shopping cart response" + ex.ToString()); }

            #endregion

            #region Progress Bar 10
            try
            {
                // Progress reaches 1.0 before the home store is parsed.
                MessagingCenter.Send("CommonDataHelper", "Progress", 1.0);
                string HomeStore = string.Empty;
                // Column 3 holds the home store DataSet.
                var tables2 = numTable.Rows[0].Field<string>(3);
                if (!string.IsNullOrWhiteSpace(tables2))
                {
                    DataSet obj1 = JsonConvert.DeserializeObject<DataSet>(tables2);
                    if (obj1 != null && obj1.Tables[0].Rows.Count > 0)
                    {
                        HomeStore = Convert.ToString(obj1.Tables[0].Rows[0]["HOME_STORE"]);
                    }

                    App.Database.GetShipToRecords("");

                    // The "HomeStore" entry is saved only when column 3 is non-blank. A blank or
                    // missing value is stored as "". GetCommonDataAsync reads it back on the next
                    // run for the login input.
                    UserDictionaryTable HomeStoreData = new UserDictionaryTable();
                    HomeStoreData.Key = "HomeStore";
                    HomeStoreData.Value = HomeStore;
                    HomeStoreData.Value = string.IsNullOrWhiteSpace(HomeStoreData.Value) ? "" : HomeStoreData.Value;
                    App.Database.InsertorUpdateUserDictionary(HomeStoreData);
                }
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData("Error occurred while parsing HomeStore" + ex.ToString()); }
            #endregion

        }

        /// <summary>
        /// Does nothing when the raw response contains "Error" anywhere. Otherwise it
        /// double-deserializes the response into a DataSet, splits the first row's "lblVersion" on
        /// ':' and stores the third piece, so "a:b:c" gives "c". Fewer than three pieces throws,
        /// and the exception is logged.
        /// </summary>
        private static void GetEnvironmentDetailsCompletion(string resultData)
        {
            try
            {
                if (!resultData.Contains("Error"))
                {
                    string[] dbNameSplit = Convert.ToString(JsonConvert.DeserializeObject<DataSet>(JsonConvert.DeserializeObject(resultData).ToString()).Tables[0].Rows[0]["lblVersion"]).Split(':');

                    Application.Current.Properties["DBName"] = dbNameSplit[2];
                    // Progress 0.5 is sent only after the database name was stored.
                    MessagingCenter.Send("CommonDataHelper", "Progress", 0.5);
                }
            }
            catch (Exception ex) { ExceptionHandling.writeExceptionData("Exception occurred while loading environment details" + ex.ToString()); }
        }
    }
}
