/*
 * Validates the cart's work order and fills the order from the stored order header, builds the
 * ship-to list, opens a line item's dynamic form, and raises line quantities. ValidateWO checks
 * the work order, copies header fields into CurrentOrderDetails, sets the pickup flags and then
 * calls BindShipto, which filters locations by the wo_country value ValidateWO has just set.
 * GetFormsData fetches a form's questions and options from the API, stores them in the local
 * database and then pushes the DynamicForms page. IncrementQtyTapped raises a line's quantity
 * within a five-character cap and the available stock, copies it to matching lines and recomputes
 * the totals. The methods share CurrentOrderDetails, SCScreen and progressBar.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using Newtonsoft.Json;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.Views;
using NortaTro.Views.FormPages;
using System.Threading.Tasks;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it. Every failure ends with the progress bar
        /// hidden, and errors are logged instead of thrown.
        /// </summary>
        public async void ValidateWO()
        {
            try
            {
                await progressBar.ShowProgressBar();
                string Is3PAccount = string.Empty;
                if (App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID == "0")
                {
                    Is3PAccount = string.Empty;
                }
                else
                {
                    Is3PAccount = App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID;
                }

                // Order header fields are read only after this check passes. A failed check shows
                // the error flag and the invalid work order alert.
                bool check = await WorkOrderHelper.CheckWorkOrder(CurrentOrderDetails.WorkOrder, false);
                if (check)
                {
                    WorkOrderErrorVisible = false;
                    App.Database.GetShiptoTable();
                    var orderheader = App.Database.GetOrderHeader();
                    var assetDetails = App.Database.GetAssetDetails();
                    // The machine number comes from the asset ID when one is stored, and otherwise
                    // from the header's MachineNo. If both are blank, the current value is kept.
                    if (assetDetails != null && !string.IsNullOrEmpty(assetDetails.AssetID))
                    {
                        CurrentOrderDetails.MachineNo = assetDetails.AssetID;
                    }
                    else if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                    {
                        CurrentOrderDetails.MachineNo = orderheader.MachineNo;
                    }
                    var Dict = App.Database.GetShipToRecords();
                    // The header must carry a ShipTo. Without one, the error flag is shown with no
                    // alert.
                    if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo))
                    {
                        // Picks the ship-to record whose key equals the header's ShipTo. With no
                        // match, FirstOrDefault returns a default pair, so store gets the default
                        // value.
                        store = Dict.FirstOrDefault(x => x.Key == orderheader.ShipTo).Value;
                        IsWorkOrderReadOnly = true;
                        CurrentOrderDetails.WOPriority = orderheader.WOPriority;
                        CurrentOrderDetails.WOType = orderheader.WO_Type;
                        // A blank header country becomes "USA". This must happen before
                        // BindShipto, which keeps only locations whose COUNTRY equals wo_country.
                        if (string.IsNullOrWhiteSpace(orderheader.Wo_Country))
                            wo_country = "USA";
                        else
                            wo_country = orderheader.Wo_Country;
                        // A blank NTE becomes a single space, not an empty string.
                        NTE = !string.IsNullOrWhiteSpace(orderheader.NTE) ? orderheader.NTE : " ";
                        // Suppliers count as different only when both the ID and the name differ.
                        // For example, a differing ID with the same name gives false, so pickup
                        // stays possible.
                        SupplierNotSame = SupplierIDNotSame && SupplierNameNotSame;
                        // Pickup is turned off when the screen's all-items flag is set or the cart
                        // holds refrigerant. Otherwise it depends on the supplier result, because
                        // IsWorkOrderReadOnly was set to true just above.
                        if (SCScreen.AllItemsLowes)
                        {
                            IsPickupEnabled = false;
                        }
                        else if (CartItemsContains_Refrigerant)
                        {
                            IsPickupEnabled = false;
                        }
                        else
                        {
                            IsPickupEnabled = !SupplierNotSame && IsWorkOrderReadOnly;
                        }
                        IsSameSuplier = SupplierNotSame;
                        WorkOrderErrorVisible = false;
                        CheckForHalVisible();
                        BindShipto();

                        //to show the wo history btn if wo history exist
                        var le = App.Database.GetWOParts();
                        // The history button is only ever turned on here, never back off, and only
                        // when stored work order parts exist.
                        if (le != null && le.Count > 0)
                        {
                            ShowHistoryBTnVisible = true;
                        }
                        // The progress bar is hidden before the history popup is awaited, so the
                        // popup is shown without it.
                        await progressBar.HideProgressBar();
                        await WorkOrderHelper.showhistoryPopup(CurrentOrderDetails.WorkOrder);

                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        WorkOrderErrorVisible = true;
                    }

                }
                else
                {
                    await progressBar.HideProgressBar();
                    WorkOrderErrorVisible = true;
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidWO);
                }
            }
            catch (Exception ex)
            {
                // The error flag is not changed here, so it keeps whatever value it had when the
                // exception was thrown.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData($"Exception occured while validating WO in shopping cart {ex}");
            }
        }

        /// <summary>
        /// Marks the shopping cart as the form's source in preferences, then loads the form for the
        /// tapped line item. A parameter that is not an OrderLineItemBO fails the cast and is
        /// logged and rethrown. Because the method is async void, that exception is raised on the
        /// synchronization context.
        /// </summary>
        public async void ShowForm(Object obj)
        {
            try
            {
                Preferences.Set("FORM", "FromShoppingCart");
                OrderLineItemBO items = (OrderLineItemBO)obj;
                // The form attribute is lower-cased and trimmed before lookup. If FormAttribute is
                // null, a null name is passed on and handled as a blank name.
                await GetFormsData(items.FormAttribute?.ToLower().Trim(), items);

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Blank names, transport errors and server error rows all show an alert. Every path except
        /// an empty form also pops the current page. Questions are stored before options, and the
        /// form page opens only after both are saved.
        /// </summary>
        public async Task GetFormsData(String formAttribute, OrderLineItemBO obj)
        {
            DynamicResponseBO dynamicResponseBO = new DynamicResponseBO();
            List<OptionsDataDt> optionsdata = new List<OptionsDataDt>();
            List<FormDataDt> list = new List<FormDataDt>();
            SQLiteDataAccess sQLiteDataAccess = new SQLiteDataAccess();
            try
            {
                // A null, empty or whitespace name gets the internal error alert and a page pop,
                // with no API call.
                if (!String.IsNullOrEmpty(formAttribute) && !String.IsNullOrWhiteSpace(formAttribute))
                {
                    dynamicFormBO objdy = new dynamicFormBO
                    {
                        formName = formAttribute,
                    };

                    await progressBar.ShowProgressBar();
                    var response = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Searchpage, GARDETRA.Jalvavia.API.constants.methodNames.Searchpage_dynamicFormClick, objdy, APIType.GARDETRASecure, true);

                    // The API reports failures as one of these three literal strings instead of a
                    // JSON body.
                    if (response != "Server Error" && response != "Internet Error" && response != "Error")
                    {
                        // The response is double-encoded. The first pass yields a JSON string, and
                        // the second turns that string into the response object.
                        dynamicResponseBO = JsonConvert.DeserializeObject<DynamicResponseBO>(JsonConvert.DeserializeObject(response) as string);
                        // Any error row wins over form data, even if questions came back as well.
                        if (dynamicResponseBO != null && dynamicResponseBO.ErrorMessageDT != null && dynamicResponseBO.ErrorMessageDT.Count > 0)
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                            await Shell.Current.Navigation.PopAsync();
                        }
                        else if (dynamicResponseBO != null && dynamicResponseBO.FormDataDt != null && dynamicResponseBO.FormDataDt.Count > 0)
                        {
                            list = dynamicResponseBO.FormDataDt;
                            if (list.Count > 0)
                            {
                                List<FormsTable> listInsert = new List<FormsTable>();
                                // Each question row is copied field by field into a local table
                                // row.
                                list.ForEach(pickup => listInsert.Add(new FormsTable
                                {
                                    FORMNAME = pickup.FORMNAME,
                                    QUESTIONNO = pickup.QUESTIONNO,
                                    QUESTIONS = pickup.QUESTIONS,
                                    MANDATORY = pickup.MANDATORY,
                                    TYPE = pickup.TYPE,
                                    MAXLENGTH = pickup.MAXLENGTH,
                                    ISACTIVE = pickup.ISACTIVE,
                                    PREFILLTEXT = pickup.PREFILLTEXT,
                                    ADDITIONALINFO = pickup.ADDITIONALINFO,
                                    MINNUMBER = pickup.MINNUMBER,
                                    MAXNUMBER = pickup.MAXNUMBER,
                                    PLACEHOLDERTEXT = pickup.PLACEHOLDERTEXT,
                                    ATTACHMENT = pickup.ATTACHMENT,
                                    ATTACHMENT_LABEL = pickup.ATTACHMENT_LABEL,
                                    ATTACHMENT_DESC = pickup.ATTACHMENT_DESC,
                                    ATTACHMENT_FILE_NAME = pickup.ATTACHMENT_FILE_NAME
                                }));
                                App.Database.InsertFormQuestions(listInsert);
                                sQLiteDataAccess.GetFormsQuestions();
                            }
                            // If no options come back, the form still opens, with only the
                            // questions stored.
                            if (dynamicResponseBO.OptionsDataDt != null && dynamicResponseBO.OptionsDataDt.Count > 0)
                            {
                                optionsdata = dynamicResponseBO.OptionsDataDt;
                                if (optionsdata != null && optionsdata.Count > 0)
                                {
                                    List<FormsOptionsTable> listInsert = new List<FormsOptionsTable>();
                                    optionsdata.ForEach(x => listInsert.Add(new FormsOptionsTable
                                    {
                                        FORMNAME = x.FORMNAME,
                                        QUESTIONNO = x.QUESTIONNO,
                                        OPTIONS = x.OPTIONS
                                    }));
                                    App.Database.InsertFormOptions(listInsert);
                                    sQLiteDataAccess.GetFormsOptions();
                                }
                            }

                            await progressBar.HideProgressBar();
                            // The page gets the line item and the lower-cased, trimmed form name
                            // that was used for the API call.
                            await Shell.Current.Navigation.PushAsync(new DynamicForms(obj, formAttribute));

                        }
                        else
                        {
                            // With no error rows and no questions, an alert is shown but the page
                            // is not popped.
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        }
                    }
                    else
                    {
                        await progressBar.HideProgressBar();
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                        await Shell.Current.Navigation.PopAsync();
                    }


                }
                else
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                    await Shell.Current.Navigation.PopAsync();
                }

            }
            catch (Exception ex)
            {
                // Errors end here and are not rethrown, so ShowForm's rethrow only covers failures
                // before this method starts.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }

        /// <summary>
        /// Builds the ship-to choices for the work order's country and picks the order's ship-to.
        /// Any exception, such as two rows with the same CUSTID making Add throw, is logged. The
        /// rest is then skipped, including the search list refresh.
        /// </summary>
        public void BindShipto()
        {
            try
            {
                var shipTo = new Dictionary<string, string>();
                var data = App.Database.GetShiptoTable();
                var data2 = App.Database.GetOrderHeader();
                foreach (ShipToTable item in data)
                {
                    if (wo_country == item.COUNTRY)
                    {
                        // Each entry maps CUSTID to the location name plus the miles from the
                        // header's store coordinates, with two decimals. For example, "Main St ~
                        // 3.46 Miles".
                        shipTo.Add(item.CUSTID, $"{item.LOCNAME} ~ {Xamarin.Essentials.Location.CalculateDistance(data2.WO_Store_Lat, data2.WO_Store_Lon, item.LATITUDE, item.LONGITUDE, DistanceUnits.Miles):F2} Miles");
                    }

                }
                // shiptoDt is rebuilt from scratch on each call. The user's default goes in first,
                // then the remaining entries.
                shiptoDt = new Dictionary<string, string>();
                ShipToCollection = shipTo;

                // Ship-to can be edited only for a validated work order when the screen's
                // all-items flag is not set.
                IsShiptoEnabled = IsWorkOrderReadOnly && !SCScreen.AllItemsLowes;

                if (ShipToCollection.Count > 0)
                {
                    ShiptoDefault = App.Database.GetCurrentUserDetails().ShiptoVal;
                    // The saved default is matched against the display text, name plus distance,
                    // not against the key. It matches only when it equals that whole string.
                    if (!string.IsNullOrWhiteSpace(ShiptoDefault) && ShipToCollection.Count(z => z.Value == ShiptoDefault) > 0)
                    {
                        shiptoDt.Add(ShipToCollection.FirstOrDefault(z => z.Value == ShiptoDefault).Key, ShipToCollection.FirstOrDefault(z => z.Value == ShiptoDefault).Value);
                    }

                    ShipToCollection.ForEach(item =>
                    {
                        // Entries whose display text is already present are skipped. Two locations
                        // with the same name and distance therefore appear once.
                        if (!shiptoDt.Values.Contains(item.Value))
                        {
                            shiptoDt.Add(item.Key, item.Value);
                        }
                    });

                    var userHomeStore = App.Database.GetUserDictionary("HomeStore");
                    var orderdetails = App.Database.GetOrderHeader();

                    // The ship-to is chosen in this order: the saved choice, then the default when
                    // the all-items flag is set, then the user's default, then the header's
                    // ShipTo, then the home store. If none apply, CurrentOrderDetails is left
                    // unchanged.
                    if (!string.IsNullOrWhiteSpace(orderdetails.Shipto_Saved))
                    {
                        CurrentOrderDetails.ShipTo = orderdetails.Shipto_Saved;
                        CurrentOrderDetails.ShipToDisplayName = (ShipToCollection.FirstOrDefault(x => x.Key == CurrentOrderDetails.ShipTo)).Value;
                    }
                    else if (ShipToCollection.Count(x => x.Value == ShiptoDefault) > 0 && SCScreen.AllItemsLowes)
                    {
                        // In this case only the display name is set, and
                        // CurrentOrderDetails.ShipTo is left as it was.
                        CurrentOrderDetails.ShipToDisplayName = ShipToCollection.FirstOrDefault(x => x.Value == ShiptoDefault).Value;
                    }
                    else if (App.Database.GetCurrentUserDetails().IsDefaultShipto && !string.IsNullOrWhiteSpace(ShiptoDefault))
                    {
                        // The user's default is looked up by display value among the country's
                        // ship-to records to get its key. The display name is then read back from
                        // ShipToCollection by that key.
                        var Dict = App.Database.GetShipToRecords(wo_country);
                        CurrentOrderDetails.ShipTo = Dict.FirstOrDefault(x => x.Value == ShiptoDefault).Key;
                        CurrentOrderDetails.ShipToDisplayName = (ShipToCollection.FirstOrDefault(x => x.Key == CurrentOrderDetails.ShipTo)).Value;
                    }
                    else if (orderdetails != null && !String.IsNullOrWhiteSpace(orderdetails.ShipTo))
                    {
                        CurrentOrderDetails.ShipTo = orderdetails.ShipTo;
                        CurrentOrderDetails.ShipToDisplayName = (ShipToCollection.FirstOrDefault(x => x.Key == orderdetails.ShipTo)).Value;
                    }
                    else if (!string.IsNullOrWhiteSpace(userHomeStore?.Key) && !string.IsNullOrWhiteSpace(userHomeStore.Value))
                    {
                        CurrentOrderDetails.ShipTo = userHomeStore.Key;
                        CurrentOrderDetails.ShipToDisplayName = (ShipToCollection.FirstOrDefault(x => x.Key == userHomeStore.Key)).Value;
                    }
                }
                else
                {
                    // No location in the work order's country leaves the collections empty, and
                    // the user gets a long alert instead.
                    DependencyService.Get<IMessage>().LongAlert(AppResources.ShipToDetails);
                }


                // The search list is refreshed whether or not any locations were found.
                SCScreen.updateSearchList();

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// The step is one for non-catalog items and for items with no minimum order quantity.
        /// Otherwise it is the minimum order quantity. The new quantity must print in at most five
        /// characters, so 99999 cannot become 100000, and that refusal is silent.
        /// </summary>
        public void IncrementQtyTapped(OrderLineItemBO obj)
        {
            var AddSucessfull = false;
            try
            {
                var qty = obj.QTY;
                // Non-catalog items skip the stock check and step by one.
                if (obj.ItemType == LineItemType.NonCatItem)
                {
                    if ((qty + 1).ToString().Length <= 5)
                    {
                        obj.QTY += 1;
                        AddSucessfull = true;
                    }
                }
                else if (Convert.ToDouble(obj.QtyAvailable) <= 0)
                {
                    if (obj.min_order_qty == 0)
                    {
                        if ((qty + 1).ToString().Length <= 5)
                        {
                            obj.QTY += 1;
                            AddSucessfull = true;
                        }
                    }
                    else
                    {
                        if ((qty + Convert.ToDouble(obj.min_order_qty)).ToString().Length <= 5)
                        {
                            obj.QTY += Convert.ToDouble(obj.min_order_qty);
                            AddSucessfull = true;
                        }
                    }

                }
                else if ((obj.QTY + (obj.min_order_qty == 0 ? 1 : Convert.ToDouble(obj.min_order_qty))) <= Convert.ToDouble(obj.QtyAvailable))
                {
                    if (obj.min_order_qty == 0)
                    {
                        if ((qty + 1).ToString().Length <= 5)
                        {
                            obj.QTY += 1;
                            AddSucessfull = true;
                        }
                    }
                    else
                    {
                        if ((qty + Convert.ToDouble(obj.min_order_qty)).ToString().Length <= 5)
                        {
                            obj.QTY += Convert.ToDouble(obj.min_order_qty);
                            AddSucessfull = true;
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.MaxQty + " " + obj.QtyAvailable);
                }

                // A Quavarix supplier in the current delivery option forces "Ship-to" on the first
                // visible group. It also clears that group's pickup store, phone number and store
                // list. This happens only when the quantity actually changed.
                if ((CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierName != null && CurrentDeliveryOptionItem.SupplierName.ToLower().Contains("quavarix")) && AddSucessfull)
                {
                    SelectedDeliveryMethod = "Ship-to";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().SelectedDeliveryMethod = "Ship-to";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().Pickup_SelShop = "";
                    DeliveryOtpionSelShop = AppResources.Select;
                    DeliveryOptionIsStorePhNumberVisible = false;
                    DeliveryOptionPhoneNumber = "";
                    GroupedOrderList.Where(x => x.IsVisible).FirstOrDefault().StoreList = new ObservableCollection<StoreList>();
                    storeList = new ObservableCollection<StoreList>();
                }
                else if (obj.Supplier.ToLower().Contains("quavarix") && AddSucessfull)
                {
                    SCScreen.UncheckPickup();
                }

                // Catalog lines with the same manufacturer part number and name, and the same item
                // ID ignoring case and any "core-" text, are kept at one quantity. For example,
                // "CORE-123" and "123" match, and both get the new QTY.
                if (CurrentOrderDetails.LineItemBOs.Where(x => x.MfgPartNo == obj.MfgPartNo && x.MfgName == obj.MfgName && x.ItemID.ToLower().Replace("core-", "") == obj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).Count() > 1)
                {
                    CurrentOrderDetails.LineItemBOs.Where(x => x.MfgPartNo == obj.MfgPartNo && x.MfgName == obj.MfgName && x.ItemID.ToLower().Replace("core-", "") == obj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).ForEach(x => x.QTY = obj.QTY);
                }
                // Totals are recomputed even when no step was taken, for example after the stock
                // alert.
                UpdateLineTotals();
            }
            catch (Exception ex)
            {

                // On a failure before the quantity was raised, the line's quantity goes up by its
                // package quantity, not by one or by the minimum order quantity.
                if (!AddSucessfull && CurrentOrderDetails.LineItemBOs.Contains(obj))
                    CurrentOrderDetails.LineItemBOs[CurrentOrderDetails.LineItemBOs.IndexOf(obj)].QTY += Convert.ToDouble(obj.package_qty);
                // The exception is logged and not rethrown, so UpdateLineTotals may not have run.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }



    }
}
