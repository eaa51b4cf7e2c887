/*
 * Handles the end of a pick/unpick slider drag on an order line. It builds a pick-to-delivered
 * request for that order and business unit, listing the line plus any matching core charge lines,
 * and passes it to MakePickToDelivered. Any failure is logged and shown to the user as a short
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public partial class OrderStatusViewModel : OrderStatusModel
    {
        private async void pick_unpick_slider_DragCompleted(BaseViewModel item)
        {
            // If the item is not an OrderStatusBO, obj is null and the first member access below
            // throws into the catch block.
            OrderStatusBO obj = item as OrderStatusBO;
            try
            {
                var data = App.Database.GetCurrentUserDetails();
                PickToDeliverReq updatedProductDetail = new PickToDeliverReq()
                {
                    Order_No = obj.OrderNo,
                    Bus_Unit = data.BusinessUnit,
                };
                // The dragged line always comes first, followed by any matched core charge lines.
                updatedProductDetail.LineList = new List<string>();
                updatedProductDetail.LineList.Add(obj.Line);

                //16-02-2022 - To make pick to delivered for both the product and core charge
                var coreChargeObj = OrderStatusObj.OdrList.Where(x =>
                              x.Description.ToLower().StartsWith("core charge") && x.LineFieldc6.ToUpper() != "NSTK").ToList();

                if (coreChargeObj.Count > 0)
                {
                    foreach (var corecharge in coreChargeObj)
                    {
                        // A core charge line is added only when all four fields equal the dragged
                        // line's, so several matching charges are all included.
                        if (obj.Manufacturer == corecharge.Manufacturer && obj.MFGPartNo == corecharge.MFGPartNo && obj.SupplierID == corecharge.SupplierID && obj.Supplier == corecharge.Supplier)
                        {
                            updatedProductDetail.LineList.Add(corecharge.Line);
                        }
                    }
                }
                MakePickToDelivered(updatedProductDetail);
            }
            catch (Exception ex)
            {
                // The full exception text is logged, while the user sees only a generic message.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }
    }
}
