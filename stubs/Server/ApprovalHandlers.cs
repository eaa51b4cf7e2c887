// Stand-in backend: the approval calls of OrderListViewModel and ItemListViewModel (order approval and requestor
// approval: the orders waiting for the signed-in approver, their lines, approve or decline an order or lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class ApprovalHandlers
    {
        const string WaitingRequestor = "Waiting Requestor Approval";
        const string WaitingOrder = "Waiting Order Approval";

        /// <summary>Parameter: OrderApprovalBO. The orders waiting for this approver's order approval.</summary>
        [Method(methodNames.OrderApproval_PageLoad)]
        public static object OrderApprovalPageLoad(Call call)
        {
            User approver = call.User;
            return new Dictionary<string, object>
            {
                ["FlagData"] = new[] { new Dictionary<string, string> { ["Session_USERID"] = approver.UserID, ["Session_BUSUNIT"] = approver.BusinessUnit } },
                ["OrderApprovalData"] = Waiting(call.Data, approver, WaitingOrder).Select(o => new Dictionary<string, object>
                {
                    ["ADD_DTTM"] = o.OrderDate,
                    ["ADD_DT"] = o.OrderDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                    ["ORDER_NO"] = o.OrderNo,
                    ["OPRID_ENTERED_BY"] = o.UserID,
                    ["ISA_WORK_ORDER_NO"] = o.WorkOrder,
                    ["DESCR"] = call.Data.FindItem(o.Lines.First().ItemID)?.Description,
                    ["EMPNAME"] = Name(call.Data.FindUser(o.UserID)),
                    ["CURRENT_APPR_ID"] = approver.UserID,
                    ["CURRENT_APPR_NAME"] = Name(approver),
                    ["BUSINESS_UNIT"] = o.BusinessUnit,
                    ["Ordertotal"] = Total(o.Lines),
                    ["Approvaltotal"] = Total(o.Lines.Where(l => l.Approval == null))
                }).ToList()
            };
        }

        /// <summary>Parameter: WaitingReqAppIBO. The orders waiting for this approver's requestor approval.</summary>
        [Method(methodNames.RequestorApproval_PageLoad)]
        public static object RequestorApprovalPageLoad(Call call)
        {
            User approver = call.User;
            List<Order> orders = Waiting(call.Data, approver, WaitingRequestor);
            return new Dictionary<string, object>
            {
                ["flagdt"] = new[] { new Dictionary<string, string> { ["blockApproval"] = "N" } },
                ["WaitReqApprovalDt"] = orders.Select(o => new Dictionary<string, object>
                {
                    ["ORDER_NO"] = o.OrderNo,
                    ["EMPID"] = call.Data.FindUser(o.UserID)?.EmployeeID,
                    ["EMPNAME"] = Name(call.Data.FindUser(o.UserID)),
                    ["ADD_DT"] = o.OrderDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                    ["ADD_DTTM"] = o.OrderDate,
                    ["CURRENT_APPR_ID"] = approver.UserID,
                    ["CURRENT_APPR_NAME"] = Name(approver),
                    ["WRK_ORDR_NUM"] = o.WorkOrder,
                    ["LINE_FIELD_C6"] = ""
                }).ToList(),
                ["totalCount"] = new[] { new Dictionary<string, double> { ["TOTAL_COUNT"] = orders.Count } }
            };
        }

        /// <summary>Parameter: OrderApprovalLineBO{Order_No:[{OrderId}], Approver_Type, ...}. The lines still waiting.</summary>
        [Method(methodNames.OrderApprovalLine_PageLoad)]
        public static object LinePageLoad(Call call)
        {
            Order order = Find(call.Data, call.User, OrderNumbers(call).FirstOrDefault());
            return new Dictionary<string, object>
            {
                ["OrderApprovalLineData"] = (order?.Lines.Where(l => l.Approval == null) ?? Enumerable.Empty<OrderLine>()).Select(l =>
                {
                    Item item = call.Data.FindItem(l.ItemID) ?? new Item();
                    User requester = call.Data.FindUser(order.UserID);
                    return new Dictionary<string, object>
                    {
                        ["IS_DELETED"] = "N",
                        ["BUSINESS_UNIT_OM"] = order.BusinessUnit,
                        ["ISA_INTFC_LN"] = (double)l.LineNo,
                        ["ORDER_NO"] = order.OrderNo,
                        ["ISA_EMPLOYEE_ID"] = requester?.EmployeeID,
                        ["ISA_CUST_CHARGE_CD"] = "",
                        ["INV_ITEM_ID"] = l.ItemID,
                        ["DESCR254"] = item.Description,
                        ["ISA_MFG_FREEFORM"] = call.Data.FindManufacturer(item.ManufacturerID)?.Name,
                        ["MFG_ITM_ID"] = item.MfgPartNumber,
                        ["ITM_ID_VNDR"] = item.Offers.FirstOrDefault(o => o.SupplierID == l.SupplierID)?.SupplierPartNumber,
                        ["UNIT_OF_MEASURE"] = l.UOM,
                        ["QTY_REQ_ORIG"] = l.Quantity,
                        ["NET_UNIT_PRICE"] = l.Price,
                        ["ITEM_BASE_PRICE"] = l.Price,
                        ["SupplierName"] = call.Data.FindSupplier(l.SupplierID)?.Name
                    };
                }).ToList()
            };
        }

        /// <summary>Parameter: {Session_BUSUNIT, Session_USERID}. The reasons a decline may give.</summary>
        [Method(methodNames.RequestorApproval_DeclineReason)]
        public static object DeclineReasons(Call call)
        {
            return call.Data.Config.DeclineReasons;
        }

        /// <summary>Parameter: OrderApprovalLineBO{Order_No:[{OrderId}], ...}. Approves the whole orders.</summary>
        [Method(methodNames.OrderApproval_ApproveHeaderOrder)]
        public static object ApproveOrders(Call call)
        {
            return Decide(call, WaitingOrder, true, false);
        }

        /// <summary>Parameter: {Order_No:[{OrderId}], BU, Approver, DeclineReason, Comments}. Declines the whole orders.</summary>
        [Method(methodNames.OrderApproval_DeclineHeaderOrder)]
        public static object DeclineOrders(Call call)
        {
            return Decide(call, WaitingOrder, false, false);
        }

        /// <summary>Parameter: {Approve, NumberOrder, LineNo, DeclineReason, Comments, ItemDetails:[{ORDER_NO, LINE_NBR}], BU, Approver}.</summary>
        [Method(methodNames.ApproveOrDeclineOrder)]
        public static object ApproveOrDeclineLines(Call call)
        {
            return Decide(call, WaitingOrder, call.Get("Approve") == "true", true);
        }

        /// <summary>Parameter: {Order_No:[{OrderId}], ...} from the list, or DeclineReasonBO from an order's lines.</summary>
        [Method(methodNames.RequestorApproval_ApproveClickEvent)]
        public static object RequestorApproveOrders(Call call)
        {
            return Decide(call, WaitingRequestor, true, false);
        }

        /// <summary>Parameter: DeclineReasonBO{DeclineReason, Comments, NumberOrder, ItemDetails}.</summary>
        [Method(methodNames.RequestorApproval_DeclineClickEvent)]
        public static object RequestorDeclineOrders(Call call)
        {
            return Decide(call, WaitingRequestor, false, false);
        }

        [Method(methodNames.RequestorApproval_ApproveSingleLineClickEvent)]
        public static object RequestorApproveLines(Call call)
        {
            return Decide(call, WaitingRequestor, true, true);
        }

        [Method(methodNames.RequestorApproval_DeclineSingleLineClickEvent)]
        public static object RequestorDeclineLines(Call call)
        {
            return Decide(call, WaitingRequestor, false, true);
        }

        /// <summary>
        /// Approves or declines the named orders (or only the named lines) that wait for this approver in this
        /// approval; a decline needs one of the reasons offered. An order whose lines are all decided is Approved if
        /// any line is, else Cancelled.
        /// </summary>
        static object Decide(Call call, string waiting, bool approve, bool linesOnly)
        {
            string reason = call.Get("DeclineReason");
            if (!approve && !call.Data.Config.DeclineReasons.Contains(reason))
            {
                return "A decline needs one of the reasons offered.";
            }
            List<(string Order, string Line)> lines = LineNumbers(call);
            List<Order> orders = OrderNumbers(call).Select(n => Find(call.Data, call.User, n)).ToList();
            if (orders.Count == 0 || orders.Any(o => o == null || o.Status != waiting))
            {
                return "The order is not waiting for your approval.";
            }
            foreach (Order order in orders)
            {
                foreach (OrderLine line in order.Lines.Where(l => l.Approval == null
                    && (!linesOnly || lines.Contains((order.OrderNo, l.LineNo.ToString(CultureInfo.InvariantCulture))))))
                {
                    line.Approval = approve ? "Approved" : "Declined";
                    line.DeclineReason = approve ? null : reason;
                    line.DeclineComments = approve ? null : call.Get("Comments");
                    // A declined line shows as cancelled on the order's status (OrderStatusHandlers' line code).
                    line.Status = approve ? line.Status : "CNC";
                }
                if (order.Lines.All(l => l.Approval != null))
                {
                    order.Status = order.Lines.Any(l => l.Approval == "Approved") ? "Approved" : "Cancelled";
                }
            }
            string numbers = string.Join(", ", orders.Select(o => o.OrderNo));
            return $"{numbers} {(approve ? "approved" : "declined")} successfully";
        }

        /// <summary>The orders waiting in this approval for this approver, oldest first.</summary>
        static List<Order> Waiting(Data data, User approver, string waiting)
        {
            return data.Orders.Where(o => o.Status == waiting && string.Equals(o.ApproverID, approver.UserID, StringComparison.OrdinalIgnoreCase))
                .OrderBy(o => o.OrderDate).ToList();
        }

        /// <summary>An order waiting for this approver, by number.</summary>
        static Order Find(Data data, User approver, string orderNo)
        {
            return data.Orders.FirstOrDefault(o => string.Equals(o.OrderNo, orderNo?.Trim(), StringComparison.OrdinalIgnoreCase)
                && string.Equals(o.ApproverID, approver.UserID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The order numbers of Order_No[].OrderId, NumberOrder (comma-separated) or ItemDetails[].ORDER_NO.</summary>
        static List<string> OrderNumbers(Call call)
        {
            IEnumerable<string> numbers = Array(call.Parameter, "Order_No").Select(o => Json.Text(o, "OrderId"))
                .Concat((call.Get("NumberOrder") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                .Concat(LineNumbers(call).Select(l => l.Order));
            return numbers.Where(n => !string.IsNullOrWhiteSpace(n)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The lines of ItemDetails[] {ORDER_NO, LINE_NBR}.</summary>
        static List<(string Order, string Line)> LineNumbers(Call call)
        {
            return Array(call.Parameter, "ItemDetails").Select(d => (Json.Text(d, "ORDER_NO"), Json.Text(d, "LINE_NBR"))).ToList();
        }

        static IEnumerable<JsonElement> Array(JsonElement parent, string name)
        {
            JsonElement array = Json.Object(parent, name);
            return array.ValueKind == JsonValueKind.Array ? array.EnumerateArray().ToList() : Enumerable.Empty<JsonElement>();
        }

        static string Name(User user)
        {
            return user == null ? "" : $"{user.FirstName} {user.LastName}";
        }

        static string Total(IEnumerable<OrderLine> lines)
        {
            return lines.Sum(l => l.Quantity * l.Price).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
