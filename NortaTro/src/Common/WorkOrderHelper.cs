/*
 * Looks up a work order through the web API and copies it into the local database and app
 * properties, then supports follow-up UI for that order. CheckWorkOrder is the entry point: it
 * fills the order header, trade and category entries, ship-to list and parts table.
 * showhistoryPopup later reads those parts to decide whether to open the parts popup.
 * CheckShipmentMethodPreference is independent of the lookup and works from the stored pickup
 * preference, prompting the user when none is set. All three methods log exceptions and return a
 * neutral result instead of throwing.
 */
using constants = GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Controls;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.Common
{
    //This is used to call webservice methods
    public class WorkOrderHelper
    {
        /// <summary>
        /// Returns true only when the service returns at least one header row and every local write
        /// finishes. A blank WO returns false with no call, no UI and no table change. Failed or
        /// empty replies show the InvalidWO toast, except that displayToast=false silences it in
        /// the branch where the reply contains "Error". Exceptions are logged and end in false.
        /// </summary>
        public static async Task<bool> CheckWorkOrder(string WO,bool displayToast = true)
        {
            ProgressBarView progressBar = new ProgressBarView();
            var WOPartsList = new List<WOPartsTable>();
            try
            {
                // Read once, before anything is shown: when a popup is already open, the normal
                // paths neither show nor hide the progress bar, so they never close a popup this
                // call did not open.
                var isPopupAlreadyShown = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count != 0;
                var userdetails = App.Database.GetCurrentUserDetails();
                string Session_THIRDPARTY_COMP_ID = "";
                // A stored value of "0" is sent to the service as an empty string; any other value
                // is passed through unchanged.
                if (userdetails.Session_THIRDPARTY_COMP_ID == "0")
                {
                    Session_THIRDPARTY_COMP_ID = string.Empty;
                }
                else
                {
                    Session_THIRDPARTY_COMP_ID = userdetails.Session_THIRDPARTY_COMP_ID;
                }
                if (!string.IsNullOrWhiteSpace(WO))
                {
                    // Parts from any earlier work order are cleared before the lookup, so a failed
                    // or empty lookup leaves no stale parts for showhistoryPopup to find.
                    App.Database.DeleteTable<WOPartsTable>();

                    if (!isPopupAlreadyShown)
                        await progressBar.ShowProgressBar();

                    var WOres = await APIHelper.CallAPIAsync(constants.moduleNames.ServiceChannel, constants.methodNames.ServiceChannel_GetStoreData,
                            new { WorkOrder = WO, Session_THIRDPARTY_COMP_ID, UserType = userdetails.UserType, Aseem = true }, APIType.GARDETRASecureAsync);

                    // The only failure test here is whether the raw reply contains the substring
                    // "Error" anywhere.
                    if (!WOres.Contains("Error"))
                    {
                        // The reply is a JSON string whose content is itself JSON, so it is
                        // decoded twice: first to a string, then to a DataSet.
                        string WOStringResult = (string)JsonConvert.DeserializeObject(WOres);
                        if (!string.IsNullOrWhiteSpace(WOStringResult))
                        {
                            DataSet WODataSet = JsonConvert.DeserializeObject<DataSet>(WOStringResult);
                            DataTable dt = WODataSet.Tables[0];
                            // Table 0 holds the header row and table 1 the parts. A reply with
                            // fewer than two tables throws here, ends in the catch, and the method
                            // returns false.
                            DataTable dt1 = WODataSet.Tables[1];
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                var orderheader = new OrderDetailsTable();
                                // An existing header is updated in place, so fields this method
                                // does not set keep their stored values.
                                var currentWO = App.Database.GetOrderHeader();
                                if (currentWO != null)
                                {
                                    orderheader = currentWO;
                                }
                                orderheader.ShipTo = dt.Rows[0].Field<string>("LOCATION");
                                orderheader.MachineNo = dt.Rows[0].Field<string>("AssetTag");
                                Application.Current.Properties["WOAssetID"] = orderheader.MachineNo;
                                // Make, model and serial are fetched only for a non-blank asset
                                // tag. If that call reports an error or returns no rows, those
                                // three fields keep whatever the reused header already held.
                                if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                                {
                                    #region Get Asset Information
                                    var assetRes = await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.SupplierOrderEntry_PageLoad,
                                        new { WorkOrderAssetID = orderheader.MachineNo, EmailFlag = "" }, APIType.GARDETRAMobile);
                                    if (!assetRes.Contains("Error"))
                                    {
                                        string assetString = (string)JsonConvert.DeserializeObject(assetRes);
                                        DataSet assetDataSet = string.IsNullOrWhiteSpace(assetString) ? null : JsonConvert.DeserializeObject<DataSet>(assetString);
                                        if (!string.IsNullOrWhiteSpace(assetString) && assetDataSet.Tables["SupplierOrderEntrytable"].Rows.Count > 0)
                                        {
                                            orderheader.WOMake = assetDataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG");
                                            orderheader.WOModel = assetDataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG_ITM");
                                            orderheader.WOSerialno = assetDataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_SERIALID");
                                        }
                                    }
                                    #endregion
                                }

                                orderheader.WOPriority = dt.Rows[0].Field<string>("Priority");
                                orderheader.WorkOrder = WO;
                                // Field<double> needs a non-null numeric value, so a null LATITUDE
                                // or LONGITUDE throws and the whole lookup returns false.
                                orderheader.WO_Store_Lat = dt.Rows[0].Field<double>("LATITUDE");
                                orderheader.WO_Store_Lon = dt.Rows[0].Field<double>("LONGITUDE");
                                orderheader.Wo_Category = dt.Rows[0].Field<string>("Category");
                                orderheader.Wo_Country = dt.Rows[0].Field<string>("COUNTRY");
                                orderheader.NTE = dt.Rows[0].Field<string>("NTE");
                                orderheader.WO_Type = dt.Rows[0].Field<string>("WO_Type");
                                Application.Current.Properties["PurchaseNumber"] = dt.Rows[0].Field<string>("PurchaseNumber");
                                Application.Current.Properties["WONotes"] = dt.Rows[0].Field<string>("Notes");
                                // The header is saved before the trade, ship-to and category
                                // steps, so it stays saved even if a later step throws and the
                                // method returns false.
                                App.Database.InsertWOandShipTo(orderheader);
                                var userDictionary = new UserDictionaryTable();
                                userDictionary.Key = "Trade";
                                userDictionary.Value = dt.Rows[0].Field<string>("Trade");
                                App.Database.InsertorUpdateUserDictionary(userDictionary);

                                //Insert the shipTo details in the table if the record is not available in database
                                var shipToList = App.Database.GetShiptoTable();
                                // A ship-to is added only when no stored entry has the same
                                // CUSTID, and the whole list, old entries included, is passed to
                                // InsertShiptoDetails. For example, DESCR "Main" and ShipTo "1234"
                                // give LOCNAME "Main - 1234".
                                if (shipToList.Count(x => x.CUSTID == orderheader.ShipTo) == 0)
                                {
                                    shipToList.Add(new ShipToTable { CUSTID = orderheader.ShipTo, LOCNAME = dt.Rows[0].Field<string>("DESCR") +" - " + orderheader.ShipTo, LATITUDE = dt.Rows[0].Field<double>("LATITUDE"), LONGITUDE = dt.Rows[0].Field<double>("LONGITUDE") , COUNTRY = dt.Rows[0].Field<string>("COUNTRY") });
                                    App.Database.InsertShiptoDetails(shipToList);
                                }
                                #region Get Category
                                // The same dictionary object is reused with its key switched to
                                // Category. That entry is written only when the category service
                                // returns a non-blank DESCR, stored upper-cased, so a failed or
                                // empty reply leaves any earlier Category entry as it was.
                                userDictionary.Key = "Category";
                                var categoryResult = await APIHelper.CallAPIAsync(constants.moduleNames.Mobile, constants.methodNames.GetTradeCategoryList,
                                            new { Trade = dt.Rows[0].Field<string>("Trade") }, APIType.GARDETRAMobile);
                                string cateStringResult = categoryResult.Contains("Error") ? null : (string)JsonConvert.DeserializeObject(categoryResult);
                                if (!string.IsNullOrWhiteSpace(cateStringResult))
                                {
                                    DataSet cateDataSet = JsonConvert.DeserializeObject<DataSet>(cateStringResult);
                                    if (cateDataSet.Tables.Count > 0 && cateDataSet.Tables[0].Rows.Count > 0 && cateDataSet.Tables[0].Columns.Contains("DESCR"))
                                    {
                                        string Category = cateDataSet.Tables[0].Rows[0]["DESCR"].ToString().ToUpper();
                                        if (!string.IsNullOrWhiteSpace(Category))
                                        {
                                            userDictionary.Value = Category;
                                            App.Database.InsertorUpdateUserDictionary(userDictionary);
                                        }
                                    }
                                }
                                #endregion
                                if(dt1!=null && dt1.Rows.Count > 0)
                                {
                                     // Each parts row becomes a WOPartsTable tagged with this WO.
                                     // SENT_FOR_SOURCING is true only when the SOURCING text is
                                     // exactly lowercase "true"; any other text gives false.
                                     WOPartsList = dt1.AsEnumerable().Select(dtRow => new WOPartsTable
                                     {
                                         ORDER_NO = dtRow["ORDER_NO"] != null ? Convert.ToString(dtRow["ORDER_NO"]) : "",
                                         ITEM_ID = dtRow["ITEM_ID"] != null ? Convert.ToString(dtRow["ITEM_ID"]) : "",
                                         ORDERED_DATE = dtRow["ORDERED_DATE"] != null ? Convert.ToString(dtRow["ORDERED_DATE"]) : "",
                                         VENDOR_ID = dtRow["VENDOR_ID"] != null ? Convert.ToString(dtRow["VENDOR_ID"]) : "",
                                         MFG_ITM_ID = dtRow["MFG_ITM_ID"] != null ? Convert.ToString(dtRow["MFG_ITM_ID"]) : "",
                                         ISA_MFG_FREEFORM = dtRow["ISA_MFG_FREEFORM"] != null ? Convert.ToString(dtRow["ISA_MFG_FREEFORM"]) : "",
                                         DESCR254 = dtRow["DESCR254"] != null ? Convert.ToString(dtRow["DESCR254"]) : "",
                                         ISA_ORIG_URL = dtRow["ISA_ORIG_URL"] != null ? Convert.ToString(dtRow["ISA_ORIG_URL"]) : "zenrilin_default",
                                         WorkOrder = WO,
                                         SENT_FOR_SOURCING = dtRow["SOURCING"].ToString() == "true" ? true : false
                                     }).ToList();
                                     App.Database.InsertWOParts(WOPartsList);
                                }
                                else
                                {
                                    App.Database.DeleteTable<WOPartsTable>();
                                }
                                // On every return that follows a completed request, the progress
                                // bar is hidden, but only if this call showed it.
                                if (!isPopupAlreadyShown)
                                    await progressBar.HideProgressBar();
                                return true;
                            }
                            else
                            {
                                if (!isPopupAlreadyShown)
                                    await progressBar.HideProgressBar();
                                DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.InvalidWO);
                                return false;
                            }
                        }
                        else
                        {
                            if (!isPopupAlreadyShown)
                                await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.InvalidWO);
                            return false;
                        }
                    }
                    else
                    {
                        if (!isPopupAlreadyShown)
                            await progressBar.HideProgressBar();
                        // displayToast is checked only here; the empty-reply and no-row branches
                        // above always show the toast.
                        if (displayToast)
                        {
                            DependencyService.Get<IMessage>().ShortAlert(Resources.AppResources.InvalidWO);
                        }
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // The catch decides from the popup stack as it is now, because isPopupAlreadyShown
                // was declared inside the try and is out of scope here.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count != 0)
                    await progressBar.HideProgressBar();
            }
            // Reached only from the catch, since every path inside the try returns on its own.
            return false;
        }

        /// <summary>
        /// Opens WOPartsPopup for the given order only when WorkOrder is non-blank and GetWOParts
        /// returns a non-empty list, so it shows something only after CheckWorkOrder has stored
        /// parts. Otherwise, or on any exception, it returns without showing anything.
        /// </summary>
        public static async Task showhistoryPopup(string WorkOrder)
        {
            try
            {                
                if(!string.IsNullOrWhiteSpace(WorkOrder))
                {
                    var partsList = App.Database.GetWOParts();
                    if(partsList!=null && partsList.Count > 0)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WOPartsPopup(WorkOrder), true);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Check for the shipment method preference, if not selected , Popup will be shown
        /// </summary>
        /// <returns></returns>
        public static async Task<string> CheckShipmentMethodPreference()
        {
            // Stays empty if an exception occurs before a preference is read, so callers see an
            // empty string on failure.
            string shipmentType = string.Empty;
            try
            {
                bool IsPickupSupplierSelected = true;
                if (Preferences.ContainsKey("IspickupSupplier"))
                {
                    //Check for existing pickup preference and comparing with sent back message
                    string locallyavailablepickup = Preferences.Get("IspickupSupplier", PreferenceState.NotSelected.ToString());
                    // The stored text counts as a choice unless it is the NotSelected or close
                    // state name. A chosen value is returned as it is, with no prompt.
                    if (locallyavailablepickup == PreferenceState.NotSelected.ToString() || locallyavailablepickup == PreferenceState.close.ToString())
                    {
                        IsPickupSupplierSelected = false;
                    }
                    else
                    {
                        shipmentType = Convert.ToString(locallyavailablepickup);
                    }
                }
                else
                {
                    IsPickupSupplierSelected = false;
                }
                if (!IsPickupSupplierSelected)
                {
                    HomePageViewModel objhomepageviewmodel = new HomePageViewModel(true);
                    // Waits until the popup closes, then reads the preference again. If nothing
                    // was stored meanwhile, the method returns the NotSelected name text rather
                    // than an empty string.
                    await Shell.Current.Navigation.ShowPopupAsync(new PickupSupplierPopup(objhomepageviewmodel));
                    string Ispickupsupplierselected = Preferences.Get("IspickupSupplier", PreferenceState.NotSelected.ToString());
                    shipmentType = Convert.ToString(Ispickupsupplierselected);

                }
            }
            catch(Exception ex) {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return shipmentType;
        }
    }
}
