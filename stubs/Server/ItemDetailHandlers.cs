// Stand-in backend: item details and what the details page does (ItemDetailNew_Page_Load, its tabs, recommended
// items, warehouse stock, alternate parts, alternate images, favourite heart, usage analytics), over the catalogue.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class ItemDetailHandlers
    {
        const string Warehouse = "W999999999";

        static bool Same(string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static string Manufacturer(Data data, Item item)
        {
            return data.FindManufacturer(item.ManufacturerID)?.Name ?? "";
        }

        /// <summary>"qty^location^flag" where the warehouse keeps stock of the item, else blank.</summary>
        static string ActualQty(Offer offer)
        {
            return offer?.Stock ?? "";
        }

        /// <summary>The item's pictures: its own, then the others (uploads included).</summary>
        public static List<string> Pictures(Item item)
        {
            return new[] { item.Image }.Concat(item.Images).Where(i => !string.IsNullOrWhiteSpace(i)).ToList();
        }

        /// <summary>
        /// Parameter: ItemDetailsPageLoadIBO{ItemID, Supplier_id, Manufacture_Part, Manufacture_Name, ...}. The item
        /// as the supplier asked for (else its first) offers it; an item nobody sells comes with no ItemData.
        /// </summary>
        [Method(methodNames.ItemDetailNew_Page_Load)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            Item item = data.FindItem(call.Get("ItemID"))
                ?? data.Items.FirstOrDefault(i => Same(i.MfgPartNumber, call.Get("Manufacture_Part")) && Same(Manufacturer(data, i), call.Get("Manufacture_Name")));
            Offer offer = item?.Offers.FirstOrDefault(o => Same(o.SupplierID, call.Get("Supplier_id"))) ?? item?.Offers.FirstOrDefault();
            var itemData = new List<object>();
            if (offer != null)
            {
                string manufacturer = Manufacturer(data, item);
                itemData.Add(new Dictionary<string, object>
                {
                    ["description"] = item.Description,
                    ["ExtndDesc"] = item.Description,
                    ["clientDesc"] = item.Description,
                    ["manufacturer"] = manufacturer,
                    ["manfPartnumber"] = item.MfgPartNumber,
                    ["customerPartnumber"] = item.ItemID,
                    ["customerPartnumber_CatalogZero"] = item.ItemID,
                    ["clientPartNumber"] = item.ItemID,
                    ["customer_part_number_woprefix"] = item.ItemID,
                    ["supplier_part_number"] = offer.SupplierPartNumber,
                    ["supplierName"] = data.FindSupplier(offer.SupplierID)?.Name ?? "",
                    ["vendor_id"] = offer.SupplierID,
                    ["UOM"] = item.UOM,
                    ["UNSPSC"] = item.UNSPSC,
                    ["AttributeName"] = string.Join("|", item.Attributes.Keys),
                    ["AttributeValue"] = string.Join("|", item.Attributes.Values),
                    ["notInCatalogPrice"] = SessionHandlers.Number(offer.Price),
                    ["min_order_qty"] = offer.MinOrderQty,
                    ["package_qty"] = "1",
                    ["ships_within"] = "",
                    ["CORE_CHARGE"] = offer.CoreCharge == null ? "" : SessionHandlers.Number(offer.CoreCharge.Value),
                    ["variable_pricing"] = "",
                    ["actual_qty"] = ActualQty(offer),
                    ["ThumbImageList"] = Json.Serialize(Pictures(item)),
                    ["alternate_parts"] = "",
                    // vendor,item,manufacturer,part number of each alternate, '|' between them.
                    ["alt_part_number"] = string.Join("|", item.Alternates.Select(data.FindItem).Where(a => a != null && a.Offers.Count > 0)
                        .Select(a => $"{a.Offers[0].SupplierID},{a.ItemID},{Manufacturer(data, a)},{a.MfgPartNumber}")),
                    ["alsoFits"] = Json.Serialize(item.AlsoFits.Select(f => new Dictionary<string, string>
                    {
                        ["ISA_MAKE"] = f.Make, ["ISA_MODEL"] = f.Model, ["Manufacturer"] = manufacturer, ["Mfg_Part_Num"] = item.MfgPartNumber
                    })),
                    ["IsKit"] = item.Kit.Count > 0,
                    ["kit_Items"] = item.Kit.Count == 0 ? "" : Json.Serialize(item.Kit.Select(k => new Dictionary<string, object>
                    {
                        ["SupplierPartNumber"] = k.SupplierPartNumber, ["Core"] = " ", ["SupplierID"] = k.SupplierID,
                        ["MiniumOrderQty"] = SessionHandlers.Number(k.Quantity), ["IsCore"] = false
                    })),
                    // supplier,item,quantity of each part, ';' between them (favourites keep it as supplier~item~qty|...).
                    ["kit_comp"] = string.Join(";", item.Kit.Select(k => $"{k.SupplierID},{KitItem(data, k)?.ItemID},{SessionHandlers.Number(k.Quantity)}")),
                    ["SpecificationsLink"] = "", ["DatasheetLink"] = "", ["InstallationLink"] = "", ["MSDSLink"] = "", ["PartsDiagramLink"] = "", ["CADDrawingLink"] = ""
                });
            }
            return new Dictionary<string, object>
            {
                ["ItemData"] = itemData,
                ["HeaderDetails"] = item == null ? new List<object>() : new List<object>
                {
                    new Dictionary<string, string> { ["IM_NOUN"] = item.Description.Split(',')[0], ["INV_ITEM_GROUP"] = item.Category, ["IM_MODIFIER"] = "", ["INV_ITEM_TYPE"] = item.Kit.Count > 0 ? "KIT" : "STK", ["CATEGORY_ID"] = item.UNSPSC }
                },
                ["ItemCatalogPath"] = new[] { new Dictionary<string, string> { ["ItemCatalogPath"] = item == null ? "" : $"{item.Category} > {item.Description}" } },
                ["QuantityAvail"] = new[] { new Dictionary<string, string> { ["QuantityAvail"] = ActualQty(offer).Split('^')[0] } }
            };
        }

        /// <summary>The item whose offer the kit part is.</summary>
        static Item KitItem(Data data, KitPart part)
        {
            return data.Items.FirstOrDefault(i => i.Offers.Any(o => Same(o.SupplierID, part.SupplierID) && Same(o.SupplierPartNumber, part.SupplierPartNumber)));
        }

        /// <summary>
        /// Parameter: ItemDetSubTabIBO{ItemID, TabName, Session_BUSUNIT, ...}. One tab of the item's site records: ITM
        /// (inventory), ISS (issues to work orders), BIN (bin location), CYCPURC (purchases), CYCTRANS (receipts), from
        /// the warehouse's stock and the site's orders of the item.
        /// </summary>
        [Method(methodNames.ItemDetailNew_gardetraTabStrip_TabClick)]
        public static object TabClick(Call call)
        {
            Data data = call.Data;
            Item item = data.FindItem(call.Get("ItemID")) ?? new Item();
            string unit = call.Get("Session_BUSUNIT") ?? call.User?.BusinessUnit;
            Offer stock = item.Offers.FirstOrDefault(o => o.SupplierID == Warehouse && !string.IsNullOrEmpty(o.Stock));
            Supplier warehouse = data.FindSupplier(Warehouse);
            var lines = data.Orders.Where(o => Same(o.BusinessUnit, unit))
                .SelectMany(o => o.Lines.Where(l => Same(l.ItemID, item.ItemID)).Select(l => (Order: o, Line: l))).ToList();
            var received = lines.Where(x => x.Order.Status == "Delivered").ToList();
            Dictionary<string, string> Employee(Order order)
            {
                User user = data.FindUser(order.UserID);
                return new Dictionary<string, string> { ["EmpID"] = user?.EmployeeID ?? "", ["Name"] = $"{user?.FirstName} {user?.LastName}" };
            }
            string[] stocked = ActualQty(stock).Split('^');
            string[] bin = stocked.ElementAtOrDefault(1)?.Split('-') ?? new string[0];
            string onHand = stocked[0];
            double.TryParse(onHand, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double quantity);
            switch (call.Get("TabName"))
            {
                case "ITM":
                    var inventory = stock == null ? new List<Dictionary<string, string>>() : new List<Dictionary<string, string>>
                    {
                        new Dictionary<string, string>
                        {
                            ["BUSINESS_UNIT"] = unit, ["HAZ_CLASS_CD"] = "", ["INSPECT_CD"] = "N", ["ISA_DRAWING_CODE"] = "", ["ISA_ETAG_CODE"] = "",
                            ["ISA_MACHINE_NO"] = "", ["ISA_PDS_CODE"] = "", ["NO_REPLENISH_FLG"] = "N", ["QTY_MAXIMUM"] = SessionHandlers.Number(quantity * 2),
                            ["QTY_ONHAND"] = onHand, ["REORDER_POINT"] = SessionHandlers.Number(Math.Ceiling(quantity / 2)), ["STD_LEAD"] = "3"
                        }
                    };
                    return new Dictionary<string, object>
                    {
                        ["Table"] = inventory,
                        ["Table1"] = new[] { new Dictionary<string, string> { ["Store_Room"] = Warehouse, ["Store_Room_Description"] = warehouse?.Name ?? "" } },
                        ["Table2"] = inventory,
                        ["Table3"] = new List<object>()
                    };
                case "ISS":
                    return Json.DataSet(received.Select(x => new Dictionary<string, string>(Employee(x.Order))
                    {
                        ["QTY"] = SessionHandlers.Number(x.Line.Quantity), ["TranDate"] = x.Order.OrderDate.ToString("MM/dd/yyyy"), ["Type"] = "ISSUE", ["Work_Order"] = x.Order.WorkOrder ?? ""
                    }));
                case "BIN":
                    return Json.DataSet(stock == null ? new List<object>() : new List<object>
                    {
                        new Dictionary<string, string>
                        {
                            ["BUSINESS_UNIT"] = unit, ["DEFAULT_LOC"] = "Y", ["QTY"] = onHand, ["QTY_AVAILABLE"] = onHand, ["QTY_ON_HAND"] = onHand,
                            ["QTY_RESERVED_NOT_PICKED"] = "0", ["STORAGE_AREA"] = "MAIN", ["STOR_LEVEL_1"] = bin.ElementAtOrDefault(0) ?? "",
                            ["STOR_LEVEL_2"] = bin.ElementAtOrDefault(1) ?? "", ["STOR_LEVEL_3"] = bin.ElementAtOrDefault(2) ?? "",
                            ["STOR_LEVEL_4"] = bin.ElementAtOrDefault(3) ?? "", ["TOTAL_QTY_RESERVED"] = "0", ["UNIT_OF_MEASURE"] = item.UOM
                        }
                    });
                case "CYCPURC":
                    return Json.DataSet(lines.Select(x => new Dictionary<string, string>
                    {
                        ["CANCEL_STATUS"] = x.Order.Status == "Cancelled" ? "X" : "A", ["INV_ITEM_ID"] = item.ItemID, ["LINE_NBR"] = x.Line.LineNo.ToString(),
                        ["NET_RCVD_QTY"] = SessionHandlers.Number(x.Order.Status == "Delivered" ? x.Line.Quantity : 0), ["PO_DT"] = x.Order.OrderDate.ToString("MM/dd/yyyy"),
                        ["PO_ID"] = x.Order.OrderNo, ["QTY_PO"] = SessionHandlers.Number(x.Line.Quantity)
                    }));
                case "CYCTRANS":
                    return new Dictionary<string, object>
                    {
                        ["Table"] = new[] { new Dictionary<string, string> { ["StoreRoom"] = Warehouse, ["StoreRoomDesc"] = warehouse?.Name ?? "" } },
                        ["Table1"] = received.Select(x => new Dictionary<string, string>
                        {
                            ["ORDER_NO"] = x.Order.OrderNo, ["ORDER_INT_LINE_NO"] = x.Line.LineNo.ToString(), ["QTY"] = SessionHandlers.Number(x.Line.Quantity),
                            ["RECEIVER_ID"] = "R" + x.Order.OrderNo, ["RECV_LN_NBR"] = x.Line.LineNo.ToString(), ["TRANSACTION_DATE"] = x.Order.OrderDate.ToString("MM/dd/yyyy"),
                            ["TRANSACTION_GROUP"] = "RECV", ["UNIT_MEASURE_STD"] = x.Line.UOM ?? item.UOM, ["ISA_CUST_PO_LINE"] = x.Line.LineNo.ToString(),
                            ["ISA_WORK_ORDER_NO"] = x.Order.WorkOrder ?? "", ["OPRID1"] = x.Order.UserID, ["OPRID_ENTERED_BY"] = x.Order.UserID
                        }).ToList()
                    };
                default:
                    return Json.DataSet(new List<object>());
            }
        }

        /// <summary>
        /// Parameter: {"itemId": "supplierId"}. Other items of the same category that are sold, as
        /// [{VendorID, ItemID, ShortDesc, ImgURL, MfgPartNum, MfgName}]; blank when there are none.
        /// </summary>
        [Method(methodNames.GetRecommendedItems)]
        public static object RecommendedItems(Call call)
        {
            Data data = call.Data;
            List<Item> asked = call.Parameter.ValueKind == JsonValueKind.Object
                ? call.Parameter.EnumerateObject().Select(p => data.FindItem(p.Name)).Where(i => i != null).ToList() : new List<Item>();
            var items = data.Items.Where(i => i.Offers.Count > 0 && !asked.Contains(i) && asked.Any(a => a.Category == i.Category)).Take(4)
                .Select(i => new Dictionary<string, string>
                {
                    ["VendorID"] = i.Offers[0].SupplierID, ["ItemID"] = i.ItemID, ["ShortDesc"] = i.Description,
                    ["ImgURL"] = Pictures(i).FirstOrDefault() ?? "", ["MfgPartNum"] = i.MfgPartNumber, ["MfgName"] = Manufacturer(data, i)
                }).ToList();
            return items.Count == 0 ? "" : (object)items;
        }

        /// <summary>
        /// Parameter: WarehouseAvailBO{shipto_id, supplier_part_number: [item ids], User_Id}. Each item id with the
        /// company warehouse's "qty^location^" (blank where the warehouse has none), read by position.
        /// </summary>
        [Method(methodNames.GetWarehouseAvailablity)]
        public static object WarehouseAvailability(Call call)
        {
            JsonElement ids = Json.Object(call.Parameter, "supplier_part_number");
            var rows = (ids.ValueKind == JsonValueKind.Array ? ids.EnumerateArray().Select(i => i.ToString()) : Enumerable.Empty<string>())
                .Select(id => new Dictionary<string, string>
                {
                    ["INV_ITEM_ID"] = id,
                    ["ACTUAL_QTY"] = ActualQty(call.Data.FindItem(id)?.Offers.FirstOrDefault(o => o.SupplierID == Warehouse))
                });
            return Json.DataSet(rows);
        }

        /// <summary>
        /// Parameter: SearchBO{ItemIdList: the items not available, ALtPartsList, ...}. The offers of the items that
        /// stand in for them (SearchItemTable), each naming in AlternateItemID ('|' between) the items it replaces.
        /// </summary>
        [Method(methodNames.AlternatePart_PageLoad)]
        public static object AlternatePartPageLoad(Call call)
        {
            Data data = call.Data;
            JsonElement ids = Json.Object(call.Parameter, "ItemIdList");
            List<Item> missing = (ids.ValueKind == JsonValueKind.Array ? ids.EnumerateArray().Select(i => data.FindItem(i.ToString())) : Enumerable.Empty<Item>())
                .Where(i => i != null).ToList();
            var rows = missing.SelectMany(m => m.Alternates).Distinct(StringComparer.OrdinalIgnoreCase).Select(data.FindItem).Where(a => a != null)
                .SelectMany(a => a.Offers.Select(o =>
                {
                    Dictionary<string, string> row = SearchHandlers.Row(data, a, o, data.FindSupplier(o.SupplierID));
                    row["AlternateItemID"] = string.Join("|", missing.Where(m => m.Alternates.Contains(a.ItemID, StringComparer.OrdinalIgnoreCase)).Select(m => m.ItemID));
                    return row;
                })).ToList();
            return new Dictionary<string, object> { ["SearchItemTable"] = rows };
        }

        /// <summary>
        /// Parameter: AlternateItemImageBO{ImageBytes (base64), ImageName, VNDR_ITM_ID, Existing_Img_Url, ...}. The
        /// picture takes the place of the one shown (or joins the item's pictures) from the next load on.
        /// </summary>
        [Method(methodNames.UploadAlternativeItemImage)]
        public static object UploadAlternativeItemImage(Call call)
        {
            Item item = call.Data.FindItem(call.Get("VNDR_ITM_ID"));
            string name = System.IO.Path.GetFileName(call.Get("ImageName") ?? "");
            if (item == null || name == "" || !Convert.TryFromBase64String(call.Get("ImageBytes") ?? "", new byte[(call.Get("ImageBytes") ?? "").Length], out int size) || size == 0)
            {
                return "The image could not be stored.";
            }
            string url = $"https://images.example/uploads/{item.ItemID}/{name}";
            int shown = item.Images.FindIndex(i => Same(i, call.Get("Existing_Img_Url")));
            if (shown >= 0)
            {
                item.Images[shown] = url;
            }
            else if (Same(item.Image, call.Get("Existing_Img_Url")))
            {
                item.Image = url;
            }
            else
            {
                item.Images.Add(url);
            }
            Console.WriteLine($"UploadAlternativeItemImage: {item.ItemID} {url} ({size} bytes)");
            return "Image uploaded successfully";
        }

        /// <summary>Parameter: AppAnalyticsBO{args: [{App: {USER_ID, USER_ACTIVITY, VENDOR_ID, VENDOR_ITEM_ID, ...}}]}. Kept and printed.</summary>
        [Method(methodNames.SendAnalytics)]
        public static object SendAnalytics(Call call)
        {
            JsonElement args = Json.Object(call.Parameter, "args");
            foreach (JsonElement arg in args.ValueKind == JsonValueKind.Array ? args.EnumerateArray() : Enumerable.Empty<JsonElement>())
            {
                JsonElement app = Json.Object(arg, "App");
                if (app.ValueKind == JsonValueKind.Object)
                {
                    var record = app.EnumerateObject().ToDictionary(p => p.Name, p => Json.Text(app, p.Name));
                    call.Data.Analytics.Add(record);
                    Console.WriteLine($"[analytics] {record.GetValueOrDefault("USER_ACTIVITY")} {record.GetValueOrDefault("VENDOR_ID")} {record.GetValueOrDefault("VENDOR_ITEM_ID")}");
                }
            }
            return "Success";
        }

        /// <summary>
        /// Parameter: InsertCatFavItemIBO{Session_USERID, ItemId, SupplierID, YourCat, YourSubCat, YourDesc, ...}. The
        /// item joins the user's favourites (the answer must say "sucessfully", as the app checks).
        /// </summary>
        [Method(methodNames.FavItemMaintenance_InsertFavItem)]
        public static object InsertFavItem(Call call)
        {
            User user = call.Data.FindUser(call.Get("Session_USERID")) ?? call.User;
            string itemId = call.Get("ItemId"), supplierId = call.Get("SupplierID");
            if (user == null || call.Data.FindItem(itemId) == null)
            {
                return Json.DataSet(new[] { new Dictionary<string, string> { ["Message"] = "Invalid or the itemid does not exist", ["ItemID"] = itemId ?? "" } });
            }
            if (user.FavItems.Any(f => Same(f.ItemID, itemId) && Same(f.SupplierID, supplierId)))
            {
                return Json.DataSet(new[] { new Dictionary<string, string> { ["Message"] = "Item already exists in favorites", ["ItemID"] = itemId } });
            }
            user.FavItems.Add(new FavItem { ItemID = itemId, SupplierID = supplierId, Category = call.Get("YourCat")?.Trim(), SubCategory = call.Get("YourSubCat")?.Trim(), Description = call.Get("YourDesc")?.Trim() });
            return new Dictionary<string, object>
            {
                ["Table"] = new[] { new Dictionary<string, string> { ["Message"] = "Item added sucessfully", ["ItemID"] = itemId } },
                ["ImgTable"] = new[] { new Dictionary<string, string> { ["URL"] = "" } }
            };
        }

        /// <summary>
        /// Parameter: a list of DeleteFavItemIBO{ItemId, SupplierId, MFG, MFGpartnum} under payload, favItemRequests,
        /// lstItemsRemoved or DeleteSeap, with the user as userprofileid, userId, session_userid or opr_Id. Those
        /// favourites of the user go.
        /// </summary>
        [Method(methodNames.DeleteMultipleFavItems)]
        public static object DeleteMultipleFavItems(Call call)
        {
            User user = new[] { "userprofileid", "userId", "session_userid", "opr_Id" }.Select(k => call.Data.FindUser(call.Get(k))).FirstOrDefault(u => u != null) ?? call.User;
            JsonElement list = new[] { "payload", "favItemRequests", "lstItemsRemoved", "DeleteSeap" }.Select(k => Json.Object(call.Parameter, k))
                .FirstOrDefault(e => e.ValueKind == JsonValueKind.Array);
            int removed = 0;
            foreach (JsonElement fav in list.ValueKind == JsonValueKind.Array ? list.EnumerateArray() : Enumerable.Empty<JsonElement>())
            {
                removed += user?.FavItems.RemoveAll(f => Same(f.ItemID, Json.Text(fav, "ItemId")) && Same(f.SupplierID, Json.Text(fav, "SupplierId"))) ?? 0;
            }
            return removed > 0 ? $"{removed} favourite item(s) deleted successfully" : "No such favourite item";
        }
    }
}
