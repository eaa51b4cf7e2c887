// Stand-in backend: non-catalog requests (NonCatalog_PageLoad's units, NonCatalog_CheckCatalog_Click, the quick item
// entry's NonCatalog_QuickItemCheck and NonCatalog_getcpdata) over the units and catalogue of seed.json, and the sourced
// non-catalog entry's cart kept on the server (JalvaviaNonCatalog_Page_Load, _SaveNonCatalogEntry, _UpdateLineLevelItem,
// _removecartItem, _submitOrder, which makes an order of it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class NonCatalogHandlers
    {
        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static List<Dictionary<string, string>> Units(Data data) =>
            data.Units.Select(u => new Dictionary<string, string> { ["UNIT_OF_MEASURE"] = u.Code, ["DESCR"] = u.Description }).ToList();

        /// <summary>Parameter: NonCatReqIBO{Session_BUSUNIT, Session_USERID, ...}. The units of measure to choose from
        /// (Data), and FlagData: whether the form shows the unit warning.</summary>
        [Method(methodNames.NonCatalog_PageLoad)]
        public static object PageLoad(Call call)
        {
            return new Dictionary<string, object>
            {
                ["FlagData"] = new[] { new Dictionary<string, string> { ["islblInfo1Visible"] = "false" } },
                ["Data"] = Units(call.Data)
            };
        }

        /// <summary>Parameter: {txtMfgName, txtMfgPartNum}. The catalogue item of that manufacturer and part number
        /// (Table: strcustomerItemID), else "null".</summary>
        [Method(methodNames.NonCatalog_CheckCatalog_Click)]
        public static object CheckCatalog(Call call)
        {
            Data data = call.Data;
            Item item = data.Items.FirstOrDefault(i => Same(i.MfgPartNumber, call.Get("txtMfgPartNum")) && Same(data.FindManufacturer(i.ManufacturerID)?.Name, call.Get("txtMfgName")));
            return item == null ? "null" : Json.DataSet(new[] { new Dictionary<string, string> { ["strcustomerItemID"] = item.ItemID } });
        }

        /// <summary>The catalogue item of an ID typed with or without the site's prefix (W01-100234 or 100234).</summary>
        static Item FindItem(Data data, string itemId, string sitePrefix)
        {
            return data.FindItem(itemId?.Trim()) ?? data.FindItem($"{sitePrefix}-{itemId?.Trim()}");
        }

        /// <summary>Parameter: QuickItemIBO{txtItemID, Session_SITEPREFIX, ...}. [{strCplusitemid, txtItemID, isSucess}] for
        /// a catalogue item; nothing for an ID that is not one.</summary>
        [Method(methodNames.NonCatalog_QuickItemCheck)]
        public static object QuickItemCheck(Call call)
        {
            Item item = FindItem(call.Data, call.Get("txtItemID"), call.Get("Session_SITEPREFIX"));
            return item == null ? "" : new[] { new Dictionary<string, object> { ["strCplusitemid"] = item.ItemID, ["txtItemID"] = item.ItemID, ["isSucess"] = true } };
        }

        /// <summary>Parameter: GetQuickItemDataIBO{itemid, cpitemid, ...}. The item (Table: lblItemID, lblItemdescr, lblitemmfg,
        /// lblitemmfgid, lblUOM, txtQOH, the stock of the company warehouse; decPrice and SUPPLIER_ID, of its cheapest
        /// offer); no row for an item that is not there.</summary>
        [Method(methodNames.NonCatalog_getcpdata)]
        public static object ItemData(Call call)
        {
            Data data = call.Data;
            Item item = data.FindItem(call.Get("cpitemid")) ?? data.FindItem(call.Get("itemid"));
            Offer offer = item?.Offers.OrderBy(o => o.Price).FirstOrDefault();
            var rows = item == null ? new List<Dictionary<string, string>>() : new List<Dictionary<string, string>>
            {
                new Dictionary<string, string>
                {
                    ["lblItemID"] = item.ItemID, ["lblItemdescr"] = item.Description, ["lblitemmfg"] = data.FindManufacturer(item.ManufacturerID)?.Name ?? "",
                    ["lblitemmfgid"] = item.MfgPartNumber, ["lblUOM"] = item.UOM,
                    ["txtQOH"] = item.Offers.Sum(o => double.TryParse((o.Stock ?? "").Split('^')[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double q) ? q : 0).ToString(CultureInfo.InvariantCulture),
                    ["decPrice"] = offer?.Price.ToString("0.00", CultureInfo.InvariantCulture) ?? "", ["SUPPLIER_ID"] = offer?.SupplierID ?? ""
                }
            };
            return Json.DataSet(rows);
        }

        static User Requester(Call call) => call.Data.FindUser(call.Get("Session_USERID") ?? call.Get("userID")) ?? call.User;

        /// <summary>WalLineItemResponseBO: the user's sourced non-catalog cart (CartItems) and the units (UOM).</summary>
        static object Cart(Data data, User user)
        {
            return new Dictionary<string, object>
            {
                ["CartItems"] = data.NonCatalogLines.Where(l => Same(l.UserID, user?.UserID)).Select(l => new Dictionary<string, object>
                {
                    ["INV_ITEM_ID"] = l.ItemID, ["ISA_UNIQ_NBR"] = (double)l.UniqNum, ["IMAGE_NAME"] = "", ["MANUFACTURER"] = l.Manufacturer,
                    ["CLIENT_MFG_PART"] = l.MfgPartNumber, ["DESCR254"] = l.Description, ["UNIT_OF_MEASURE"] = l.UOM,
                    ["QUANTITY"] = l.Quantity.ToString(CultureInfo.InvariantCulture), ["PRIORITY"] = l.Priority ?? " ", ["Session_USERID"] = l.UserID,
                    ["ISA_USER_DEFINED_2"] = l.Supplier, ["SUPPLIER_PART_NUM"] = l.SupplierPartNumber, ["FILE_PATH"] = l.Files ?? ""
                }).ToList(),
                ["UOM"] = Units(data),
                ["ImageFilePaths"] = new List<object>()
            };
        }

        /// <summary>Parameter: {Session_USERID, Session_BU, ...}. The user's cart.</summary>
        [Method(methodNames.JalvaviaNonCatalog_Page_Load)]
        public static object SourcedPageLoad(Call call)
        {
            return Cart(call.Data, Requester(call));
        }

        /// <summary>Parameter: AddNonCatalogEntryBO{txtDesc, txtMfgName, txtMfgPartNum, DropUOM, txtQty, Session_USERID,
        /// txtSuppPartNum, txtSupplier, filePath ("|path|path" of uploaded files, or " ")}. Adds the line; the whole cart.</summary>
        [Method(methodNames.JalvaviaNonCatalog_SaveNonCatalogEntry)]
        public static object SaveEntry(Call call)
        {
            Data data = call.Data;
            User user = Requester(call);
            int number = data.NonCatalogLines.Select(l => l.UniqNum).DefaultIfEmpty(100000).Max() + 1;
            data.NonCatalogLines.Add(new NonCatalogLine
            {
                UniqNum = number, UserID = user?.UserID, ItemID = "NONCAT-" + number, Description = call.Get("txtDesc")?.Trim(),
                Manufacturer = call.Get("txtMfgName")?.Trim(), MfgPartNumber = call.Get("txtMfgPartNum")?.Trim(), UOM = call.Get("DropUOM"),
                Quantity = double.Parse(call.Get("txtQty"), CultureInfo.InvariantCulture), Priority = " ", Supplier = call.Get("txtSupplier")?.Trim(),
                SupplierPartNumber = call.Get("txtSuppPartNum")?.Trim(), Files = (call.Get("filePath") ?? "").Trim().Trim('|')
            });
            return Cart(data, user);
        }

        static NonCatalogLine FindLine(Call call, User user) => call.Data.NonCatalogLines.FirstOrDefault(l => Same(l.UserID, user?.UserID)
            && Same(l.UniqNum.ToString(CultureInfo.InvariantCulture), call.Get("LineNum")) && Same(l.ItemID, call.Get("ItemID")));

        /// <summary>Parameter: updateLineItemDetailsBO{userID, fldToUpdate (QUANTITY or PRIORITY), ItemID, LineNum, newValue}.</summary>
        [Method(methodNames.JalvaviaNonCatalog_UpdateLineLevelItem)]
        public static object UpdateLine(Call call)
        {
            NonCatalogLine line = FindLine(call, Requester(call));
            if (line == null)
            {
                return "false";
            }
            if (Same(call.Get("fldToUpdate"), "QUANTITY"))
            {
                line.Quantity = double.Parse(call.Get("newValue"), CultureInfo.InvariantCulture);
            }
            else if (Same(call.Get("fldToUpdate"), "PRIORITY"))
            {
                line.Priority = call.Get("newValue");
            }
            return "true";
        }

        /// <summary>Parameter: {userBU, userID, ItemID, LineNum, DeleteFlag}: with DeleteFlag, the line; without, the whole
        /// cart. "true" once removed.</summary>
        [Method(methodNames.JalvaviaNonCatalog_removecartItem)]
        public static object RemoveLines(Call call)
        {
            User user = Requester(call);
            int removed = call.Get("DeleteFlag") == "true" ? (call.Data.NonCatalogLines.Remove(FindLine(call, user)) ? 1 : 0)
                : call.Data.NonCatalogLines.RemoveAll(l => Same(l.UserID, user?.UserID));
            return removed > 0 ? "true" : "false";
        }

        /// <summary>
        /// Parameter: {CurrentOrderDetails: OrderDetailsBO (WorkOrder, ShipTo, IsPriority, ...; its lines are the server's
        /// cart), user: UserProfileTable}. Makes a new order (the site's order prefix and the next number) of the user's
        /// cart, which is emptied: "Order placed: number"; with an empty cart, no order.
        /// </summary>
        [Method(methodNames.JalvaviaNonCatalog_submitOrder)]
        public static object Submit(Call call)
        {
            Data data = call.Data;
            var order = Json.Object(call.Parameter, "CurrentOrderDetails");
            User user = data.FindUser(Json.Text(Json.Object(call.Parameter, "user"), "UserID")) ?? call.User;
            List<NonCatalogLine> lines = data.NonCatalogLines.Where(l => Same(l.UserID, user?.UserID)).ToList();
            if (lines.Count == 0)
            {
                return "The cart is empty";
            }
            string prefix = user.Session.GetValueOrDefault("Session_ORDERPREFIX") ?? data.FindSite(user.BusinessUnit)?.Session.GetValueOrDefault("Session_ORDERPREFIX") ?? "";
            long next = data.Orders.Where(o => o.OrderNo.StartsWith(prefix) && long.TryParse(o.OrderNo.Substring(prefix.Length), out _))
                .Select(o => long.Parse(o.OrderNo.Substring(prefix.Length))).DefaultIfEmpty(0).Max() + 1;
            var placed = new Order
            {
                OrderNo = prefix + next.ToString("000000", CultureInfo.InvariantCulture), UserID = user.UserID, BusinessUnit = user.BusinessUnit,
                ShipTo = Json.Text(order, "ShipTo"), WorkOrder = Json.Text(order, "WorkOrder"), Status = "New", OrderDate = DateTime.Now,
                Lines = lines.Select((l, i) => new OrderLine { LineNo = i + 1, ItemID = l.ItemID, SupplierID = "", Quantity = l.Quantity, UOM = l.UOM, Description = l.Description }).ToList()
            };
            data.Orders.Add(placed);
            data.NonCatalogLines.RemoveAll(lines.Contains);
            return "Order placed: " + placed.OrderNo;
        }
    }
}
