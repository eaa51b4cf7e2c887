// Stand-in backend: the outside sites the app opens (PassThroughAuthe_PassAutheInitialize, the help desk's
// incident page with the user signed in through).
using System;
using System.Collections.Generic;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class LinkHandlers
    {
        /// <summary>
        /// Parameter: PassThroughAuthe{UserID, UserBu, EmailID, OrderNumber, WorkOrder, customFields, HomepageRequest}.
        /// The help desk's new-incident address for the calling user, with the order it is about (none from the home
        /// page); "" for an order that is not the user's. The app unwraps the answer twice.
        /// </summary>
        [Method(methodNames.PassThroughAuthe_PassAutheInitialize)]
        public static object PassAutheInitialize(Call call)
        {
            User user = call.User;
            string orderNo = call.Get("OrderNumber") ?? "";
            Order order = call.Data.Orders.FirstOrDefault(o => o.OrderNo == orderNo);
            string url = "";
            if (orderNo == "" || (order != null && string.Equals(order.BusinessUnit, user.BusinessUnit, StringComparison.OrdinalIgnoreCase)))
            {
                Dictionary<string, string> query = new Dictionary<string, string>
                {
                    ["user"] = user.UserID,
                    ["bu"] = user.BusinessUnit,
                    ["email"] = call.Get("EmailID") ?? user.Email,
                    ["order_number"] = orderNo,
                    ["workorder"] = call.Get("WorkOrder") ?? order?.WorkOrder ?? ""
                };
                url = call.Data.Config.HelpDeskUrl + "?" + string.Join("&", query.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value)));
            }
            return Json.Serialize(url);
        }
    }
}
