/*
 * Handles delimited response strings for this order-status view model. Each handler marks the
 * affected lines in OrderStatusObj.OdrList as delivered and then refreshes the matching order
 * summary row in StatusViewModel.OrderStatusObj.ItemList. In the responses, field 1 is the status
 * text, field 3 a stage number mapped to a chain image, and field 4 a color whose weighted
 * luminance chooses black or white text. The two '^' handlers share one image and text-color
 * mapping. LengthUpdateEvents instead splits on "@@@" and derives the image by subtracting one
 * from the stage.
 */
using AscendantWare.Xamarin.Essentials.Tools;
using Sharpnado.CollectionView;
using System;
using System.Linq;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Models;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Rg.Plugins.Popup.Services;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {

        /// <summary>
        /// Marks the order's line as delivered, and also its core line when order.IsCoreChrg is
        /// set. obj ends up as the last line changed, and its OrderNo selects the summary row to
        /// refresh.
        /// </summary>
        private async void POBUpdateEvent(object s, string response, OrderStatusBO order, OrderStatusBO core)
        {
            OrderStatusBO obj = new OrderStatusBO();

            if (response != null)
            {
                obj = OrderStatusObj.OdrList.Where(x => x.Line == order.Line).FirstOrDefault();
                obj.IsItemPickedVisible = false;
                obj.Status = "Delivered";
                obj.ISA_LINE_STATUS = "DLF";
            }
            if (order.IsCoreChrg)
            {
                obj = OrderStatusObj.OdrList.Where(x => x.Line == core?.Line).FirstOrDefault();
                obj.IsItemPickedVisible = false;
                obj.Status = "Delivered";
                obj.ISA_LINE_STATUS = "DLF";
            }
            var objUI = StatusViewModel.OrderStatusObj.ItemList.Where(x => x.OrderNo == obj.OrderNo).FirstOrDefault();
            // The summary update needs at least five '^' fields because field 4 is read below.
            // With fewer fields the line changes above still stand, but the summary row is left as
            // it was.
            if (objUI == null || response == null || response.Split('^').Length < 5)
                return;
            objUI.OrdStatus = response.Split('^')[1];
            // Stage mapping: 1 or less gives chain0, 2 to 5 give chain1 to chain4, and any other
            // value, such as 6 or 2.5, gives chain6.
            objUI.StatusImg = string.IsNullOrWhiteSpace(response) ? "chain0" : Convert.ToDouble(response.Split('^')[3]) <= 1 ? "chain0" :
               Convert.ToDouble(response.Split('^')[3]) == 2 ? "chain1" :
               Convert.ToDouble(response.Split('^')[3]) == 3 ? "chain2" :
               Convert.ToDouble(response.Split('^')[3]) == 4 ? "chain3" :
               Convert.ToDouble(response.Split('^')[3]) == 5 ? "chain4" : "chain6";
            objUI.ColorCode = string.IsNullOrWhiteSpace(response) ? "gray" : response.Split('^')[4];
            // Weighted luminance of the color: for white (R=G=B=1) the sum is 0.2126+0.7152+0.0722
            // = 1.0, above 0.5, so the text is Black; pure blue sums to 0.0722, so the text is
            // White.
            objUI.TextColor = string.IsNullOrWhiteSpace(response) ? "white" : new double[]{
                 (0.2126 * response.Split('^')[4].ToColor().R),
                 (0.7152 * response.Split('^')[4].ToColor().G),
                 (0.0722 * response.Split('^')[4].ToColor().B)
             }.Sum() > 0.5f ? "Black" : "White";
        }

        /// <summary>
        /// Event Fires When Length Response Recieved 
        /// </summary>
        private async void LengthUpdateEvents(object s, string response, NewOrderStatusBO Order)
        {
            // The item properties are changed on the main thread, and the handler awaits that
            // update.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                string[] ORDER_STATUS = response.Split(new string[] { "@@@" }, StringSplitOptions.None);
                int count = ORDER_STATUS.Length;
               
                // Every summary row with this OrderNo is updated, and cancelling is disabled for
                // both the line and the order.
                StatusViewModel.OrderStatusObj.ItemList.Where(x => x.OrderNo == Order.OrderNo).ToList().ForEach(
                    item =>
                    {
                        item.IsLineCancelEnabled = false;
                        item.IsOrderCancelEnabled = false;
                        // Each field falls back to a default when it is missing or blank, and the
                        // count checks keep the index reads in range.
                        item.OrdStatus = item.OrdStatus = (ORDER_STATUS != null && count > 1 && !string.IsNullOrWhiteSpace(ORDER_STATUS[1])) ? ORDER_STATUS[1] :"Unknown";
                        item.ColorCode = ORDER_STATUS != null && count > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4]) ? ORDER_STATUS[4] : "Gray";
                        // Here the stage is shifted down by one: a field 3 of "3" gives chain2 and
                        // "1" gives chain0. The field must parse as an integer.
                        item.StatusImg = ORDER_STATUS != null && count > 3 && !string.IsNullOrWhiteSpace(ORDER_STATUS[3]) ? "chain" + Convert.ToString(Convert.ToInt32(ORDER_STATUS[3]) - 1) : "chain0";
                        item.TextColor = ORDER_STATUS != null && count > 4 && !string.IsNullOrWhiteSpace(ORDER_STATUS[4]) ? new double[]{
                 (0.2126 * ORDER_STATUS[4].ToString().ToColor().R),
                 (0.7152 * ORDER_STATUS[4].ToString().ToColor().G),
                 (0.0722 * ORDER_STATUS[4].ToString().ToColor().B)
             }.Sum() > 0.5f ? "Black" : "White" : "White";
                    });

            });
        }


        /// <summary>
        /// UPDATE UI LINE STATUS AFTER CONFIRM AS PICKED BUTTON CLICK EVENT
        /// </summary>
        private async void POUpdateEvent(object s, string response, PickToDeliverReq pickToDeliverReq)
        {
            // Empty or blank responses leave all lines and selections untouched.
            if (!string.IsNullOrEmpty(response) && !string.IsNullOrWhiteSpace(response))
            {
                if (response.Contains('^'))
                {
                    OrderStatusBO obj = null;
                    // Every line listed in the request is marked delivered. obj keeps the last
                    // one, whose OrderNo picks the summary row below.
                    foreach (var item in pickToDeliverReq.LineList)
                    {
                        obj = new OrderStatusBO();
                        obj = OrderStatusObj.OdrList.Where(x => x.Line == item).FirstOrDefault();
                        obj.IsItemPickedVisible = false;
                        obj.Status = "Delivered";
                        obj.ISA_LINE_STATUS = "DLF";
                    }
                    var objUI = StatusViewModel.OrderStatusObj.ItemList.Where(x => x.OrderNo == obj.OrderNo).FirstOrDefault();
                    objUI.OrdStatus =response.Split('^')[1];
                    objUI.StatusImg = string.IsNullOrWhiteSpace(response) ? "chain0" : Convert.ToDouble(response.Split('^')[3]) <= 1 ? "chain0" : 
                       Convert.ToDouble(response.Split('^')[3]) == 2 ? "chain1" : 
                       Convert.ToDouble(response.Split('^')[3]) == 3? "chain2" : 
                       Convert.ToDouble(response.Split('^')[3]) == 4 ? "chain3" :
                       Convert.ToDouble(response.Split('^')[3]) == 5 ? "chain4" : "chain6";
                    objUI.ColorCode = string.IsNullOrWhiteSpace(response) ? "gray" : response.Split('^')[4];
                    objUI.TextColor = string.IsNullOrWhiteSpace(response) ? "white" : new double[]{
                 (0.2126 * response.Split('^')[4].ToColor().R),
                 (0.7152 * response.Split('^')[4].ToColor().G),
                 (0.0722 * response.Split('^')[4].ToColor().B)
             }.Sum() > 0.5f ? "Black" : "White";
                    // After the update, selected lines are deselected and their picked control is
                    // hidden.
                    foreach (var Item in OrderStatusObj.OdrList)
                    {
                        if (Item.IsSelected)
                        {
                            Item.IsSelected = false;
                            Item.IsItemPickedVisible = false;
                        }
                    }
                }
                else if (response.ToLower() == "no")
                {
                    // A "no" reply, in any letter case, only clears selections; line statuses and
                    // the summary row stay as they were.
                    foreach (var Item in OrderStatusObj.OdrList)
                    {
                        if (Item.IsSelected)
                        {
                            Item.IsSelected = false;
                        }
                    }
                }
            }

        }


    }
}
