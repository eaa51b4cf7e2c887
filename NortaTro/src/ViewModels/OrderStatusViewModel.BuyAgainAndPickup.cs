/*
 * Holds the buy-again and pickup actions of the order status view model. A whole-order buy-again
 * starts in BuyAgainTapped, which builds a line request and hands it to AddLineItems. AddLineItems
 * fetches the order's lines, asks about core charges, drops lines that cannot be rebought, splits
 * the rest into warehouse and non-warehouse lists through ListConversion, and passes them to
 * ValidateWarehouseItems. Single or checked lines skip the fetch and go to AddItemsToCart after
 * the same core-charge prompt, while pickup builds a PickToDeliverReq for the confirmation popup.
 * All entry points are async void, so callers cannot await them, and they share the selection
 * flags on OrderStatusObj and the progressBar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NortaTro.Enums;
using NortaTro.Tables;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using NortaTro.BOs;
using Xamarin.Essentials;
using NortaTro.Resources;
using NortaTro.Common;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.PopupScreens;
using Rg.Plugins.Popup.Extensions;
using NortaTro.Models;
using Microsoft.VisualStudio.Services.Common;
using Plugin.BreachDetector;
using System.Globalization;
using Newtonsoft.Json;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        #region Properties

        #endregion

        #region PopUp

# pragma warning disable CA1822 // Mark members as static
        public async void AddLineItems(LineDetailsBO objLineDetails)
        {
            // Holds the current row's ITEM_ID so the "noncat" test in the filter can reuse it.
            var sParts1 = string.Empty;
            List<OrderStatusLineBO> lineDetailsBOs = new List<OrderStatusLineBO>();
            try
            {
                // The progress bar covers only the API call and is hidden straight after it,
                // before the response is parsed.
                await progressBar.ShowProgressBar();
                string OSAPIresponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.OrderStatus, GARDETRA.Jalvavia.API.constants.methodNames.OrderStatus_LineLevelSP, objLineDetails, APIType.GARDETRASecure, true);
                await progressBar.HideProgressBar();
                // The helper reports failures as one of three fixed strings; any other text is
                // treated as a payload, and on those three strings nothing else is shown.
                if (OSAPIresponse != "Server Error" && OSAPIresponse != "Internet Error" && OSAPIresponse != "Error")
                {
                    // The payload is a JSON string whose content is itself the JSON of a DataSet,
                    // so it is deserialized twice: first to a string, then to the DataSet.
                    var objresp = JsonConvert.DeserializeObject<string>(OSAPIresponse);
                    var dsLineDetails = JsonConvert.DeserializeObject<DataSet>(objresp);
                    if (dsLineDetails.Tables.Count > 0)
                    {
                        var dtLineDetails = dsLineDetails.Tables[0];
                        // An empty or missing first table falls to the else branch, which shows a
                        // short external-error alert.
                        if (dtLineDetails != null && dtLineDetails.Rows.Count != 0)
                        {
                            foreach (DataRow sItem in dtLineDetails.Rows)
                            {
                                sParts1 = sItem["ITEM_ID"].ToString();
                                // A row is kept only if its ITEM_ID is blank, its ITEM_ID contains
                                // "noncat" in any case, its IMAGE_URL is blank, or its IMAGE_URL
                                // has no '|' separator. For example, an image URL "a|b" with a
                                // catalogued ID is skipped, while a plain "a" is kept.
                                if (string.IsNullOrWhiteSpace(sItem["ITEM_ID"].ToString()) || sParts1.ToLower().Contains("noncat") ||
                                    string.IsNullOrWhiteSpace(sItem["IMAGE_URL"].ToString()) || sItem["IMAGE_URL"].ToString().Split('|').Count() <= 1)
                                {
                                    // NeedByDate becomes "-" for an empty or DBNull REQ_DATE,
                                    // because Convert.ToString gives "" for DBNull; otherwise
                                    // dashes become slashes, so "a-b-c" turns into "a/b/c".
                                    // PurChPrice and UnitPrice fall back to 0 for DBNull or blank
                                    // values and otherwise parse with the invariant culture, so
                                    // "12.50" gives 12.5 on any device locale.
                                    lineDetailsBOs.Add(new OrderStatusLineBO()
                                    {
                                        ItemForm = sItem["ITEM_ID"].ToString(),
                                        IsFormItem = (!string.IsNullOrWhiteSpace(sItem["ITEM_ID"].ToString()) && (
                                                      !sParts1.ToLower().Contains("noncat") && !string.IsNullOrWhiteSpace(sItem["IMAGE_URL"].ToString()) && sItem["IMAGE_URL"].ToString().Split('|').Count() > 1)),
                                        OrderNo = sItem["ORDER_NO"].ToString(),
                                        LineNo = sItem["LINE_NBR"].ToString(),
                                        ItemId = sItem["ITEM_ID"].ToString(),
                                        Inv_Itm_Id = sItem["INV_ITEM_ID"].ToString(),
                                        ISA_Line_Status = sItem["ISA_LINE_STATUS"].ToString(),
                                        Qty_Req = sItem["QTY_REQ"].ToString(),
                                        QTY_Recv = sItem["QTY_RECEIVED"].ToString(),
                                        ImgUrl = (sItem["IMAGE_URL"].ToString()),
                                        Emp_Name = sItem["EMPNAME"].ToString(),
                                        Line_Status = sItem["LINE_STATUS"].ToString(),
                                        Priority = sItem["LINE_PRIOR"].ToString(),
                                        Desc = sItem["DESCR254"].ToString(),
                                        ISA_WBS_ELMNT = sItem["ISA_WBS_ELMNT"].ToString(),
                                        ShipTo_Id = sItem["SHIPTO_ID"].ToString(),
                                        OrderFor = sItem["EMPNAME"].ToString(),
                                        Supplier = sItem["SUPPLIER"].ToString(),
                                        Supplier_ID = sItem["SUPPLIERID"].ToString(),
                                        NextApproverID = sItem["NEXT_APPR"].ToString(),
                                        Location = sItem["LOCATION2"].ToString(),
                                        MachNum = sItem["ISA_MACHINE_NO"].ToString(),
                                        ApprovedBy = sItem["OPRID_APPROVED_BY"].ToString(),
                                        BU = sItem["BUSINESS_UNIT_OM"].ToString(),
                                        AssetType = sItem["ISA_ASSET_TYPE"].ToString(),
                                        EnteredEmpName = sItem["ENTEREDEMPNAME"].ToString(),
                                        SuggestedVendor = sItem["SUGGESTED_VNDR"].ToString(),
                                        NeedByDate = (Convert.ToString(sItem["REQ_DATE"]) == "" || Convert.ToString(sItem["REQ_DATE"]) == null) ? "-" : Convert.ToString(sItem["REQ_DATE"]).Replace("-", "/"),
                                        Req_Date = (sItem["REQ_DATE"].ToString()),
                                        LineFieldc6 = sItem["LINE_FIELD_C6"].ToString(),
                                        Mfg_Id = sItem["MFG_ID"].ToString(),
                                        Manufacturer = sItem["ISA_MFG_FREEFORM"].ToString(),
                                        ISA_Sell_Price = sItem["ISA_SELL_PRICE"].ToString(),
                                        Mfg_ITM_ID = sItem["MFG_ITM_ID"].ToString(),
                                        ItemCat = sItem["ITEM_CAT"].ToString(),
                                        Currence = sItem["CURRENCY"].ToString(),
                                        UOM = sItem["UNIT_OF_MEASURE"].ToString(),
                                        PO_ID = sItem["PO_ID1"].ToString(),
                                        RevDueDate = sItem["REV_DUE_DT1"].ToString(),
                                        CancelledPO = sItem["CANCELLED_PO"].ToString(),
                                        QtyAvailable = "0",
                                        SAP_ARTICLE_NUMBER = sItem["SAP_ARTICLE_NO"].ToString(),
                                        PurChPrice = (!Convert.IsDBNull(sItem["PURCH_PRICE1"]) && !string.IsNullOrWhiteSpace(Convert.ToString(sItem["PURCH_PRICE1"]))) ? Convert.ToDouble(sItem["PURCH_PRICE1"], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0,
                                        IsBuyAgainEnabled = true,
                                        UnitPrice = (!Convert.IsDBNull(sItem["PRICE_VNDR"]) && !string.IsNullOrWhiteSpace(Convert.ToString(sItem["PRICE_VNDR"]))) ? Convert.ToDouble(sItem["PRICE_VNDR"], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00,
                                    });
                                }
                            }
                            // Sorts newest order first and then by line, using string comparison,
                            // so a LineNo of "10" sorts before "2".
                            lineDetailsBOs = lineDetailsBOs.OrderByDescending(x=> x.OrderNo).ThenBy(x => x.LineNo).ToList();
                            WarehouseAvailBO warehouseAvailBO = new WarehouseAvailBO();
                            warehouseAvailBO.supplier_part_number = new List<string>();
                            // These two texts collect item IDs joined with " , ", for example "A1
                            // , B2", for the warehouse and non-warehouse groups.
                            string warehouseitems = "";
                            string nonwarehouseitems = "";
                            //Fot Core Charge flow
                            List<OrderStatusBO> ordstatlist = new List<OrderStatusBO>();
                            List<OrderStatusBO> nonwarhouseitemlist = new List<OrderStatusBO>();
                            List<OrderStatusBO> warehouseitemlist = new List<OrderStatusBO>();
                            bool isLowes = false;


                            List<OrderStatusLineBO> itemlist = new List<OrderStatusLineBO>();
                            List<OrderStatusLineBO> actualcoreitem = new List<OrderStatusLineBO>();
                            List<OrderStatusLineBO> coreitemlist = new List<OrderStatusLineBO>();
                            // A line whose description starts with "core charge", ignoring case,
                            // is a core charge; every other line goes to itemlist, so the two
                            // lists together split lineDetailsBOs exactly.
                            lineDetailsBOs.ToList().ForEach((x) =>
                            {
                                if (x.Desc.ToLower().StartsWith("core charge"))
                                    coreitemlist.Add(x);
                                else
                                    itemlist.Add(x);
                            });
                            // Links each core charge to non-charge, non-NSTK lines with the same
                            // manufacturer, Mfg_Id, supplier ID and supplier. A line is linked
                            // only once, so if two charges match it, the first charge's UnitPrice
                            // is the one kept; for example, a charge priced 25 sets CoreCharge to
                            // "25".
                            foreach (var det in coreitemlist)
                            {
                                foreach (var line in lineDetailsBOs.Where(x => !x.Desc.ToLower().StartsWith("core charge") && x.LineFieldc6.ToUpper() != "NSTK"))
                                {
                                    if (line.Manufacturer == det.Manufacturer && line.Mfg_Id == det.Mfg_Id && line.Supplier_ID == det.Supplier_ID && line.Supplier == det.Supplier
                                        && !actualcoreitem.Contains(line))
                                    {
                                        actualcoreitem.Add(line);
                                        line.CoreCharge = det.UnitPrice.ToString();
                                    }
                                }
                            }
                            // The prompt appears only when core charges exist; on Proceed, every
                            // non-charge line continues with its CoreCharge already set.
                            if (coreitemlist.Count > 0)
                            {
                                var res = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel);
                                // On Cancel, these branches run only when every core charge found
                                // a matching line; if any charge is unmatched, all non-charge
                                // lines continue unchanged.
                                if (res == false)
                                {
                                    // Example: with a core charge, its matched line and one other
                                    // line, 1 + 1 < 3 holds, so the matched line is removed and
                                    // the other line goes on. If removing lines leaves itemlist
                                    // empty, the method stops.
                                    if (coreitemlist.Count > 0 && coreitemlist?.Count == actualcoreitem?.Count && actualcoreitem.Count + actualcoreitem.Count < lineDetailsBOs.Count)
                                    {
                                        foreach (var item in actualcoreitem)
                                        {
                                            itemlist.Remove(item);
                                            if (itemlist.Count == 0)
                                            {
                                                await progressBar.HideProgressBar();
                                                return;
                                            }
                                        }
                                    }
                                    else if (coreitemlist.Count > 0 && coreitemlist?.Count == actualcoreitem?.Count && itemlist.Count + actualcoreitem.Count == lineDetailsBOs.Count)
                                    {
                                        foreach (var ordstatobj in OrderStatusObj.ItemList)
                                        {
                                            ordstatobj.IsSelected = false;
                                        }
                                        await progressBar.HideProgressBar();
                                        return;
                                    }
                                }
                            }
                            // From here on, only non-charge lines take part; core charges travel
                            // only as the CoreCharge value on their matched lines.
                            lineDetailsBOs = itemlist.ToList();
                            // Lines whose Supplier_ID equals this fixed ID cannot be bought again.
                            // If lineDetailsBOs is empty, for example when no row passed the
                            // filter, the count 0 equals the list size, so this alert is shown as
                            // well.
                            int specificsupp = lineDetailsBOs.Where(x => x.Supplier_ID == "W000000154").Count();
                            if (specificsupp == lineDetailsBOs.Count)
                            {
                                await progressBar.HideProgressBar();
                                await Shell.Current.CurrentPage.DisplayAlert(AppResources.Alert, AppResources.Specificsuppliercantbuyagain, AppResources.Ok);
                                return;
                            }
                            else if (specificsupp > 0)
                            {
                                await progressBar.HideProgressBar();
                                // Partial case: the user may carry on without these lines, and
                                // Cancel ends the buy-again with nothing added.
                                var isOk = await Shell.Current.CurrentPage.DisplayAlert(AppResources.Alert, AppResources.Specificsuppliercantbuyagain + "  " + AppResources.Doyouwanttoproceedwithotheritems, AppResources.Ok, AppResources.Cancel);
                                if (!isOk)
                                    return;
                                var removelines = lineDetailsBOs.Where(x => x.Supplier_ID == "W000000154").ToList();
                                // Iterates over a separate collection built from the removal list,
                                // so removing from lineDetailsBOs does not disturb the loop.
                                foreach (var line in new System.Collections.ObjectModel.ObservableCollection<OrderStatusLineBO>(removelines))
                                {
                                    lineDetailsBOs.Remove(line);
                                }
                            }
                            foreach (var LineItem in lineDetailsBOs)
                            {
                                // An ItemId containing this marker text, in any case, only raises
                                // a notice after the loop and is left out of ordstatlist; it is
                                // still sorted into the warehouse or non-warehouse list below.
                                if (LineItem.ItemId.ToLower().Contains("lowe's"))
                                {
                                    isLowes = true;
                                }
                                else
                                {
                                    var ordstatobjitem = ListConversion(LineItem);
                                    ordstatlist.Add(ordstatobjitem);
                                }
                                // A line counts as warehouse stock if its supplier equals one of
                                // two fixed names, ignoring case, or its supplier ID contains
                                // "warehouse"; only these IDs go into the availability request's
                                // part numbers.
                                if (LineItem.Supplier.ToLower() == "cbreinv" || LineItem.Supplier.ToLower() == "inventory" || LineItem.Supplier_ID.ToLower().Contains("warehouse"))//Warehouse supplier
                                {
                                    // ListConversion is called separately for each list, so each
                                    // list holds its own OrderStatusBO object for the same line.
                                    var ordstatobjitem = ListConversion(LineItem);
                                    warehouseitemlist.Add(ordstatobjitem);
                                    warehouseAvailBO.supplier_part_number.Add(LineItem.ItemId);
                                    warehouseitems = string.IsNullOrWhiteSpace(warehouseitems) ? LineItem.ItemId : warehouseitems + " , " + LineItem.ItemId;
                                }
                                else
                                {
                                    var ordstatobjitem = ListConversion(LineItem);
                                    nonwarhouseitemlist.Add(ordstatobjitem);
                                    nonwarehouseitems = string.IsNullOrWhiteSpace(nonwarehouseitems) ? LineItem.ItemId : nonwarehouseitems + " , " + LineItem.ItemId;
                                }
                            }
                            if (isLowes)
                                await Shell.Current.DisplayAlert("", AppResources.LowestItem, AppResources.Ok);



                            // The final false flag and all collected lists are passed as they are;
                            // the cart step continues from there.
                            await ValidateWarehouseItems(ordstatlist, warehouseitemlist, nonwarhouseitemlist, warehouseAvailBO, warehouseitems, nonwarehouseitems, false);
                            return;
                        }
                        else
                        {
                            await progressBar.HideProgressBar();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Wraps one order number and the current user's business unit in the line request.
        /// AddLineItems is async void and not awaited, so its own try/catch handles its errors and
        /// this catch sees only failures in building the request.
        /// </summary>
        public async void BuyAgainTapped(NewOrderStatusBO ordstatobj)
        {
            List<OrdList> ordlist = new List<OrdList>();
            try
            {
                LineDetailsBO lineDetailsBO = new LineDetailsBO();
                ordlist.Add(new OrdList { OrderId = ordstatobj.OrderNo });
                lineDetailsBO.Order_No = ordlist;
                UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
                lineDetailsBO.Bus_Unit = userProfileTable.BusinessUnit;

                AddLineItems(lineDetailsBO);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Maps a fetched line to the cart shape. NSTK lines get a blank ItemId and Supplier and a
        /// unit price of 0; OrderNo is always blank and QtyAvailable is 0. If a step throws, the
        /// error is logged and the partly filled object is still returned.
        /// </summary>
        private OrderStatusBO ListConversion(OrderStatusLineBO lineItem)
        {
            OrderStatusBO ordstatobjlist = new OrderStatusBO();
            try
            {
                ordstatobjlist.Description = lineItem.Desc;
                ordstatobjlist.OrderNo = "";
                ordstatobjlist.ItemId = lineItem.LineFieldc6 == "NSTK" ? "" : lineItem.ItemId;
                ordstatobjlist.Quantity = lineItem.Qty_Req;
                ordstatobjlist.UOM = lineItem.UOM;
                ordstatobjlist.Manufacturer = !string.IsNullOrWhiteSpace(lineItem.Manufacturer) ? lineItem.Manufacturer : "";
                ordstatobjlist.MFGPartNo = !string.IsNullOrWhiteSpace(lineItem.Mfg_ITM_ID) ? lineItem.Mfg_ITM_ID : "";
                ordstatobjlist.PurChPrice = lineItem.PurChPrice;
                ordstatobjlist.Supplier = lineItem.LineFieldc6 == "NSTK" ? "" : lineItem.Supplier;
                ordstatobjlist.SupplierID = !string.IsNullOrWhiteSpace(lineItem.Supplier_ID) ? lineItem.Supplier_ID : "";
                ordstatobjlist.ISA_WBS_ELMNT = lineItem.ISA_WBS_ELMNT;
                ordstatobjlist.SAP_ARTICLE_NUMBER = lineItem.SAP_ARTICLE_NUMBER;
                ordstatobjlist.ImgUrl = lineItem.ImgUrl;
                ordstatobjlist.QtyAvailable = 0;
                // The double is written out with the invariant culture and parsed back the same
                // way, so its value stays the same and a failed parse falls back to 0.
                ordstatobjlist.UnitPrice = lineItem.LineFieldc6 == "NSTK" ? 0 : double.TryParse(lineItem.UnitPrice.ToString(CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double res) ? res : 0;
                ordstatobjlist.ItemCat = lineItem.ItemCat;
                ordstatobjlist.CoreCharge = lineItem.CoreCharge;
                ordstatobjlist.LineFieldc6 = !string.IsNullOrWhiteSpace(lineItem.LineFieldc6) ? lineItem.LineFieldc6 : "";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return ordstatobjlist;
        }

        /// <summary>
        /// A core-charge item is added only after the user picks Proceed; Cancel leaves the cart
        /// and selection unchanged.
        /// </summary>
        public async void BuyItemAgainTapped(OrderStatusBO ordstatobj)
        {
            try
            {
                if (ordstatobj.IsCoreChrg)
                {
                    var res = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel);
                    if (res == true)
                    {
                        AddItemsToCart(new List<OrderStatusBO>() { ordstatobj });
                    }
                }
                else
                {
                    AddItemsToCart(new List<OrderStatusBO>() { ordstatobj });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Shows the picked-confirmation popup, which sends the pick-to-deliver request; the
        /// matching rows are then updated.
        /// </summary>
        public async void MakePickToDelivered(PickToDeliverReq pickToDeliverReq)
        {
            try
            {
#pragma warning restore CA1822 // Mark members as static
                var item = new ItemsPickedPopup(pickToDeliverReq);
                // The popup sends the pick-to-deliver request itself and reports the server's
                // reply ("No" when dismissed); POUpdateEvent applies it to the lines.
                item.ConfirmItemPicked += (s, e) => POUpdateEvent(s, e, pickToDeliverReq);
                await Shell.Current.Navigation.ShowPopupAsync(item);
            }
            catch (Exception ex)
            {
                // Failures in building or showing the popup are logged and reported with a short
                // internal-error alert.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }

        /// <summary>
        /// Builds the pick-to-deliver request from checked lines and then opens the confirmation
        /// popup through MakePickToDelivered.
        /// </summary>
        public void CheckedItemPickupTapped()
        {
            UserProfileTable userProfileTable = App.Database.GetCurrentUserDetails();
            try
            {
                // Lines in status "DLF" are left out. The order number comes from the first
                // remaining line, so with none selected FirstOrDefault returns null, the next
                // access throws, and the catch shows an internal-error alert.
                var selectedItems = OrderStatusObj.OdrList.Where(items => items.IsSelected == true && items.ISA_LINE_STATUS != "DLF").ToList();
                PickToDeliverReq pickToDeliverReq = new PickToDeliverReq();
                pickToDeliverReq.Order_No = selectedItems.FirstOrDefault().OrderNo;
                pickToDeliverReq.Bus_Unit = userProfileTable.BusinessUnit;
                pickToDeliverReq.LineList = new List<string>();
                foreach (var item in selectedItems)
                {
                    // The item-picked indicator is hidden on each requested line before the popup
                    // is shown.
                    item.IsItemPickedVisible = false;
                    pickToDeliverReq.LineList.Add(item.Line);
                }
                // Core-charge lines that are not NSTK ride along with a picked line that has the
                // same manufacturer, MFG part number, supplier ID and supplier. A charge is added
                // once for each matching selected line, so it can appear in LineList more than
                // once.
                var allcorechargeitems = OrderStatusObj.OdrList.Where(x => x.Description.ToLower().StartsWith("core charge") && x.LineFieldc6.ToUpper() != "NSTK").ToList();
                if (allcorechargeitems.Count > 0)
                {

                    foreach (var selitem in selectedItems)
                    {
                        foreach (var item in allcorechargeitems)
                        {
                            if (selitem.Manufacturer == item.Manufacturer && selitem.MFGPartNo == item.MFGPartNo && selitem.SupplierID == item.SupplierID && selitem.Supplier == item.Supplier)
                            {
                                pickToDeliverReq.LineList.Add(item.Line);
                            }
                        }
                    }
                }
                MakePickToDelivered(pickToDeliverReq);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }
        /// <summary>
        /// Adds checked lines that allow buy-again. If any of them carries a core charge, the user
        /// is asked first.
        /// </summary>
        public async void BuyCheckedLineItemsTapped()
        {
            try
            {
                // A line must be selected and have both IsBuyAgain and IsBuyAgainEnabled set; with
                // no such lines, an empty list still reaches AddItemsToCart through the else
                // branch.
                var SelectedItems = OrderStatusObj.OdrList.Where(items => items.IsSelected == true && items.IsBuyAgain && items.IsBuyAgainEnabled).ToList();
                #region Core charge
                if (SelectedItems.Any(x => x.IsCoreChrg))
                {
                    var res = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CoreChrgMsg, AppResources.Proceed, AppResources.Cancel);
                    if (res == true)
                    {
                        AddItemsToCart(SelectedItems);
                    }
                    else
                    {
                        // On Cancel, core-charge lines are dropped and the rest are still bought.
                        // For example, [A, core A] becomes [A]; if nothing is left, every
                        // selection on the order is cleared instead.
                        SelectedItems = SelectedItems?.Where(x => !x.IsCoreChrg).ToList();
                        if (SelectedItems.Count > 0)
                        {
                            AddItemsToCart(SelectedItems);
                        }
                        else if (SelectedItems.Count == 0)
                        {
                            foreach (var ordstatobj in OrderStatusObj.OdrList)
                            {
                                ordstatobj.IsSelected = false;
                            }
                        }
                    }
                }
                else
                {
                    AddItemsToCart(SelectedItems);
                }
                #endregion
            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion
    }
}
