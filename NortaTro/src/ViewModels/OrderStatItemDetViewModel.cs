/*
 * Backs the detail screen for one order-status line. The constructor first normalises the passed
 * OrderStatusBO into ItemDetails: it fills placeholders and sets the freight provider and ship-to
 * label. It then creates the commands. Each command handler either calls a remote API and builds
 * an HTML page, or edits the local cart. ItemDetails is the state that every handler reads and
 * several write, and the return-core handler also writes into the parent OrderStatusViewModel. One
 * ProgressBarView is shown before network calls and hidden afterwards. Handlers are async void and
 * send exceptions to ExceptionHandling.writeExceptionData, so a failure shows up only as a log
 * entry or a toast.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Properties that this class assigns but does not declare, such as ItemDetails, HTMLString,
    /// IsItemPickedupVisible and the command properties, come from OrderStatItemDetModel.
    /// </summary>
    public class OrderStatItemDetViewModel : OrderStatItemDetModel
    {
        /// <summary>
        /// One progress overlay shared by every handler; the catch blocks hide it too, so an
        /// exception after ShowProgressBar does not leave it on screen.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        public bool itemHasForm=false;
        /// <summary>
        /// Raised after the pickup popup confirms with a reply other than "no"; the string argument
        /// is that reply.
        /// </summary>
        public event EventHandler<string> ItemPicked;

        /// <summary>
        /// Filled in the constructor from the local database, before pageload can run, and read by
        /// pageload to test whether the bill-to store is a Bentonville store.
        /// </summary>
        List<BentonvilleStoreListTable> bentonvilleStoreList = new List<BentonvilleStoreListTable>();
        /// <summary>
        /// Line number of the related core-charge line, taken from the constructor;
        /// ItemPickupTapped adds it to the pickup request when the item carries a core charge.
        /// </summary>
        string corelineno = string.Empty;

        //Order Status View Model
        OrderStatusViewModel OrderStatusViewModel=null;

        /// <summary>
        /// Proof-of-delivery URL stored by ShipDocTapped and passed to ShipDocScreen; POTapped
        /// passes whatever it holds, which is empty until a ship document has been opened on this
        /// instance.
        /// </summary>
        string proofofdel = "";

        /// <summary>
        /// Converts any value to text and HTML-encodes it, so characters such as &lt; and &amp;
        /// from server data appear as text rather than markup in the generated pages; a null value
        /// becomes an empty string.
        /// </summary>
        private static string HtmlText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// The order of the rules decides the outcome. The freight provider is set from the
        /// tracking number, then replaced for the pickup supplier, then replaced for a HAL
        /// location, so the last matching rule wins. ShipTo is likewise replaced by the HAL rule,
        /// then by the refrigerant rule, and then mapped through the ship-to table. An exception is
        /// logged and leaves the object partly set up, skipping every step after the failing one.
        /// </summary>
        public OrderStatItemDetViewModel(OrderStatusBO orderStatusBO, string coreline, OrderStatusViewModel orderStatusViewModel)
        {
            try
            {
                // This placeholder is replaced by the passed object two lines below, so
                // ItemDetails ends up referring to orderStatusBO.
                ItemDetails = new OrderStatusBO();

                corelineno = coreline;
                ItemDetails = orderStatusBO;
                this.OrderStatusViewModel = orderStatusViewModel;
                // Blank values get fixed placeholders: a single space for CancelledPO and "-" for
                // PO_ID. POTapped treats "-" as no PO and does nothing.
                if (string.IsNullOrWhiteSpace(ItemDetails.CancelledPO))
                {
                    ItemDetails.CancelledPO = " ";
                }
                if (string.IsNullOrWhiteSpace(ItemDetails.PO_ID))
                {
                    ItemDetails.PO_ID = "-";
                }

                 // Loaded before the pickup check below, because pageload can be started from this
                 // constructor and reads this list.
                 bentonvilleStoreList = App.Database.GetBentanvilleStores();

                // A tracking number beginning with "1Z" gets the provider named in this branch;
                // any other value, including null, gets the provider named in the else branch.
                if (ItemDetails.TrackingNum != null && ItemDetails.TrackingNum.StartsWith("1Z"))
                {
                    ItemDetails.FreightProvider = "UPS";
                }
                else
                    ItemDetails.FreightProvider = "Fedex";


                // The supplier test is a case-insensitive substring match. A match marks the line
                // as a pickup, copies OrderDate into NeedByDate and starts pageload. pageload is
                // not awaited, so the constructor goes on, and the ShipTo that pageload writes
                // after its API call can replace the value that the HAL and ship-to steps below
                // produce.
                if (ItemDetails.Supplier != null && ItemDetails.Supplier.ToLower().Contains("lowe's"))
                {
                    ItemDetails.FreightProvider = "Pick-up";
                    ItemDetails.NeedByDate = ItemDetails.OrderDate;//pickup items are always shown as complete
                    pageload();
                }

                // "-" counts as no HAL location. With a real location, the provider becomes HAL
                // and ShipTo shows HAL_Location instead of the stored ship-to.
                if (!string.IsNullOrWhiteSpace(ItemDetails.HAL_LOC_ID) && ItemDetails.HAL_LOC_ID != "-")
                {
                    ItemDetails.FreightProvider = "HAL";
                    ItemDetails.ShipTo = ItemDetails.HAL_Location;

                }

                // A USER1 of "p" in either case, together with a blank User_Char2, replaces ShipTo
                // with the localized refrigerant text.
                if (!string.IsNullOrWhiteSpace(ItemDetails.USER1) && ItemDetails.USER1.ToLower() == "p" && string.IsNullOrWhiteSpace(ItemDetails.User_Char2))
                {
                    ItemDetails.ShipTo = AppResources.Refrigerant;
                }

                // Copied once here; ItemPickupTapped later clears this copy directly when a pickup
                // is confirmed.
                IsItemPickedupVisible = ItemDetails.IsItemPickedVisible;

                // Called with an empty string; the returned dictionary is looked up by ship-to key
                // in the next step.
                Dictionary<string, string> ShipToList = App.Database.GetShipToRecords("");

                // A value that already contains "_" is left alone. Otherwise a matching key is
                // replaced by its dictionary text with " - " turned into "_". For example, key
                // "A1" mapped to "A1 - Main" becomes "A1_Main". A value with no matching key stays
                // as it is.
                if (ItemDetails.ShipTo != null && !ItemDetails.ShipTo.Contains("_"))
                    ItemDetails.ShipTo = ShipToList.Where(x => x.Key == ItemDetails.ShipTo).Count() > 0 ? ShipToList.Where(x => x.Key == ItemDetails.ShipTo).FirstOrDefault().Value.Replace(" - ", "_") : ItemDetails.ShipTo;


// Commands are created last, so an exception in any step above means they are never assigned here.
this.PODetailsCmd = new Command<string>(POTapped);
                this.BackCmd = new Command(BackTapped);
                this.ShipDocCmd = new Command(ShipDocTapped);
                this.BuyAgainCmd = new Command(BuyAgainTapped);
                this.ItemPickupCmd = new Command<OrderStatusBO>(ItemPickupTapped);
                this.ReturnCoreCmd = new Command<OrderStatusBO>(ReturnCoreItemTapped);
                this.ReprintCoreCmd = new Command<OrderStatusBO>(ReprintCoreItemtapped);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Sends order, line, PO, the existing core tracking URL and number, and the signed-in
        /// user's email to the Reprint endpoint. A reply that decodes to "success" in any case
        /// opens ShipmentResponsePopup; any other reply shows a try-again alert.
        /// </summary>
        public async void ReprintCoreItemtapped(OrderStatusBO bO)
        {
            try
            {
                await progressBar.ShowProgressBar();
                UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                CoreReturn_EmailBO oCoreReturn_EmailBO = new CoreReturn_EmailBO
                {
                    ORDER_NO = bO.OrderNo,
                    LINE_NBR = bO.Line,
                    Session_Email = userProfileTable.EmailAddress,
                    PO_ID = bO.PO_ID,
                    TrackingURL = bO.Core_TrackingURL,
                    Track_No = bO.Core_Track_No,

                };

                string APIResponse = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.Reprint, oCoreReturn_EmailBO, APIType.GARDETRASecure, true);

                // Hidden before the reply is inspected, so the popup or alert appears without the
                // overlay.
                await progressBar.HideProgressBar();

                // The body is expected to be a JSON string literal and is decoded once to plain
                // text before comparing. A body of another JSON shape makes the cast throw, and
                // the catch logs it.
                string ItemResponse = (string)JsonConvert.DeserializeObject(APIResponse);

                if (!string.IsNullOrWhiteSpace(ItemResponse) && ItemResponse.ToLower() == "success")
                {

                    await PopupNavigation.Instance.PushAsync(new ShipmentResponsePopup(" "), true);

                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(AppResources.AnErrorOccured + ", " + AppResources.PleaseTryAgain);
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Needs a non-blank HomeStore entry in the user dictionary. Without one, it only shows an
        /// alert, with admin or manager wording depending on the user. With one, it fetches
        /// core-return details, opens CoreChargeReturnPopup, and applies the tracking data the
        /// popup reports to both ItemDetails and the parent order list.
        /// </summary>
        public async void ReturnCoreItemTapped(OrderStatusBO bO)
        {
            try
            {
                UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                UserDictionaryTable userDictionaryTable = App.Database.GetUserDictionary("HomeStore");



                if (userDictionaryTable != null && !string.IsNullOrEmpty(userDictionaryTable.Value) && !string.IsNullOrWhiteSpace(userDictionaryTable.Value))
                {
                    await progressBar.ShowProgressBar();

                    // The response body is a JSON string whose content is itself the JSON for
                    // CoreReturnResponse. It is decoded to text here and to the object on the next
                    // line.
                    string GlobalCoreResponse = (string)JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.GetCoreRetunDetails, "", APIType.GARDETRASecure, true));

                    CoreReturnResponse coreReturnResponse = JsonConvert.DeserializeObject<CoreReturnResponse>(GlobalCoreResponse);

                    // Hidden before the popup is built, so the overlay does not sit over it.
                    await progressBar.HideProgressBar();


                    CoreChargeReturnPopup coreChargeReturnPopup = new CoreChargeReturnPopup(coreReturnResponse, bO);


                    // Subscribed before the popup is pushed, so the handler is in place when the
                    // popup reports. Rows are matched by line number: each ASN row whose LINE_NO
                    // equals bO.Line gets the new tracking number, and SHIP_QTY is set to the
                    // requested quantity.
                    coreChargeReturnPopup.TrackingNumber += async (s, response) =>
                    {
                        // A null response leaves both this screen and the parent list unchanged.
                        if (response != null)
                        {
                            // ItemDetails' visibility flags and core tracking fields change only
                            // when ItemDetails has at least one ASN row. TrackingNum becomes the
                            // literal "Track" rather than a number.
                            if (ItemDetails.AsnResultBO != null && ItemDetails.AsnResultBO.Count > 0)
                            {
                                foreach (AsnResultBO asnResultBO in ItemDetails.AsnResultBO)
                                {
                                    if (asnResultBO.LINE_NO == bO.Line)
                                    {
                                        asnResultBO.TRACKING_NUMBER = response.trackingNumber;
                                        asnResultBO.SHIP_QTY = bO.QTY_REQ;
                                    }
                                }
                                // Swaps the buttons: reprint becomes visible and return-core
                                // hides.
                                ItemDetails.IsReprintCoreVisible = true;
                                ItemDetails.IsReturnCoreVisible = false;
                                ItemDetails.Core_Track_No = response.trackingNumber;
                                ItemDetails.Core_TrackingURL = response.trackingURL;
                                ItemDetails.Core_ShipDate = response.ship_Date;
                                ItemDetails.TrackingNum = "Track";

                            }


                            // Mirrors the change into the parent OrderStatusViewModel, so the list
                            // screen shows the same state after going back. This is skipped when
                            // there is no parent or the parent's ASN list is empty.
                            if (OrderStatusViewModel != null && OrderStatusViewModel.asnResultBOs != null && OrderStatusViewModel.asnResultBOs.Count > 0)
                            {
                                foreach (AsnResultBO asnResultBO in OrderStatusViewModel.asnResultBOs)
                                {
                                    if (asnResultBO.LINE_NO == bO.Line)
                                    {
                                        asnResultBO.TRACKING_NUMBER = response.trackingNumber;
                                        asnResultBO.SHIP_QTY = bO.QTY_REQ;
                                    }
                                }

                                // Parent order lines are matched by Line. IsReprintCoreVisible is
                                // copied from ItemDetails, so it is true only if the ItemDetails
                                // block above ran.
                                foreach (var item in OrderStatusViewModel.OrderStatusObj.OdrList)
                                {
                                    if (item.Line == bO.Line)
                                    {
                                        item.IsReturnCoreVisible = false;
                                        item.Core_TrackingURL = response.trackingURL;
                                        item.Core_Track_No = response.trackingNumber;
                                        item.Core_ShipDate = response.ship_Date;
                                        item.TrackingNum = "Track";
                                        item.IsReprintCoreVisible = ItemDetails.IsReprintCoreVisible;
                                    }

                                }

                            }


                        }


                    };

                    // The method returns once the popup is shown; the TrackingNumber handler runs
                    // later, when the popup raises it.
                    await PopupNavigation.Instance.PushAsync(coreChargeReturnPopup, true);
                }
                else
                {
                    // A user whose SDIEMP session value matches the fixed employer value, or whose
                    // type is "corpadmin" (compared in lower case), gets the admin wording;
                    // everyone else gets the manager wording.
                    if (userProfileTable.Session_SDIEMP.ToLower() == "gardetra" || userProfileTable.Type.ToLower() == "corpadmin")
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.HomeStoreUpdateByAdmin);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.HomeStoreUpdateByManager);
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides the overlay even when the failure happened before it was shown.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Builds a pick-to-deliver request and shows ItemsPickedPopup. The order and line come
        /// from ItemDetails, while the core-charge test and the status change use obj, the command
        /// parameter. The user's business unit comes from the stored profile.
        /// </summary>
        public async void ItemPickupTapped(OrderStatusBO obj)
        {
            try
            {
                UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                PickToDeliverReq pickToDeliverReq = new PickToDeliverReq
                {
                    Order_No = ItemDetails.OrderNo,
                    LineList = new List<string> { ItemDetails.Line },
                    Bus_Unit = userProfileTable.BusinessUnit
                };

                // Adds the core line only when the item has a core charge and a core line number
                // was given. For example, line "2" with core line "3" sends LineList ["2", "3"].
                if (obj.IsCoreChrg && !string.IsNullOrEmpty(corelineno) && !string.IsNullOrWhiteSpace(corelineno))
                {
                    pickToDeliverReq.LineList.Add(Convert.ToString(corelineno));
                }

                ItemsPickedPopup itemsPickedPopup = new ItemsPickedPopup(pickToDeliverReq);
                // Any non-blank reply other than "no" (any case) counts as confirmation. The line
                // is marked Delivered with status code DLF, the pickup button hides, and
                // ItemPicked passes the reply on to its subscribers.
                itemsPickedPopup.ConfirmItemPicked += async (s, e) =>
                {
                    if (!string.IsNullOrEmpty(e) && !string.IsNullOrWhiteSpace(e) && e.ToLower() != "no")
                    {
                        obj.Status = "Delivered";
                        obj.ISA_LINE_STATUS = "DLF";
                        IsItemPickedupVisible = false;
                        ItemPicked.Invoke(this, e);
                    }
                };
                // Shown through the community toolkit popup API, while the other popups in this
                // class go through PopupNavigation.
                await Shell.Current.Navigation.ShowPopupAsync(itemsPickedPopup);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Looks up pickup vendors and rewrites ShipTo. If a vendor row has NAME1 equal to Supplier
        /// and ADDRESS3 equal to Location, that row supplies the address. Otherwise ShipTo becomes
        /// "Bentonville Warehouse" when the bill-to store id is in the local list, or else
        /// "Pick-up". The constructor starts it for pickup suppliers without awaiting it.
        /// </summary>
        public async void pageload()
        {
            try
            {
                await progressBar.ShowProgressBar();
                // get Pickup vendors
                string ItemResponse = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Pickup_Vendor,string.Empty , APIType.GARDETRAMobile, true);

                // A response containing "Error" skips every change, so ShipTo keeps the value the
                // constructor gave it.
                if (!ItemResponse.Contains("Error"))
                {
                    // Same double decoding: the body is a JSON string that holds the table's JSON.
                    string jsonResponse = (string)JsonConvert.DeserializeObject(ItemResponse);
                    if (!string.IsNullOrWhiteSpace(jsonResponse))
                    {
                        // Newtonsoft's DataTable converter builds columns and rows from the JSON
                        // array of row objects.
                        DataTable dataTable = JsonConvert.DeserializeObject<DataTable>(jsonResponse);

                        // Both comparisons are exact and case-sensitive. Field<string> gives null
                        // for DBNull, so an empty vendor column matches only a null item value.
                        var matchingPickupVendors = dataTable.AsEnumerable().Where(x => x.Field<string>("NAME1") == ItemDetails.Supplier && x.Field<string>("ADDRESS3") == ItemDetails.Location);

                        if (matchingPickupVendors.Count() > 0)
                        {
                            // The same query again, taking the first row; when several vendors
                            // match, the first one wins.
                            var pickupVendor = dataTable.AsEnumerable().Where(x => x.Field<string>("NAME1") == ItemDetails.Supplier && x.Field<string>("ADDRESS3") == ItemDetails.Location).FirstOrDefault();

                            // For example, ADDRESS1 "10 Main St", CITY "Springfield" and STATE
                            // "IL" give "10 Main St , Springfield , IL".
                            ItemDetails.PickupAddr = pickupVendor["ADDRESS1"].ToString() + " , " + pickupVendor["CITY"].ToString() + " , " + pickupVendor["STATE"].ToString();

                            // ShipTo becomes two lines: the supplier name on the first and the
                            // pickup address on the second.
                            ItemDetails.ShipTo = ItemDetails.Supplier + Environment.NewLine + ItemDetails.PickupAddr;
                        }
                        else
                        {
                            //check Bentonville warehouse
                            if (bentonvilleStoreList != null && bentonvilleStoreList.Count > 0 && bentonvilleStoreList.Where(x => x.StoreId == ItemDetails.BillToStore.Split('-')[1].Trim()).Count() > 0)
                            {
                                // The store id is the text after the first "-" in BillToStore,
                                // trimmed; for example, "Store - 1234" gives "1234", which must
                                // equal a StoreId in the list.
                                ItemDetails.ShipTo = "Bentonville Warehouse";
                            }
                            else
                            {
                                // Fallback label when no vendor matched and the store is not in
                                // the list.
                                ItemDetails.ShipTo = "Pick-up";
                            }
                        }
                    }
                    else
                    {
                        //check Bentonville warehouse
                        if (bentonvilleStoreList != null && bentonvilleStoreList.Count > 0 && bentonvilleStoreList.Where(x => x.StoreId == ItemDetails.BillToStore.Split('-')[1].Trim()).Count() > 0)
                        {
                            // The same store check, applied when the vendor reply decoded to blank
                            // text.
                            ItemDetails.ShipTo = "Bentonville Warehouse";
                        }
                        else
                        {
                            ItemDetails.ShipTo = "Pick-up";
                        }
                    }
                }

                // Reached on every path that does not throw, including the "Error" reply, so the
                // overlay is hidden after each lookup.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Pops the current page. The returned task is not awaited, so this catch sees only errors
        /// thrown before PopAsync hands back its task.
        /// </summary>
        private void BackTapped(object obj)
        {
            try
            {
                Shell.Current.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fetches shipping-document data for the order and renders a delivery form as HTML in
        /// ShipDocScreen. A ShipDocUrl of "-" means no document, and the tap does nothing. The page
        /// reads TotalData[0] and ResultanString[0], so the reply needs at least one row in each;
        /// otherwise the catch logs the error and hides the overlay.
        /// </summary>
        private async void ShipDocTapped()
        {
            try
            {
                
                if (ItemDetails.ShipDocUrl != "-")
                {
                    await progressBar.ShowProgressBar();
                    
                    UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                    // Sends the order number and the current user's business unit as an anonymous
                    // object.
                    string GlobalResponse = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.OrderStatus_ShipTo, new { order_id = ItemDetails.OrderNo, Bus_Unit = userProfileTable.BusinessUnit }, APIType.SDIAPI, true);
                    // A response containing "error description" counts as a failure: no page
                    // opens, and only the overlay is hidden.
                    if (!GlobalResponse.Contains("error description"))
                    {
                        // Double decoding: the outer JSON string is decoded to text, then the
                        // inner ShipDocBO JSON is decoded.
                        ShipDocBO shipDocBO = JsonConvert.DeserializeObject<ShipDocBO>((string)JsonConvert.DeserializeObject(GlobalResponse));

                        // Cleared before building, so no earlier page's HTML is left in the shared
                        // property.
                        HTMLString = string.Empty;
                        string ship = "";
                        string type = "";

                        // The description is encoded and bolded above the address. The address
                        // text is inserted as received, with no encoding, so any markup it
                        // contains is kept.
                        shipDocBO.ResultanString[0].lblShipFromAddr = "<b>" + HtmlText(shipDocBO.ResultanString[0].lblShipFromDesc) + "</b>" + "<br>" + shipDocBO.ResultanString[0].lblShipFromAddr;

                        shipDocBO.ResultanString[0].lblShipToAdd = "<b>" + HtmlText(shipDocBO.ResultanString[0].lblShipToDesc) + "</b>" + "<br>" + shipDocBO.ResultanString[0].lblShipToAdd;

                        // Stored in the field, so ShipDocScreen receives it here and POTapped can
                        // pass it later.
                        proofofdel = shipDocBO.ResultanString[0].strURLForI0260 != null ? shipDocBO.ResultanString[0].strURLForI0260.ToString() : "";

                         // Comma-joins container ids and types in row order; for example, rows
                         // (C1, BOX) and (C2, PALLET) give ship "C1,C2" and type "BOX,PALLET".
                         foreach (var x in shipDocBO.TotalData)
                       {
                        ship = ship == "" ? x.SHIP_CNTR_ID : ship + "," + x.SHIP_CNTR_ID;
                        type = type == "" ? x.CONTAINER_TYPE : type + "," + x.CONTAINER_TYPE;
                       }
                       var summarytype = "";
                        // Counts rows for each container type, in order of first appearance; for
                        // example, types BOX, BOX, PALLET give "BOX - 2; PALLET - 1; ".
                        shipDocBO.TotalData.GroupBy(x => x.CONTAINER_TYPE).ToList().ForEach(x =>
                        {
                            summarytype = summarytype + x.Key.ToString() + " - " + shipDocBO.TotalData.Where(ship => ship.CONTAINER_TYPE == x.Key.ToString()).Count().ToString() + "; ";
                         });
                        // On iOS the proof-of-delivery link is left out of the page. On other
                        // platforms it appears only when the URL is non-null. The URL still
                        // reaches ShipDocScreen separately through proofofdel.
                        string uriSection = (Device.RuntimePlatform == "iOS" ? "" : shipDocBO.ResultanString[0].strURLForI0260 != null ? "<a href=\"" + HtmlText(shipDocBO.ResultanString[0].strURLForI0260) + "\">Proof of Delivery</a>" : "");

                        // Server values go through HtmlText, except the ship-from and ship-to
                        // blocks built above and the two dates formatted as MM/dd/yyyy. The Stop
                        // ID, ROC, DIST, BLDG No, TRADE, Notes, Comments and Fragile Item
                        // Signature rows are left blank for filling in.
                        HTMLString = "<html><head><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/></ head >" +
                        "<body><div><h2>Trucking / Delivery Form</h2>" +
                        "<table><tr><td><h3> Load ID:</h3></td>" +
                        "<td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].LOAD_ID.ToString()) + "</td></tr>" +
                        "<tr><td ><h3> From:</h3</td>" +
                        "<td style=\"float:left;margin:0,8px\">" + shipDocBO.ResultanString[0].lblShipFromAddr.ToString() + "</td" +
                        " ></tr><tr><td ><h3 > To:</h3></td>" +
                        "<td style=\"float:left;margin-top:8px;margin-bottom:8px\">" + shipDocBO.ResultanString[0].lblShipToAdd.ToString() + "</td>" +
                        "</tr><tr><td><h3> Stop ID:</h4></td>" +
                        "<td style=\"float:left\"></td></tr>" +
                        "<tr><td><h3> ROC:</h4></td>" +
                        "<td style=\"float:left\"></td></tr><tr><td><h3> DIST:</h4></td>" +
                        "<td style=\"float:left\"></td></tr><tr><td><h3> BLDG No:</h4></td>" +
                        "<td style=\"float:left\"></td></tr>" +
                        "<tr><td><h3> TRADE:</h4></td>" +
                        "<td style=\"float:left\"></td></tr><tr><td><h3> Shipping Date:</h3></td>" +
                        "<td style=\"float:left\">" + shipDocBO.TotalData[0].LOAD_DT.ToString("MM/dd/yyyy") + "</td></tr>" +
                        "<tr><td><h3> Priority:</h3></td>" +
                        "<td style=\"float:left\">" + HtmlText(shipDocBO.ResultanString[0].getPriority.ToString()) + "</td></tr>" +
                        "<tr><td><h3> Notes:</h3></td>" +
                        "<td style=\"float:left\"></td></tr><tr><td><h3> Delivery Instruc:</h3></td><td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].NOTES_1000.ToString()) + "</td></tr>" +
                        "<tr><td><h3> OrderNO:</h3></td><td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].M_ORDER_NO.ToString()) + "</td></tr>" +
                        "<tr><td><h3> WO No:<h3></td><td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].WORK_ORDER_NUM.ToString()) + "</td></tr>" +
                        "<tr><td><h3 style=\"margin-right:100px\"> Order Entered BY:</h3></td>" +
                        "<td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].OPRID_ENTERED_BY.ToString()) + "</td></tr>" +
                        "<tr><td><h3> Ship Container:</h3></td>" +
                                                    "<td style=\"float:left\">" + HtmlText(ship) + "</td></tr>" +
                        "<tr><td><h3> Type:</h3</td>" +
                                                            "<td style=\"float:left\">" + HtmlText(type) + "</td></tr>" +

                        "<tr><td><h3> Comments:</h3</td>" +
                        "<td style=\"float:left\"></td></tr>" +
                        "<tr><td><h3> Fragile Item Signature:</h3</td>" +
                        "<td style=\"float:left\"></td></tr>" +
                        "<tr><td><h2> Summary:</h2></td>" +
                                                "<td><h2><b>" + HtmlText(summarytype) + "</b></h2></td></tr>" +
                        "<tr><td><h3>Truck No:</h3</td><td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].ISA_TRUCK_ID.ToString()) + "</td></tr>" +
                        "<tr><td><h3> Driver:</h3</td>" +
                        "<td style=\"float:left\">" + HtmlText(shipDocBO.TotalData[0].DRIVER_ID.ToString()) + "</td></tr>" +
                        "<tr><td><h3> RCVD By:</h3</td>" +
                        "<td style=\"float:left\">" + HtmlText(shipDocBO.ResultanString[0].lblReceiver) + "</td></tr>" +
                        "<tr><td><h3> Delivered Date:</h3</td><td style=\"float:left\">" + shipDocBO.TotalData[0].DELIVERED_DT.ToString("MM/dd/yyyy") + "</td></tr>" +
                        "<tr><td>" + uriSection + "</td></tr>" +
                        "</table></div></body></html>";

                        // Opens the same screen type that POTapped uses, passing the HTML, a title
                        // string and the proof-of-delivery URL.
                        await Shell.Current.Navigation.PushAsync(new ShipDocScreen(HTMLString, "ShipDoc", proofofdel));
                    }
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Loads purchase-order details for poid and shows them as HTML. The page has a header
        /// table of vendor data, a HAL notice when this item has a HAL location, and one table per
        /// detail line. A poid that is "-" or blank does nothing, which matches the placeholder the
        /// constructor sets.
        /// </summary>
        public async void POTapped(string poid)
        {
            try
            {
                if (poid != "-" && !string.IsNullOrWhiteSpace(poid))
                {
                    await progressBar.ShowProgressBar();
                    UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                    POresponseBO pOresponseBO = new POresponseBO();

                    // Sends the site business unit, the PO id, the operator id, the business unit
                    // and the SDIEMP value, all taken from the stored user profile.
                    string GlobalResponse = await APIHelper.CallAPIAsync(moduleNames.OrderStatus, methodNames.OrderStatus_PoDetails, new { sBunit = userProfileTable.Session_SITEBU, PO_ID = poid, OperatorID = userProfileTable.UserID, BU = userProfileTable.BusinessUnit, SDIEMP = userProfileTable.Session_SDIEMP }, APIType.SDIAPI, true);

                    if (!GlobalResponse.Contains("error description"))
                    {
                        // Double decoding: the outer JSON string is decoded to text, then the
                        // inner POresponseBO JSON is decoded.
                        pOresponseBO = JsonConvert.DeserializeObject<POresponseBO>((string)JsonConvert.DeserializeObject(GlobalResponse));

                        // Only the first vendor row is used, and null fields become empty strings.
                        string VendorID = pOresponseBO.VenderDetail[0].sVendorID != null ? Convert.ToString(pOresponseBO.VenderDetail[0].sVendorID) : "";
                        string VendorLoc = pOresponseBO.VenderDetail[0].sVndrLoc != null ? Convert.ToString(pOresponseBO.VenderDetail[0].sVndrLoc) : "";

                        string VendorAddr = pOresponseBO.VenderDetail[0].sAddress != null ? Convert.ToString(pOresponseBO.VenderDetail[0].sAddress) : "";
                        string VendorPhNo = pOresponseBO.VenderDetail[0].lblPOVendorPhoneData != null ? Convert.ToString(pOresponseBO.VenderDetail[0].lblPOVendorPhoneData) : "";
                        string POStatus = "";
                        string ItemResponse = "";
                        string QtyPo = "";
                        string QtyLnRecvd = "";
                        string QtyLnRejcted = "";
                        string AddSeq = (!string.IsNullOrWhiteSpace(pOresponseBO.VenderDetail[0].lblPOVendorAddrSeqData) ? pOresponseBO.VenderDetail[0].lblPOVendorAddrSeqData : "");

                        // The encoded vendor name goes on its own line above the address. The
                        // address itself is later inserted into the page without encoding.
                        VendorAddr = (!string.IsNullOrWhiteSpace(pOresponseBO.VenderDetail[0].lblPOVendorNameData) ? HtmlText(pOresponseBO.VenderDetail[0].lblPOVendorNameData) + "</br>" + VendorAddr : VendorAddr);

                        // The header shows "Dispatched" when the first detail row has a non-blank
                        // PO_STATUS. It stays empty otherwise, including when there are no detail
                        // rows.
                        POStatus = pOresponseBO.DetailTable.Count > 0 ? (pOresponseBO.DetailTable[0].PO_STATUS != null ? (Convert.ToString(pOresponseBO.DetailTable[0].PO_STATUS).Trim() != "" ? "Dispatched" : "") : "") : "";
                        // Each detail row adds an "Item: n" heading and its own table to
                        // ItemResponse, numbered from 1.
                        for (int i = 0; i < pOresponseBO.DetailTable.Count; i++)
                        {
                            // Uses the current culture's currency format and then removes "$". In
                            // a dollar culture, 3 becomes "3.00" and 1234.5 becomes "1,234.50".
                            QtyPo = pOresponseBO.DetailTable[i].QTY_PO.ToString("C2").Replace("$", "");
                            // A null received or rejected quantity shows as "0.00".
                            QtyLnRecvd = pOresponseBO.DetailTable[i].QTY_LN_RECVD == null ? "0.00" : Convert.ToDouble(pOresponseBO.DetailTable[i].QTY_LN_RECVD).ToString("C2").Replace("$", "");
                            QtyLnRejcted = pOresponseBO.DetailTable[i].QTY_LN_REJCT == null ? "0.00" : Convert.ToDouble(pOresponseBO.DetailTable[i].QTY_LN_REJCT).ToString("C2").Replace("$", "");
                            // Any CANCEL_STATUS containing "A" displays as "Active"; other values
                            // are shown as sent.
                            pOresponseBO.DetailTable[i].CANCEL_STATUS = pOresponseBO.DetailTable[i].CANCEL_STATUS.Contains("A") ? "Active" : pOresponseBO.DetailTable[i].CANCEL_STATUS;

                            // The tracking link is built from the row's ASN tracking number,
                            // URL-escaped. A null number gives an empty query value.
                            string Urls = "http://wwwapps.ups.com/WebTracking/processInputRequest?HTMLVersion=5.0&sort_by=status&term_warn=yes&tracknums_displayed=5&TypeOfInquiryNumber=T&loc=en_US&InquiryNumber1=" + Uri.EscapeDataString(pOresponseBO.DetailTable[i].ISA_ASN_TRACK_NO ?? "") +
                                          " & InquiryNumber2 = &InquiryNumber3 = &InquiryNumber4 = &InquiryNumber5 = &AgreeToTermsAndConditions = yes & track.x = 25 & track.y = 9','',''";

                            // A null or blank item id displays as "Non Stock".
                            pOresponseBO.DetailTable[i].INV_ITEM_ID = (pOresponseBO.DetailTable[i].INV_ITEM_ID == null || pOresponseBO.DetailTable[i].INV_ITEM_ID.Trim() == "" ? "Non Stock" : pOresponseBO.DetailTable[i].INV_ITEM_ID);
                            // The tracking number is kept only when Ship Via contains the carrier
                            // code checked here; otherwise it is blanked, and the link text is
                            // empty. Urls was built before this step, so it still holds the
                            // original number.
                            pOresponseBO.DetailTable[i].ISA_ASN_TRACK_NO = (!string.IsNullOrWhiteSpace(pOresponseBO.DetailTable[i].ISA_ASN_SHIP_VIA) && pOresponseBO.DetailTable[i].ISA_ASN_SHIP_VIA.Contains("UPS") ? pOresponseBO.DetailTable[i].ISA_ASN_TRACK_NO : "");
                            // Most values are HTML-encoded, but the quantity strings are inserted
                            // directly. The packing-slip link is the vendor's PackingSlipURL with
                            // poid appended.
                            ItemResponse = ItemResponse + "<h2 style=\"text-align:center;border:1px solid black\">Item: " + (i + 1).ToString() + "</h2>" +
                                          "<table style=\"margin-bottom:10px;width:100%\"><tr><td><h3>Req Ln No</h3></td> " +
                                          "<td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].REQ_LINE_NBR.ToString()) + "</td></tr>" +
                                          "<tr><td><h3>Ln No</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].LINE_NBR.ToString()) + "</td></tr>" +
                                          "<tr><td><h3>Sch No</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].SCHED_NBR.ToString()) + "</td></tr>" +
                                          "<tr><td><h3>Line Status</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].CANCEL_STATUS) + "</td></tr> " +
                                          "<tr><td><h3>Orig. Due Date</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].ORIG_DUE_DT) + "</td></tr>" +
                                          "<tr><td><h3>Rev. Due Date</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].DUE_DT) + "</td></tr>" +
                                          "<tr><td><h3>Request by Date</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].req_by_date) + "</td></tr>" +
                                          "<tr><td><h3>PO QTY</h3></td> <td style=\"float:left\">" + QtyPo + "</td></tr>" +
                                          "<tr><td><h3>Received Qty</h3></td> <td style=\"float:left\">" + QtyLnRecvd + "</td></tr>" +
                                          "<tr><td><h3>Rejct Qty</h3></td> <td style=\"float:left\">" + QtyLnRejcted + "</td></tr>" +
                                          "<tr><td><h3>Item ID</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].INV_ITEM_ID) + "</td></tr>" +
                                          "<tr><td><h3 style=\"margin-right:120px\">Description</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].DESCR254_MIXED) + "</td></tr>" +
                                          "<tr><td><h3>MFG</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].MFG_ID) + "</td></tr>" +
                                          "<tr><td><h3>MFG Part Num</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].MFG_ITM_ID) + "</td></tr>" +
                                          "<tr><td><h3>Tracking Num</h3></td> <td style=\"float:left\"><a href=\"" + HtmlText(Urls) + "\" onclick=myFunction()>" + HtmlText(pOresponseBO.DetailTable[i].ISA_ASN_TRACK_NO) + "</a></td></tr>" +
                                          "<tr><td><h3>Ship Via</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].ISA_ASN_SHIP_VIA) + "</td></tr>" +
                                          "<tr><td><h3>Ship Date</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].ISA_ASN_SHIP_DT) + "</td></tr>" +
                                          "<tr><td><h3>Emp Name</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].OPRID_ENTERED_BY) + "</td></tr>" +
                                          "<tr><td><h3>Invoice</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].invoice_id) + "</td></tr>" +
                                          "<tr><td><h3>Invoice Amt</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].invoice_amt) + "</td></tr>" +
                                          "<tr><td><h3>Invoice Date</h3></td> <td style=\"float:left\">" + HtmlText(pOresponseBO.DetailTable[i].invoice_date) + "</td></tr>  " +

                                          "<tr><td><h3>Packing Slip</h3</td><td style=\"float:left\"><a href=\"" + HtmlText(Convert.ToString(pOresponseBO.VenderDetail[0].PackingSlipURL) + poid) + "\">" +
                                          "</a></td></tr>" +
                                          "</table>" +
                                          "<script>function myfunction(){ window.open(\"" + Urls + "\")" + " }</script>";
                        }


                        // With a HAL location, the header gains a HAL notice row and the HAL
                        // location. Otherwise the header has the same rows without them.
                        if (!string.IsNullOrWhiteSpace(ItemDetails.HAL_LOC_ID) && ItemDetails.HAL_LOC_ID != "-")
                        {
                            HTMLString = "<html><head><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/></ head>" +
                                                  "<body><div><h2>PO Details</h2>" +
                                                  "<table style=\"width:70%\">" +
                                                  "<tr><td><h3>GARDETRA PO:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(poid) + "</td></tr>" +
                                                  "<tr><td><h3> Order No:</h3</td>" +
                                                  "<td style=\"float:left\">" + HtmlText(ItemDetails.OrderNo) + "</td></tr>" +
                                                  "<tr><td><h3> Work Order Number:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(ItemDetails.WorkOrderNo) + "</td></tr>" +
                                                  "<tr><h3>Attention This is a HAL Shipment</h3></tr>" +
                                                  "<tr><td><h3>HAL Loc:</h3></td>" +
                                                  "<td  style=\"float:left\">" + HtmlText(ItemDetails.HAL_Location) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor ID:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorID) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor Location:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorLoc) + "</td></tr>" +
                                                  "<tr><td><h3> Addr Seq:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(AddSeq) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor:</h3></td>" +
                                                  "<td style=\"float:left;margin-top:8px;margin-bottom:8px\">" + VendorAddr + "</td></tr>" +
                                                  "<tr><td><h3 style=\"margin-right:100px\"> PO Vendor Phone:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorPhNo) + "</td></tr>" +
                                                  "<tr><td><h3> PO Header Status:</h3></td>" +
                                                  "<td style=\"float:left\">" + POStatus + "</td></tr></table> " + ItemResponse +
                                                  "</div></body></html>";
                        }
                        else
                        {
                            HTMLString = "<html><head><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/></ head>" +
                                                  "<body><div><h2>PO Details</h2>" +
                                                  "<table style=\"width:70%\">" +
                                                  "<tr><td><h3>GARDETRA PO:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(poid) + "</td></tr>" +
                                                  "<tr><td><h3> Order No:</h3</td>" +
                                                  "<td style=\"float:left\">" + HtmlText(ItemDetails.OrderNo) + "</td></tr>" +
                                                  "<tr><td><h3> Work Order Number:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(ItemDetails.WorkOrderNo) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor ID:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorID) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor Location:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorLoc) + "</td></tr>" +
                                                  "<tr><td><h3> Addr Seq:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(AddSeq) + "</td></tr>" +
                                                  "<tr><td><h3> Vendor:</h3></td>" +
                                                  "<td style=\"float:left;margin-top:8px;margin-bottom:8px\">" + VendorAddr + "</td></tr>" +
                                                  "<tr><td><h3 style=\"margin-right:100px\"> PO Vendor Phone:</h3></td>" +
                                                  "<td style=\"float:left\">" + HtmlText(VendorPhNo) + "</td></tr>" +
                                                  "<tr><td><h3> PO Header Status:</h3></td>" +
                                                  "<td style=\"float:left\">" + POStatus + "</td></tr></table> " + ItemResponse +
                                                  "</div></body></html>";
                        }

                        // proofofdel is the value ShipDocTapped last stored on this instance, or
                        // empty if it has not run.
                        await Shell.Current.Navigation.PushAsync(new ShipDocScreen(HTMLString, "PO Details", proofofdel));
                        

                    }
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Adds a copy of this line to the local cart and opens the cart screen. For a core-charge
        /// item, the user must first confirm, and cancelling stops everything. Lines from the stock
        /// suppliers tested below are checked against QtyAvailable when the cart already holds
        /// items. Every other path adds the line without a quantity check.
        /// </summary>
        public async void BuyAgainTapped()
        {
            // Set when the user declines the core-charge prompt; a true value skips adding to the
            // cart.
            bool IsNotCoreItem = false;
            try
            {
                // "-" means no need-by date and is stored as null.
                ItemDetails.NeedByDate = ItemDetails.NeedByDate != "-" ? ItemDetails.NeedByDate : null;

                if (ItemDetails.IsCoreChrg)
                {
                    if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel))
                    {
                        // Short pause after the alert closes, before the cart work and navigation
                        // continue.
                        await Task.Delay(500);
                    }
                    else
                    {
                        IsNotCoreItem = true;
                    }
                }

                if (!IsNotCoreItem)
                {
                    ItemDetails.NeedByDate = ItemDetails.NeedByDate != "-" ? ItemDetails.NeedByDate : null;

                    // An NSTK line (LineFieldc6) is added with no item id, supplier, base price or
                    // unit price. ItemType is PopulatedCataLog only when ItemId is non-blank, does
                    // not contain "noncat" and the line is not NSTK. UnitPrice is converted
                    // through invariant-culture text and becomes 0 if parsing fails.
                    OrderLineItemsTable orderLineItemsTable1 = new OrderLineItemsTable()
                    {
                        ChargeCode = "",
                        CustomerNotes = "",
                        DueDate = "",
                        ItemDesc = ItemDetails.Description,
                        OrderNo = "",
                        SupplierID = ItemDetails.SupplierID,
                        ItemID = ItemDetails.LineFieldc6 == "NSTK" ? "" : ItemDetails.ItemId,
                        Quantity = Convert.ToDouble(ItemDetails.Quantity),
                        UOM = ItemDetails.UOM,
                        ItemType = ItemDetails.ItemId.Trim() != "" && !ItemDetails.ItemId.ToLower().Contains("noncat") && ItemDetails.LineFieldc6 != "NSTK" ? LineItemType.PopulatedCataLog : LineItemType.NonCatlog,
                        IsPriority = false,
                        IsTaxExempt = false,
                        CoreCharge = ItemDetails?.CoreCharge,
                        MfgName = !string.IsNullOrWhiteSpace(ItemDetails.Manufacturer) ? ItemDetails.Manufacturer : "",
                        MfgPartNo = !string.IsNullOrWhiteSpace(ItemDetails.MFGPartNo) ? ItemDetails.MFGPartNo : "",
                        BasePrice = ItemDetails.LineFieldc6 == "NSTK" ? 0.0 : ItemDetails.PurChPrice,
                        Supplier = ItemDetails.LineFieldc6 == "NSTK" ? "" : ItemDetails.Supplier,
                        SAPArticleNumber = ItemDetails.SAP_ARTICLE_NUMBER,
                        ImageURL = ItemDetails.ImgUrl,
                        ItemCat = ItemDetails.ItemCat,
                        ISA_WBS_ELMT = ItemDetails.ISA_WBS_ELMNT,
                        UnitPrice = ItemDetails.LineFieldc6 == "NSTK" ? 0.0 : Double.TryParse(ItemDetails.UnitPrice.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double price) ? price : 0,
                        SupplierPartNum = ItemDetails.LineFieldc6 == "NSTK" ? "" : ItemDetails.ItemId,
                        LINE_FIELD_C6 = !string.IsNullOrWhiteSpace(ItemDetails.LineFieldc6) ? ItemDetails.LineFieldc6 : ""
                    };

                    // The current cart and any existing cart row for the same item are both read
                    // before choosing a path.
                    OrderDetailsBO orderDetailsBO = App.Database.GetCurrentCartOrder();
                    OrderLineItemsTable dbLineItem = App.Database.GetItem(orderLineItemsTable1);

                    // Supplier names cbreinv, inventory or central warehouse (any case), or the
                    // fixed supplier id, select the path that checks against QtyAvailable.
                    if ((!string.IsNullOrWhiteSpace(ItemDetails.Supplier) && (ItemDetails.Supplier.ToLower() == "cbreinv" || ItemDetails.Supplier.ToLower() == "inventory" || ItemDetails.Supplier.ToLower() == "central warehouse"))
                        || (!string.IsNullOrWhiteSpace(ItemDetails.SupplierID) && ItemDetails.SupplierID.ToLower() == "w999999999"))
                    {
                        if (orderDetailsBO != null && orderDetailsBO.LineItemBOs != null && orderDetailsBO.LineItemBOs.Count > 0)
                        {
                            // Allowed when the item is not in the cart yet, or when the cart
                            // quantity plus the new quantity stays within QtyAvailable. For
                            // example, 3 in the cart plus 2 more with 5 available passes, while
                            // only 4 available shows the QtyUnavailable alert.
                            if ((dbLineItem != null && ((dbLineItem.Quantity + orderLineItemsTable1.Quantity) <= ItemDetails.QtyAvailable)) || dbLineItem == null)
                            {

                                ItemDetails.IsSelected = false;
                                App.Database.AddToCart(orderLineItemsTable1, true);

                                // Each adding path runs the same three steps: set the LocalOrder
                                // flag in the application properties, open the cart screen, then
                                // show the added-to-cart toast.
                                Application.Current.Properties["LocalOrder"] = true;
                                await Shell.Current.Navigation.PushAsync(new ShoppingCartScreen());
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);


                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.QtyUnavailable);
                            }

                        }
                        else
                        {

                            // An empty or missing cart skips the availability check and adds
                            // directly.
                            ItemDetails.IsSelected = false;
                            App.Database.AddToCart(orderLineItemsTable1, true);

                            Application.Current.Properties["LocalOrder"] = true;
                            await Shell.Current.Navigation.PushAsync(new ShoppingCartScreen());
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                        }

                    }
                    else
                    {
                        // Lines from any other supplier are added without a quantity check.
                        ItemDetails.IsSelected = false;
                        App.Database.AddToCart(orderLineItemsTable1, true);

                        Application.Current.Properties["LocalOrder"] = true;
                        await Shell.Current.Navigation.PushAsync(new ShoppingCartScreen());
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
