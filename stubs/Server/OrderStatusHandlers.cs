// Stand-in backend: order status and what follows an order (OrderStatus_PageLoad, Retrieve_HeaderData,
// OrderStatus_LineLevelSP, OrderStatus_btnSavePrefs_Click, OrderStatus_PoDetails, OrderStatus_ShipTo, CancelRequest,
// MakePickupToDelivered, GetCoreRetunDetails, CreateShippingLabel, Reprint, Pickup_Vendor), over the data's Orders:
// those of the seed and those placed through Submit. A line without a status of its own has its order's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class OrderStatusHandlers
    {
        /// <summary>Line statuses from an order's first step to its last: code, text, step of the progress chain, colour.</summary>
        static readonly (string Code, string Text, int Step, string Color)[] Statuses =
        {
            ("QTW", "Waiting Requestor Approval", 1, "#F5A623"),
            ("NEW", "New", 1, "#F5A623"),
            ("OPN", "Approved", 2, "#4A90E2"),
            ("PUR", "Ordered", 3, "#4A90E2"),
            ("ASN", "Shipped", 4, "#7ED321"),
            ("RFP", "Ready to Pick Up", 5, "#7ED321"),
            ("DLF", "Delivered", 6, "#417505"),
            ("CNC", "Cancelled", 6, "#808080")
        };

        /// <summary>Statuses whose cancel asks for a reason; statuses that can no longer be cancelled; statuses whose core
        /// can go back; pickup lines that can be marked picked up; lines waiting at the store.</summary>
        const string ReasonNeeded = "QTW,NEW,OPN", NoCancel = "ASN,RFP,DLF,CNC", CoreReturn = "PUR,ASN,DLF", Pickable = "ASN,RFP", ReadyForPickup = "RFP";

        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static (string Code, string Text, int Step, string Color) Status(string code) => Statuses.FirstOrDefault(s => s.Code == code);

        static string LineStatus(Order order, OrderLine line) => line.Status ?? (Statuses.FirstOrDefault(s => Same(s.Text, order.Status)).Code ?? "NEW");

        /// <summary>The order's status: its least advanced line that is not cancelled; cancelled when all are.</summary>
        static string OrderStatus(Order order)
        {
            List<string> open = order.Lines.Select(l => LineStatus(order, l)).Where(c => c != "CNC").ToList();
            return order.Lines.Count == 0 ? LineStatus(order, new OrderLine()) : Statuses.Select(s => s.Code).FirstOrDefault(open.Contains) ?? "CNC";
        }

        /// <summary>ORDER_STATUS: code^text^x^step^colour.</summary>
        static string StatusRecord(string code)
        {
            var status = Status(code);
            return $"{status.Code}^{status.Text}^x^{status.Step}^{status.Color}";
        }

        static Order FindOrder(Data data, string orderNo) => data.Orders.FirstOrDefault(o => Same(o.OrderNo, orderNo));

        static OrderLine FindLine(Order order, string lineNo) => order?.Lines.FirstOrDefault(l => Same(l.LineNo.ToString(Invariant), lineNo));

        static string Description(Data data, OrderLine line) => line.Description ?? data.FindItem(line.ItemID)?.Description ?? line.ItemID;

        static string ShipToName(Data data, Order order) => data.ShipTos.FirstOrDefault(s => Same(s.CustID, order.ShipTo))?.Name ?? order.ShipTo ?? "";

        static string Date(DateTime date) => date.ToString("MM/dd/yyyy", Invariant);

        static string TrackingUrl(Data data, string trackingNumber) => string.IsNullOrEmpty(trackingNumber) ? "" : string.Format(Invariant, data.Config.TrackingUrl, trackingNumber);

        /// <summary>The purchase order of a line once ordered, one per supplier of the order; its PO line is the order line's
        /// number (the app takes lines of the same PO and PO line as belonging together when cancelling).</summary>
        static (string PoId, string PoLine) Po(Order order, OrderLine line)
        {
            string code = LineStatus(order, line);
            List<string> suppliers = order.Lines.Select(l => l.SupplierID).Distinct().ToList();
            return (Status(code).Step < 3 || code == "CNC" ? "" : $"P{order.OrderNo.Substring(1)}{suppliers.IndexOf(line.SupplierID) + 1}", line.LineNo.ToString(Invariant));
        }

        static string Strings(JsonElement element, string name)
        {
            JsonElement list = Json.Object(element, name);
            return list.ValueKind == JsonValueKind.Array ? string.Join(",", list.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.String ? e.GetString() : Json.Text(e, "EmpId") ?? Json.Text(e, "OrderId") ?? Json.Text(e, "LineNo"))) : "";
        }

        static List<string> List(JsonElement element, string name) => Strings(element, name).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();

        /// <summary>Parameter: {UserId, ISA_USER_BUSUNID, ...}. The filter's choices (employees, statuses) and the saved filter.</summary>
        [Method(methodNames.OrderStatus_PageLoad)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            User user = data.FindUser(call.Get("UserId")) ?? call.User;
            return new Dictionary<string, object>
            {
                ["EmpListTable"] = data.Employees.Where(e => Same(e.BusinessUnit, user.BusinessUnit))
                    .Select(e => new Dictionary<string, string> { ["ISA_EMPLOYEE_NAME"] = e.Name, ["EMP_ID"] = e.EmployeeID }).ToList(),
                ["sisterSites"] = new object[0],
                ["hiddenFlag"] = new object[0],
                ["OrderStatusDropDown"] = Statuses.Select(s => new Dictionary<string, string> { ["ORD_STATUS_CODE"] = s.Code, ["ORD_STATUS_DESC"] = s.Text }).ToList(),
                ["SavedPrefTable"] = user.OrderStatusPreference == null ? new object[0] : new object[] { user.OrderStatusPreference },
                ["FlagTable"] = new object[0],
                ["FilterTable"] = Statuses.Select(s => new Dictionary<string, string> { ["MAIN_STATUS"] = s.Text }).ToList()
            };
        }

        /// <summary>
        /// Parameter: HeaderDetaislBO{FromDate, ToDate, SelectedReport, OrderType, sGroupList, UserId, Bus_Unit, SearchContent,
        /// OrdStatus}. One row per line of the site's orders that pass the filter, then the cancel and core return statuses.
        /// </summary>
        [Method(methodNames.Retrieve_HeaderData)]
        public static object HeaderData(Call call)
        {
            Data data = call.Data;
            User user = call.User;
            string search = call.Get("SearchContent");
            string type = call.Get("OrderType") ?? "My";
            List<string> group = List(call.Parameter, "sGroupList");
            string report = call.Get("SelectedReport");
            DateTime today = DateTime.Today;
            DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
            switch (report)
            {
                case "-1": from = new DateTime(today.Year, today.Month, 1).AddMonths(-1); to = from.AddMonths(1).AddDays(-1); break;
                case "0": from = new DateTime(today.Year, today.Month, 1); break;
                case "7": case "15": case "30": case "90": from = today.AddDays(-int.Parse(report, Invariant)); break;
                case "99":
                    from = DateTime.ParseExact(call.Get("FromDate"), "MM/dd/yyyy", Invariant);
                    to = DateTime.ParseExact(call.Get("ToDate"), "MM/dd/yyyy", Invariant);
                    break;
            }
            IEnumerable<Order> orders = data.Orders.Where(o => Same(o.BusinessUnit, call.Get("Bus_Unit") ?? user.BusinessUnit)
                && o.OrderDate.Date >= from && o.OrderDate.Date <= to
                && (string.IsNullOrWhiteSpace(call.Get("OrdStatus")) || Same(Status(OrderStatus(o)).Text, call.Get("OrdStatus"))));
            if (!string.IsNullOrWhiteSpace(search))
            {
                orders = orders.Where(o => new[] { o.OrderNo, o.WorkOrder }.Concat(o.Lines.Select(l => Po(o, l).PoId)).Any(t => t != null && t.Contains(search.Trim(), StringComparison.OrdinalIgnoreCase)));
            }
            else if (type == "My")
            {
                orders = orders.Where(o => Same(o.UserID, user.UserID));
            }
            else if (type == "Group")
            {
                orders = orders.Where(o => group.Contains(data.FindUser(o.UserID)?.EmployeeID));
            }
            else if (type == "Open")
            {
                orders = orders.Where(o => !new[] { "DLF", "CNC" }.Contains(OrderStatus(o)));
            }
            var rows = orders.SelectMany(o => o.Lines.Select(l =>
            {
                Supplier supplier = data.FindSupplier(l.SupplierID) ?? new Supplier { SupplierID = l.SupplierID, Name = l.SupplierID };
                var po = Po(o, l);
                string tracking = l.TrackingNumber ?? "";
                return new Dictionary<string, string>
                {
                    ["ORDER_NO"] = o.OrderNo, ["ISA_WORK_ORDER_NO"] = o.WorkOrder ?? "", ["ISA_INTFC_LN"] = l.LineNo.ToString(Invariant), ["ITEM_ID"] = l.ItemID ?? "",
                    ["INSTALL_STORE"] = ShipToName(data, o), ["ISA_LINE_STATUS"] = LineStatus(o, l), ["OPRID_ENTERED_BY"] = o.UserID, ["ORD_DATE"] = Date(o.OrderDate),
                    ["LINEFIELD"] = data.FindItem(l.ItemID) != null ? "STK" : "NSTK", ["DESCR254"] = Description(data, l), ["SUPPLIER"] = supplier.Name,
                    ["SUPPLIER_ID"] = supplier.SupplierID, ["PO_ID"] = po.PoId, ["USER_CHAR2"] = o.Lines.Any(x => x.Location != null) ? "PU" : "",
                    ["LOCATION2"] = l.Location ?? "", ["SHIPTO_ID"] = ShipToName(data, o), ["PO_LINE_NO"] = po.PoLine, ["QTY_REQ"] = SessionHandlers.Number(l.Quantity),
                    ["SCHED_NBR"] = "1", ["IMAGE_URL"] = data.FindItem(l.ItemID)?.Image ?? "",
                    // Tracking number, ship-via and tracking page are the 10th to 12th fields.
                    ["APOINFO"] = tracking == "" ? "" : ",,,,,,,,," + string.Join(",", tracking, tracking.StartsWith("1Z") ? "UPS" : "FEDEX", TrackingUrl(data, tracking)),
                    ["ORDER_STATUS"] = StatusRecord(OrderStatus(o)), ["HAL_LOCATION"] = "", ["HAL_LOCATION2"] = ""
                };
            })).ToList();
            return new Dictionary<string, object>
            {
                ["Table"] = rows,
                ["Table1"] = new[] { new Dictionary<string, string> { ["CancelBtnRow"] = NoCancel } },
                ["Table2"] = new[] { new Dictionary<string, string> { ["CancelStatusRow"] = ReasonNeeded } },
                ["Table3"] = new[] { new Dictionary<string, string> { ["coreReturnStatus"] = CoreReturn } }
            };
        }

        /// <summary>Parameter: LineDetailsBO{Order_No:[{OrderId}], Bus_Unit}. The lines of these orders, their shipments and the
        /// statuses that block cancel or allow marking picked up.</summary>
        [Method(methodNames.OrderStatus_LineLevelSP)]
        public static object LineLevel(Call call)
        {
            Data data = call.Data;
            List<Order> orders = List(call.Parameter, "Order_No").Select(n => FindOrder(data, n)).Where(o => o != null).ToList();
            var lines = orders.SelectMany(o => o.Lines.Select(l => (Order: o, Line: l))).ToList();
            return new Dictionary<string, object>
            {
                ["Table"] = lines.Select(x => LineRow(data, x.Order, x.Line)).ToList(),
                ["Table1"] = lines.Where(x => x.Line.TrackingNumber != null).Select(x => new Dictionary<string, string>
                {
                    ["TRACKING_NUMBER"] = x.Line.TrackingNumber, ["ORDER_NUMBER"] = x.Order.OrderNo, ["LINE_NO"] = x.Line.LineNo.ToString(Invariant),
                    ["TRACKING_URL"] = TrackingUrl(data, x.Line.TrackingNumber), ["SHIP_DATE"] = Date(x.Order.OrderDate.AddDays(2)),
                    ["SHIP_STATUS"] = Status(LineStatus(x.Order, x.Line)).Text, ["SHIP_QTY"] = SessionHandlers.Number(x.Line.Quantity), ["PO_ID"] = Po(x.Order, x.Line).PoId
                }).ToList(),
                ["Table2"] = new[] { new Dictionary<string, string> { ["CancelBtnRow"] = NoCancel } },
                ["Table3"] = new[] { new Dictionary<string, string> { ["ItmPickedBtnRow"] = Pickable } },
                ["Table4"] = new[] { new Dictionary<string, string> { ["ReadyForPickupBtnRow"] = ReadyForPickup } }
            };
        }

        static Dictionary<string, string> LineRow(Data data, Order order, OrderLine line)
        {
            Item item = data.FindItem(line.ItemID);
            Supplier supplier = data.FindSupplier(line.SupplierID) ?? new Supplier { SupplierID = line.SupplierID, Name = line.SupplierID };
            User user = data.FindUser(order.UserID);
            string code = LineStatus(order, line), name = user == null ? order.UserID : $"{user.FirstName} {user.LastName}", price = SessionHandlers.Number(line.Price);
            return new Dictionary<string, string>
            {
                ["ORDER_NO"] = order.OrderNo, ["LINE_NBR"] = line.LineNo.ToString(Invariant), ["ITEM_ID"] = line.ItemID ?? "", ["INV_ITEM_ID"] = item?.ItemID ?? "",
                ["ISA_LINE_STATUS"] = code, ["LINE_STATUS"] = Status(code).Text, ["LINE_PRIOR"] = "", ["QTY_REQ"] = SessionHandlers.Number(line.Quantity),
                ["QTY_RECEIVED"] = code == "DLF" ? SessionHandlers.Number(line.Quantity) : "0", ["DESCR254"] = Description(data, line), ["IMAGE_URL"] = item?.Image ?? "",
                ["EMPNAME"] = name, ["ENTEREDEMPNAME"] = name, ["ISA_WBS_ELMNT"] = "", ["SHIPTO_ID"] = ShipToName(data, order), ["SUPPLIER"] = supplier.Name,
                ["SUPPLIERID"] = supplier.SupplierID, ["SupplierID"] = supplier.SupplierID, ["NEXT_APPR"] = code == "QTW" ? order.ApproverID ?? "" : "",
                ["LOCATION2"] = line.Location ?? "", ["ISA_MACHINE_NO"] = "", ["OPRID_APPROVED_BY"] = "", ["BUSINESS_UNIT_OM"] = order.BusinessUnit, ["ISA_ASSET_TYPE"] = "",
                ["SUGGESTED_VNDR"] = "", ["REQ_DATE"] = Date(order.OrderDate.AddDays(7)), ["LINE_FIELD_C6"] = item != null ? "STK" : "NSTK", ["MFG_ID"] = item?.ManufacturerID ?? "",
                ["ISA_MFG_FREEFORM"] = data.FindManufacturer(item?.ManufacturerID)?.Name ?? "", ["ISA_SELL_PRICE"] = price, ["MFG_ITM_ID"] = item?.MfgPartNumber ?? "",
                ["ITEM_CAT"] = item?.Category ?? "", ["CURRENCY"] = "USD", ["UNIT_OF_MEASURE"] = line.UOM ?? item?.UOM ?? "", ["PO_ID1"] = Po(order, line).PoId, ["REV_DUE_DT1"] = "",
                ["CANCELLED_PO"] = "", ["SAP_ARTICLE_NO"] = "", ["PURCH_PRICE1"] = price, ["PRICE_VNDR"] = price, ["USER1"] = "", ["Core_ShipDate"] = line.CoreShipDate ?? "",
                ["Core_Track_No"] = line.CoreTrackingNumber ?? "", ["Core_TrackingURL"] = TrackingUrl(data, line.CoreTrackingNumber)
            };
        }

        /// <summary>Parameter: OSSavePreferenceBO{Report, Order_Type, Report_Type, Selected_Site_Bu, OrderStatus, Emplist, ...}.
        /// Kept as the user's SavedPrefTable row, which the next OrderStatus_PageLoad returns.</summary>
        [Method(methodNames.OrderStatus_btnSavePrefs_Click)]
        public static object SavePreference(Call call)
        {
            User user = call.Data.FindUser(call.Get("Session_USERID")) ?? call.User;
            user.OrderStatusPreference = new Dictionary<string, string>
            {
                ["ISA_EMPLOYEE_ID"] = user.UserID, ["ISA_SCREEN_NAME"] = "ORDERSTATUS", ["BUSINESS_UNIT"] = user.BusinessUnit,
                ["ISA_ATTRVAL1"] = call.Get("Report") ?? "X", ["ISA_ATTRVAL3"] = call.Get("Order_Type") ?? "My", ["ISA_ATTRVAL5"] = call.Get("Report_Type") ?? "",
                ["ISA_ATTRVAL6"] = call.Get("Selected_Site_Bu") ?? "", ["ISA_ATTRLBL10"] = call.Get("OrderCategory") ?? "", ["ISA_ATTRVAL11"] = call.Get("OrderStatus") ?? "",
                ["ISA_LIST_EMPL_ID"] = Strings(call.Parameter, "Emplist"), ["LAST_UPDATE_DTTM"] = DateTime.Now.ToString("s", Invariant)
            };
            return "Preferences saved successfully";
        }

        /// <summary>Parameter: {sBunit, PO_ID, OperatorID, BU, SDIEMP}. The purchase order's supplier and lines.</summary>
        [Method(methodNames.OrderStatus_PoDetails)]
        public static object PoDetails(Call call)
        {
            Data data = call.Data;
            string poId = call.Get("PO_ID");
            Order order = data.Orders.FirstOrDefault(o => o.Lines.Any(l => Same(Po(o, l).PoId, poId)));
            if (order == null)
            {
                return new Dictionary<string, string> { ["error description"] = $"Purchase order {poId} is not known." };
            }
            List<OrderLine> lines = order.Lines.Where(l => Same(Po(order, l).PoId, poId)).ToList();
            Supplier supplier = data.FindSupplier(lines[0].SupplierID) ?? new Supplier { SupplierID = lines[0].SupplierID };
            return new Dictionary<string, object>
            {
                ["VenderDetail"] = new[] { new Dictionary<string, string>
                {
                    ["sVendorID"] = supplier.SupplierID, ["sVndrLoc"] = supplier.Location ?? "", ["sAddress"] = $"{supplier.Address1}, {supplier.City}, {supplier.State} {supplier.Postal}",
                    ["lblPOVendorPhoneData"] = supplier.Phone ?? "", ["lblPOVendorAddrSeqData"] = "1", ["lblPOVendorNameData"] = supplier.Name ?? "", ["PackingSlipURL"] = ""
                } },
                ["DetailTable"] = lines.Select(l =>
                {
                    Item item = data.FindItem(l.ItemID);
                    string code = LineStatus(order, l);
                    return new Dictionary<string, object>
                    {
                        ["ORDER_NO"] = order.OrderNo, ["PO_ID"] = poId, ["REQ_LINE_NBR"] = (double)l.LineNo, ["LINE_NBR"] = double.Parse(Po(order, l).PoLine, Invariant),
                        ["SCHED_NBR"] = 1.0, ["QTY_PO"] = l.Quantity, ["QTY_LN_RECVD"] = code == "DLF" ? l.Quantity : 0.0, ["QTY_LN_REJCT"] = 0.0, ["CANCEL_STATUS"] = "A",
                        ["PO_STATUS"] = "D", ["ORIG_DUE_DT"] = Date(order.OrderDate.AddDays(7)), ["DUE_DT"] = Date(order.OrderDate.AddDays(7)),
                        ["req_by_date"] = Date(order.OrderDate.AddDays(7)), ["INV_ITEM_ID"] = item?.ItemID ?? "", ["DESCR254_MIXED"] = Description(data, l),
                        ["MFG_ID"] = data.FindManufacturer(item?.ManufacturerID)?.Name ?? "", ["MFG_ITM_ID"] = item?.MfgPartNumber ?? "", ["ISA_ASN_TRACK_NO"] = l.TrackingNumber ?? "",
                        ["ISA_ASN_SHIP_VIA"] = l.TrackingNumber == null ? "" : l.TrackingNumber.StartsWith("1Z") ? "UPS" : "FEDEX",
                        ["ISA_ASN_SHIP_DT"] = l.TrackingNumber == null ? "" : Date(order.OrderDate.AddDays(2)), ["OPRID_ENTERED_BY"] = order.UserID, ["UOM"] = l.UOM ?? "",
                        ["invoice_id"] = "", ["invoice_amt"] = "", ["invoice_date"] = ""
                    };
                }).ToList(),
                ["POData"] = new object[0],
                ["packingSlip"] = new object[0]
            };
        }

        /// <summary>Parameter: {order_id, Bus_Unit}. The delivery form of the order's shipped lines.</summary>
        [Method(methodNames.OrderStatus_ShipTo)]
        public static object ShippingDocument(Call call)
        {
            Data data = call.Data;
            Order order = FindOrder(data, call.Get("order_id"));
            List<OrderLine> shipped = order?.Lines.Where(l => Pickable.Contains(LineStatus(order, l)) || LineStatus(order, l) == "DLF").ToList() ?? new List<OrderLine>();
            if (shipped.Count == 0)
            {
                return new Dictionary<string, string> { ["error description"] = $"Order {call.Get("order_id")} has not shipped." };
            }
            Supplier supplier = data.FindSupplier(shipped[0].SupplierID) ?? new Supplier { Name = shipped[0].SupplierID };
            bool delivered = shipped.All(l => LineStatus(order, l) == "DLF");
            User user = data.FindUser(order.UserID);
            return new Dictionary<string, object>
            {
                ["TotalData"] = shipped.Select(l => new Dictionary<string, object>
                {
                    ["LOAD_ID"] = "LD" + order.OrderNo.Substring(1), ["SHIPTO_ID"] = ShipToName(data, order), ["ORDER_NO"] = order.OrderNo,
                    ["LOAD_DT"] = order.OrderDate.AddDays(2), ["DELIVERED_DT"] = delivered ? order.OrderDate.AddDays(4) : DateTime.MinValue, ["PACKING_VOLUME"] = 1.0,
                    ["PACKING_WEIGHT"] = l.Quantity, ["CONTAINER_TYPE"] = "BOX", ["SHIP_CNTR_ID"] = l.TrackingNumber ?? order.OrderNo + "-" + l.LineNo, ["NOTES_1000"] = "",
                    ["OPRID_ENTERED_BY"] = order.UserID, ["WORK_ORDER_NUM"] = order.WorkOrder ?? "", ["ISA_TRUCK_ID"] = "", ["DRIVER_ID"] = "", ["ISA_LANE_ID"] = "",
                    ["ISA_STOP_NBR"] = 1.0, ["FRAGILECOUNT"] = 0.0, ["M_ORDER_NO"] = order.OrderNo
                }).ToList(),
                ["ResultanString"] = new[] { new Dictionary<string, object>
                {
                    ["lblShipFromDesc"] = supplier.Name, ["lblShipFromAddr"] = $"{supplier.Address1}<br>{supplier.City}, {supplier.State} {supplier.Postal}",
                    ["lblShipToDesc"] = ShipToName(data, order), ["lblShipToAdd"] = order.ShipTo ?? "", ["getPriority"] = "Standard",
                    ["lblReceiver"] = delivered && user != null ? $"{user.FirstName} {user.LastName}" : "",
                    ["strURLForI0260"] = delivered ? TrackingUrl(data, shipped.Select(l => l.TrackingNumber).FirstOrDefault(t => t != null)) : null
                } }
            };
        }

        /// <summary>Parameter: CancelReq{OrderNoList, ItemList:[{LineNo, ...}], Reason, Name}. The listed lines that can still be
        /// cancelled are; the answer carries the order's new status.</summary>
        [Method(methodNames.CancelRequest)]
        public static object Cancel(Call call)
        {
            Data data = call.Data;
            List<string> lineNos = List(call.Parameter, "ItemList");
            var answer = new List<Dictionary<string, string>>();
            foreach (Order order in List(call.Parameter, "OrderNoList").Select(n => FindOrder(data, n)).Where(o => o != null))
            {
                List<OrderLine> lines = order.Lines.Where(l => lineNos.Contains(l.LineNo.ToString(Invariant)) && !NoCancel.Contains(LineStatus(order, l))).ToList();
                lines.ForEach(l => l.Status = "CNC");
                order.Status = Status(OrderStatus(order)).Text;
                Console.WriteLine($"CancelRequest: {order.OrderNo} lines {string.Join(",", lines.Select(l => l.LineNo))} cancelled by {call.Get("Name")}, reason \"{call.Get("Reason")}\"");
                answer.Add(new Dictionary<string, string> { ["result"] = lines.Count > 0 ? "success" : "not cancelled", ["ORD_STATUS"] = StatusRecord(OrderStatus(order)) });
            }
            return answer;
        }

        /// <summary>Parameter: PickToDeliverReq{LineList, Order_No, Bus_Unit}. Those lines were picked up: delivered. The answer is the
        /// order's new status record, or false.</summary>
        [Method(methodNames.MakePickupToDelivered)]
        public static object PickedUp(Call call)
        {
            Order order = FindOrder(call.Data, call.Get("Order_No"));
            List<OrderLine> lines = List(call.Parameter, "LineList").Select(n => FindLine(order, n)).Where(l => l != null && LineStatus(order, l) != "CNC").ToList();
            if (lines.Count == 0)
            {
                return "false";
            }
            lines.ForEach(l => l.Status = "DLF");
            order.Status = Status(OrderStatus(order)).Text;
            return StatusRecord(OrderStatus(order));
        }

        /// <summary>Parameter: "". The carrier's services and packages for a core return label.</summary>
        [Method(methodNames.GetCoreRetunDetails)]
        public static object CoreReturnDetails(Call call)
        {
            return new Dictionary<string, object>
            {
                ["ServiceType"] = call.Data.ShipServices.Select(s => new Dictionary<string, object>
                {
                    ["SHIP_TYPE_ID"] = "S", ["ISA_CONTAINER_ID"] = s.ServiceID, ["DESCR"] = s.Description, ["CONTAINER_HEIGHT"] = 0.0, ["CONTAINER_LENGTH"] = 0.0,
                    ["CONTAINER_WIDTH"] = 0.0, ["CONTAINER_TYPE"] = "", ["STATUS"] = "A", ["CONTAINER_ID"] = s.ServiceID
                }).ToList(),
                ["PackageType"] = call.Data.ShipPackages.Select(p => new Dictionary<string, object>
                {
                    ["SHIP_TYPE_ID"] = "P", ["PACKAGEID"] = p.PackageID, ["DESCR"] = p.Description,
                    ["DESCR1"] = string.Format(Invariant, "{0} lbs / {1:0} kg", p.MaxWeightLbs, p.MaxWeightLbs * 0.4536), ["WeightValue"] = 0.0
                }).ToList(),
                ["ErrorTable"] = new object[0]
            };
        }

        /// <summary>Parameter: CreateShipmentRequest{requestedShipment{serviceType, packagingType, shipDatestamp,
        /// requestedPackageLineItems[{weight{value}}]}, Order_No, Line_No, ...}. The return label of a core charge line.</summary>
        [Method(methodNames.CreateShippingLabel)]
        public static object CreateShippingLabel(Call call)
        {
            Data data = call.Data;
            Order order = FindOrder(data, call.Get("Order_No"));
            OrderLine line = FindLine(order, call.Get("Line_No"));
            JsonElement shipment = Json.Object(call.Parameter, "requestedShipment");
            ShipPackage package = data.ShipPackages.FirstOrDefault(p => Same(p.PackageID, Json.Text(shipment, "packagingType")));
            JsonElement items = Json.Object(shipment, "requestedPackageLineItems");
            double weight = items.ValueKind == JsonValueKind.Array && items.GetArrayLength() > 0
                ? double.Parse(Json.Text(Json.Object(items[0], "weight"), "value") ?? "0", Invariant) : 0;
            string error = line == null || !Description(data, line).StartsWith("core charge", StringComparison.OrdinalIgnoreCase) ? "This order line has no core to return."
                : line.CoreTrackingNumber != null ? $"A return label was made already: {line.CoreTrackingNumber}."
                : !data.ShipServices.Any(s => Same(s.ServiceID, Json.Text(shipment, "serviceType"))) ? "The service type is not known."
                : package == null || weight <= 0 || weight > package.MaxWeightLbs ? "The package cannot carry this weight."
                : !DateTime.TryParseExact(Json.Text(shipment, "shipDatestamp"), "yyyy-MM-dd", Invariant, DateTimeStyles.None, out _) ? "The ship date is not valid." : null;
            if (error != null)
            {
                return new Dictionary<string, string> { ["trackingNumber"] = "", ["ErrorMsg"] = error, ["trackingURL"] = "", ["ship_Date"] = "" };
            }
            line.CoreTrackingNumber = "79" + order.OrderNo.Substring(1) + line.LineNo.ToString("00", Invariant);
            line.CoreShipDate = Json.Text(shipment, "shipDatestamp");
            Console.WriteLine($"[mail] to {call.Get("User_Email")}: the return label {line.CoreTrackingNumber} of order {order.OrderNo} line {line.LineNo}");
            return new Dictionary<string, string>
            {
                ["trackingNumber"] = line.CoreTrackingNumber, ["ErrorMsg"] = "success", ["trackingURL"] = TrackingUrl(data, line.CoreTrackingNumber), ["ship_Date"] = line.CoreShipDate
            };
        }

        /// <summary>Parameter: CoreReturn_EmailBO{ORDER_NO, LINE_NBR, Track_No, Session_Email, ...}. The label is e-mailed again.</summary>
        [Method(methodNames.Reprint)]
        public static object Reprint(Call call)
        {
            OrderLine line = FindLine(FindOrder(call.Data, call.Get("ORDER_NO")), call.Get("LINE_NBR"));
            if (line?.CoreTrackingNumber == null || !Same(line.CoreTrackingNumber, call.Get("Track_No")))
            {
                return "No return label was found for this line.";
            }
            Console.WriteLine($"[mail] to {call.Get("Session_Email")}: the return label {line.CoreTrackingNumber} again");
            return "success";
        }

        /// <summary>Parameter: "". The pickup branches of the suppliers: NAME1, VENDOR_ID, ADDRESS3 (the vendor location) and address.</summary>
        [Method(methodNames.Pickup_Vendor)]
        public static object PickupVendors(Call call)
        {
            return call.Data.Suppliers.Where(s => s.Pickup).Select(s => new Dictionary<string, object>
            {
                ["NAME1"] = s.Name, ["VENDOR_ID"] = s.SupplierID, ["ADDRESS1"] = s.Address1, ["ADDRESS3"] = s.Location ?? "", ["CITY"] = s.City, ["STATE"] = s.State,
                ["POSTAL"] = s.Postal, ["PHONE"] = s.Phone, ["LATITUDE"] = s.Latitude, ["LONGITUDE"] = s.Longitude
            }).ToList();
        }
    }
}
