/*
 * Cancels a single order line or a whole order from the order status screen. Both methods ask the
 * user to confirm through Shell alerts, may collect a reason in a CancelReasonPopup, build a
 * CancelReq and send it through MakeCancelRequest. On success they update the in-memory status
 * objects so the screen shows the new state. The response carries the order status as a
 * caret-separated string, and its fields 1, 3 and 4 give the status text, progress image and
 * colour. Exceptions are logged and shown to the user as a short toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NortaTro.Models;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.Common;
using AscendantWare.Xamarin.Essentials.Tools;
using NortaTro.BOs;
using NortaTro.Resources;
using NortaTro.PopupScreens;
using Xamarin.CommunityToolkit.Extensions;
namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        /// <summary>
        /// Because this is async void, callers cannot await it or observe failures, so all errors
        /// are handled in the catch below. Lines in IPR status are refused before any confirmation
        /// is shown.
        /// </summary>
        public async void LineCancel(OrderStatusBO Item)
        {
            try
            {
                if (Item.ISA_LINE_STATUS == "IPR")
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.ItemIPRAlert, AppResources.Ok);
                    return;
                }
                // If the user declines, the method ends without sending any request.
                bool response = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.CancelItem + "?", AppResources.Yes, AppResources.No);
                if (response)
                {
                    string Line = Item.Line;
                    string item = Item.ItemId;
                    string status = (Item.ISA_LINE_STATUS);
                    string SuppId = (Item.SupplierID);
                    string SuppName = Item.Supplier;
                    // The tapped line is always the first entry of ItemList.
                    CancelItem cancelItem = new CancelItem(Line, item, status, SuppId,
                            SuppName, Item.PO_ID, Item.ItemId, Item.Description,
                            Item.Quantity, Item.PO_LINE_NO);
                    // Reason stays empty unless the popup returns non-blank text, and that choice
                    // later decides whether the line shows "Cancelled" or "Pending Cancel".
                    CancelReq cancelReq = new CancelReq()
                    {
                        OrderNoList = new List<string>() { Item.OrderNo },
                        ItemList = new List<CancelItem>() { cancelItem },
                        Reason = "",
                        Name = this.user.FirstName + " " + this.user.LastName
                    };
                    // A reason is only asked for when the line's status is in
                    // StatusViewModel.CancelStatList; otherwise the request goes out with an empty
                    // reason.
                    if (StatusViewModel.CancelStatList.Contains(Item.ISA_LINE_STATUS))
                    {
                        string reason = (string)await Shell.Current.Navigation.ShowPopupAsync(new CancelReasonPopup(new string[] { Item.ItemId }));
                        if (!string.IsNullOrWhiteSpace(reason))
                        {
                            cancelReq.Reason = reason;
                        }
                    }
                    // CorresItems is a deferred query, so each Count() or FirstOrDefault()
                    // re-scans ItemLevelList. It matches rows with the same PO_ID and PO_LINE_NO,
                    // which includes Item itself if Item belongs to that list.
                    IEnumerable<OrderStatusBO> CorresItems = ItemLevelList.Where(x => x.PO_ID == Item.PO_ID && x.PO_LINE_NO == Item.PO_LINE_NO);
                    if (CorresItems.Count() > 0)
                    {
                        OrderStatusBO coreitem = CorresItems.FirstOrDefault();
                        // The extra entry takes line, status, supplier and PO from the matched
                        // row, but item id, description, quantity and PO line number from Item.
                        cancelReq.ItemList.Add(new CancelItem(coreitem.Line, coreitem.ItemId, coreitem.ISA_LINE_STATUS, coreitem.SupplierID, coreitem.Supplier, coreitem.PO_ID, Item.ItemId, Item.Description, Item.Quantity, Item.PO_LINE_NO));
                    }
                    CancelOrderResponseBO result = await MakeCancelRequest(cancelReq);
                    if (result.IsSuccess)
                    {
                        // For example, "x^Cancelled^y^3^#336699" yields the status text
                        // "Cancelled", the image "chain2" and the colour "#336699".
                        string[] ORDER_STATUS = result?.ORD_STATUS.Split('^');
                        int count = ORDER_STATUS.Length;
                        // An empty reason means the cancel took effect at once; a given reason
                        // leaves it awaiting approval.
                        string status1 = string.IsNullOrWhiteSpace(cancelReq.Reason) ? "Cancelled" : "Pending Cancel";
                        Item.IsLineCancelEnabled = false;
                        Item.OrdStatus = status1;
                        
                        Item.Status = status1;
                        // statusBOsInLine is shared state of the partial class and is updated
                        // alongside Item so both views agree.
                        statusBOsInLine.IsLineCancelEnabled = false;
                        statusBOsInLine.OrdStatus = status1;
                        if (StatusViewModel != null && StatusViewModel.objNewOrderStatusBO != null && StatusViewModel.objNewOrderStatusBO.Count > 0)
                        {
                            // The matching summary row is found by both OrderNo and Line.
                            // "Cancelled" maps to the code CNC and "Pending Cancel" to PNC, so
                            // later status checks treat the line as cancelled.
                            NewOrderStatusBO newOrderStatusBO = StatusViewModel.objNewOrderStatusBO.Where(x => x.OrderNo == Item.OrderNo && x.Line == Item.Line).FirstOrDefault();
                            if (newOrderStatusBO != null)
                            {
                                if (Item.OrdStatus == "Cancelled")
                                {
                                    newOrderStatusBO.ISA_LINE_STATUS = "CNC";
                                }
                                else if (Item.OrdStatus == "Pending Cancel")
                                {
                                    newOrderStatusBO.ISA_LINE_STATUS = "PNC";
                                }
                            }
                        }
                        // This re-runs the query against the current contents of ItemLevelList.
                        if (CorresItems.Count() > 0)
                        {
                            OrderStatusBO coreitem = CorresItems.FirstOrDefault();
                            OrderStatusBO core = ItemLevelList.Where(x => x.Line == coreitem.Line).FirstOrDefault();
                            OrderStatusBO core1 = ItemLevelList.Where(x => x.Line == coreitem.Line).FirstOrDefault();
                            // Marks the first ItemLevelList row whose Line equals the matched
                            // row's Line with the same status text as Item.
                            ItemLevelList.Where(x => x.Line == coreitem.Line).FirstOrDefault().Status = status1;
                            ItemLevelList.Where(x => x.Line == coreitem.Line).FirstOrDefault().OrdStatus = status1;
                        }
                        // The order header row is looked up by OrderNo alone, and cancelling the
                        // whole order is disabled after any line is cancelled.
                        NewOrderStatusBO newOrd = StatusViewModel.OrderStatusObj.ItemList.Where(o => o.OrderNo == Item.OrderNo).FirstOrDefault();
                        newOrd.IsOrderCancelEnabled = false;
                        // The colour's R, G and B are weighted with Rec. 709 luma coefficients. A
                        // sum above 0.5 means a light background and picks black text; anything
                        // else, or a missing field 4, gives white.
                        newOrd.TextColor = ORDER_STATUS != null && ORDER_STATUS.Count() > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4])? ((0.2126 * ORDER_STATUS[4].ToColor().R + 0.7152 * ORDER_STATUS[4].ToColor().G + 0.0722 * ORDER_STATUS[4].ToColor().B) > 0.5 ? "Black" : "White") : "White";
                        newOrd.OrdStatus = ORDER_STATUS != null && ORDER_STATUS.Count() > 1 && !string.IsNullOrWhiteSpace(ORDER_STATUS[1]) ? ORDER_STATUS[1] : "Unknown";
                        newOrd.ColorCode = ORDER_STATUS != null && ORDER_STATUS.Count() > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4]) ? ORDER_STATUS[4] : "Gray";
                        // Field 3 is parsed as an integer and reduced by one, so "3" becomes
                        // "chain2". A missing or blank field gives "chain0", and a non-numeric
                        // value throws into the catch.
                        newOrd.StatusImg = ORDER_STATUS != null && ORDER_STATUS.Count() > 3 && !string.IsNullOrWhiteSpace(ORDER_STATUS[3]) ? "chain" + (Convert.ToString(Convert.ToInt32(ORDER_STATUS[3]) - 1)) : "chain0";
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged without rethrowing, and the user only sees a generic toast.
                ExceptionHandling.writeExceptionData(string.Format("Excpetion occurred while canceling item: {0}", e), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Anunknowerroroccurredwhilecancelingitem);
            }

        }
        /// <summary>
        /// Works on the rows of objNewOrderStatusBO that belong to the given order. It proceeds
        /// only if at least one of them still has order cancel enabled.
        /// </summary>
        public async void OrderCanel(NewOrderStatusBO Order)
        {
            List<NewOrderStatusBO> objLstOrderStatusBOs = new List<NewOrderStatusBO>();
            var cancelrequestItem = false;
            try
            {
                objLstOrderStatusBOs = objNewOrderStatusBO.Where(x => x.OrderNo == Order.OrderNo).ToList();
                if (objLstOrderStatusBOs.Where(x => x.IsOrderCancelEnabled == true).Any() && objLstOrderStatusBOs != null && objLstOrderStatusBOs.Count > 0)
                {
                    if (objLstOrderStatusBOs.Any(s => s.ISA_LINE_STATUS == "IPR"))
                    {
                        // When every row is IPR, nothing can be cancelled, so the user is told and
                        // the method stops.
                        if (objLstOrderStatusBOs.Count == objLstOrderStatusBOs.Where(x => x.ISA_LINE_STATUS == "IPR").ToList().Count)
                        {
                            await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.AllItemsIPRAlert + ".", AppResources.Ok);
                            cancelrequestItem = false;
                            return;
                        }
                        string IPRItems = "";
                        foreach (var item in objLstOrderStatusBOs)
                        {
                            // Rows with no ItemId and a LineFieldc6 of NSTK or PCH get the label
                            // "NONCAT -" plus the line. For example, line "2" becomes "NONCAT -2",
                            // which then appears in the IPR list and the request. The change is
                            // written onto the shared row itself.
                            if(string.IsNullOrEmpty(item.ItemId) || string.IsNullOrWhiteSpace(item.ItemId))
                            {
                                if(item.LineFieldc6.ToUpper() == "NSTK" || item.LineFieldc6.ToUpper() == "PCH")
                                {
                                    item.ItemId = "NONCAT -" + item.Line;
                                }
                            }
                            if (item.ISA_LINE_STATUS == "IPR")
                            {
                                // Builds a comma-separated list, e.g. "A1" then "A1, A2".
                                IPRItems = string.IsNullOrWhiteSpace(IPRItems) ? item.ItemId : IPRItems + ", " + item.ItemId;
                            }
                        }
                        var response = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.IPRAlertTxt1 + " " + IPRItems + " " + AppResources.IPRAlertTxt2, AppResources.Yes, AppResources.No);
                        if (response)
                        {
                            // On confirmation, IPR rows are dropped from the list, so they are
                            // neither sent nor updated afterwards.
                            objLstOrderStatusBOs = objLstOrderStatusBOs.Where(x => x.ISA_LINE_STATUS != "IPR").ToList();
                            cancelrequestItem = true;
                        }
                    }
                    else
                    {
                        var response = await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.AreyouSureToCancel, AppResources.Yes, AppResources.No);
                        if (response)
                        {
                            cancelrequestItem = true;
                        }
                    }
                    if (cancelrequestItem)
                    {
                        CancelReq cancelReq = new CancelReq()
                        {
                            OrderNoList = new List<string>() { Order.OrderNo },
                            ItemList = new List<CancelItem>(),
                            Reason = "",
                            Name = this.user.FirstName + " " + this.user.LastName
                        };
                        // The reason popup appears only if some remaining row has one of these ten
                        // statuses, and it shows those rows' item ids.
                        var requestItems = objLstOrderStatusBOs.Where(x => x.ISA_LINE_STATUS == "OPN" || x.ISA_LINE_STATUS == "HLD"
                                                                          || x.ISA_LINE_STATUS == "REQ" || x.ISA_LINE_STATUS == "DNR"
                                                                          || x.ISA_LINE_STATUS == "SNP" || x.ISA_LINE_STATUS == "LSN"
                                                                          || x.ISA_LINE_STATUS == "DNA" || x.ISA_LINE_STATUS == "BPS"
                                                                          || x.ISA_LINE_STATUS == "PRF" || x.ISA_LINE_STATUS == "TRC"); ;
                        if (requestItems.Count() > 0)
                        {
                            string reason = (string)await Shell.Current.Navigation.ShowPopupAsync(new CancelReasonPopup(requestItems.Select(x => x.ItemId).ToArray()));
                            if (!string.IsNullOrWhiteSpace(reason))
                            {
                                cancelReq.Reason = reason;
                            }
                        }
                        // Every remaining row is sent, not only those matched above. Quantity
                        // comes from QTY_REQ and supplier from SUPPLIER_ID.
                        foreach (var item in objLstOrderStatusBOs)
                        {
                            cancelReq.ItemList.Add(new CancelItem(item.Line, item.ItemId, item.ISA_LINE_STATUS, item.SUPPLIER_ID, item.Supplier, item.PO_ID, item.ItemId, item.Description, item.QTY_REQ, item.PO_LINE_NO));
                        }
                        CancelOrderResponseBO result = await MakeCancelRequest(cancelReq);
                        if (result.IsSuccess)
                        {
                            // Disables cancel on the order row passed in, even if that row is not
                            // among the rows updated below.
                            Order.IsOrderCancelEnabled = false;
                            Order.CancelOrder.CanExecute(false);
                            string[] ORDER_STATUS = result?.ORD_STATUS.Split('^');
                            int count = ORDER_STATUS.Length;
                            // Only rows that still allow line cancel are updated, and each one
                            // gets the same order-level status, colour and image from the
                            // response.
                            objLstOrderStatusBOs.Where(x => x.IsLineCancelEnabled == true).ForEach(item =>
                            {
                                item.IsLineCancelEnabled = false;
                                item.IsOrderCancelEnabled = false;
                                item.OrdStatus = item.OrdStatus = ORDER_STATUS != null && count > 1 && !string.IsNullOrWhiteSpace(ORDER_STATUS[1]) ? ORDER_STATUS[1] : "Unknown";
                                item.ColorCode = ORDER_STATUS != null && count > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4]) ? ORDER_STATUS[4] : "Gray";
                                item.StatusImg = ORDER_STATUS != null && count > 3 && !string.IsNullOrWhiteSpace(ORDER_STATUS[3]) ? "chain" + (Convert.ToString(Convert.ToInt32(ORDER_STATUS[3]) - 1)) : "chain0";
                                // Uses the same luminance rule as LineCancel: a weighted sum above
                                // 0.5 gives black text, otherwise white.
                                item.TextColor = ORDER_STATUS != null && count > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4]) ? (0.2126 * ORDER_STATUS[4].ToColor().R + 0.7152 * ORDER_STATUS[4].ToColor().G + 0.0722 * ORDER_STATUS[4].ToColor().B) > 0.5 ? "Black" : "White" : "White";
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // As in LineCancel, the exception is logged and a generic error toast is shown,
                // without rethrowing.
                ExceptionHandling.writeExceptionData(string.Format("Excpetion occured while cancelling an order: {0}", e), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }
    }
}
