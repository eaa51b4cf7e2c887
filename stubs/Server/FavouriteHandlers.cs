// Stand-in backend: the favourites. Favourite items (FavItemMaintenance_PageLoad, _UpdateFavItem,
// _DeleteFavItem, AddNonCatalogFavItem, ShareFavItem) are each user's FavItems; favourite orders (FavOrder_Pageload,
// FavOrder_RemoveFavOrder, UpdateFavorder, DeleteMultipleFavorder, ShareFavOrder) are the Orders that carry a
// FavCategory, as the home page's FavOrder_Category reads them, their FAV_ORDER_ID the order's place in Orders;
// favourite pages (Menu_InsertFavPage, Menu_DeleteFavPage, GetFavPageData) are each user's FavPages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class FavouriteHandlers
    {
        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static IEnumerable<JsonElement> List(JsonElement parent, string name)
        {
            JsonElement list = Json.Object(parent, name);
            return list.ValueKind == JsonValueKind.Array ? list.EnumerateArray() : Enumerable.Empty<JsonElement>();
        }

        /// <summary>The address a picture sent as base64 is kept at; null when the bytes are not a picture's.</summary>
        static string Picture(string folder, string base64, string fileName)
        {
            string name = System.IO.Path.GetFileName(fileName ?? "");
            if (string.IsNullOrWhiteSpace(base64) || name == "" || !Convert.TryFromBase64String(base64, new byte[base64.Length], out int size) || size == 0)
            {
                return null;
            }
            Console.WriteLine($"favourite picture: {folder}/{name} ({size} bytes)");
            return $"https://images.example/favourites/{folder}/{name}";
        }

        /// <summary>Parameter: FavItemIBO{SessionUserid, SearchText, ...}. The user's favourite items (those holding the text).</summary>
        [Method(methodNames.FavItemMaintenance_PageLoad)]
        public static object FavItemPageLoad(Call call)
        {
            User user = call.Data.FindUser(call.Get("SessionUserid")) ?? call.User;
            string text = call.Get("SearchText")?.Trim() ?? "";
            var rows = (user?.FavItems ?? new List<FavItem>()).Select(f => SessionHandlers.FavItemRow(call.Data, f))
                .Where(r => text == "" || r.Values.Any(v => v.Contains(text, StringComparison.OrdinalIgnoreCase)));
            return Json.DataSet(rows);
        }

        /// <summary>
        /// Parameter: UpdateFavItemIBO{Session_USERID, ItemId, SupplierId, yourCat, yourSubCat, yourDec, ImgByteCode,
        /// FileNameCode}. The favourite takes the new category, description and picture: [{Result, ImageUrl}].
        /// </summary>
        [Method(methodNames.FavItemMaintenance_UpdateFavItem)]
        public static object UpdateFavItem(Call call)
        {
            User user = call.Data.FindUser(call.Get("Session_USERID")) ?? call.User;
            FavItem favourite = user?.FavItems.FirstOrDefault(f => Same(f.ItemID, call.Get("ItemId")) && Same(f.SupplierID, call.Get("SupplierId")));
            if (favourite == null)
            {
                return new[] { new Dictionary<string, string> { ["Result"] = "False", ["ImageUrl"] = "" } };
            }
            favourite.Category = call.Get("yourCat")?.Trim();
            favourite.SubCategory = call.Get("yourSubCat")?.Trim();
            favourite.Description = call.Get("yourDec")?.Trim();
            string picture = Picture(user.UserID, call.Get("ImgByteCode"), call.Get("FileNameCode"));
            favourite.Image = picture ?? favourite.Image;
            return new[] { new Dictionary<string, string> { ["Result"] = "True", ["ImageUrl"] = picture ?? "" } };
        }

        /// <summary>Parameter: DeleteFavItemIBO{Session_USERID, ItemId, SupplierId, ...}. The favourite goes ("True").</summary>
        [Method(methodNames.FavItemMaintenance_DeleteFavItem)]
        public static object DeleteFavItem(Call call)
        {
            User user = call.Data.FindUser(call.Get("Session_USERID")) ?? call.User;
            int removed = user?.FavItems.RemoveAll(f => Same(f.ItemID, call.Get("ItemId")) && Same(f.SupplierID, call.Get("SupplierId"))) ?? 0;
            return removed > 0 ? "True" : "False";
        }

        /// <summary>
        /// Parameter: InsertNonCatFavItemIBO{Session_UserID, YourCat, YourSubCat, YourDesc, Item_Description, Item_MFG,
        /// MFG_PartNumber, img_name, UOM, supplierId, supplierPartNo}. The line joins the favourites under a new NONCAT id.
        /// </summary>
        [Method(methodNames.AddNonCatalogFavItem)]
        public static object AddNonCatalogFavItem(Call call)
        {
            User user = call.Data.FindUser(call.Get("Session_UserID")) ?? call.User;
            if (user == null)
            {
                return Json.DataSet(new[] { new Dictionary<string, string> { ["Message"] = "The user ID is not known.", ["ItemID"] = "" } });
            }
            int last = call.Data.Users.SelectMany(u => u.FavItems).Select(f => f.ItemID ?? "").Where(id => id.StartsWith("NONCAT", StringComparison.OrdinalIgnoreCase))
                .Select(id => int.TryParse(id.Substring(6), out int n) ? n : 0).DefaultIfEmpty(0).Max();
            string image = call.Get("img_name");
            var favourite = new FavItem
            {
                ItemID = "NONCAT" + (last + 1).ToString("0000"), SupplierID = call.Get("supplierId")?.Trim(), Category = call.Get("YourCat")?.Trim(),
                SubCategory = call.Get("YourSubCat")?.Trim(), Description = call.Get("YourDesc")?.Trim(), ItemDescription = call.Get("Item_Description")?.Trim(),
                Manufacturer = call.Get("Item_MFG")?.Trim(), MfgPartNumber = call.Get("MFG_PartNumber")?.Trim(), UOM = call.Get("UOM")?.Trim(),
                SupplierPartNumber = call.Get("supplierPartNo")?.Trim(), Image = image != null && image.StartsWith("http") ? image : null
            };
            user.FavItems.Add(favourite);
            return new Dictionary<string, object>
            {
                ["Table"] = new[] { new Dictionary<string, string> { ["Message"] = "Item added sucessfully", ["ItemID"] = favourite.ItemID } },
                ["ImgTable"] = new[] { new Dictionary<string, string> { ["URL"] = favourite.Image ?? "" } }
            };
        }

        /// <summary>The users of these employee IDs.</summary>
        static List<User> Colleagues(Data data, IEnumerable<JsonElement> ids)
        {
            return ids.Select(id => id.ToString()).Select(id => data.Users.FirstOrDefault(u => Same(u.EmployeeID, id))).Where(u => u != null).Distinct().ToList();
        }

        /// <summary>
        /// Parameter: ShareFavItemBO{FavItems: [InsertCatFavItemIBO], EmplIDs}. Each item joins each colleague's
        /// favourites with its category and description: "Success", or "Item already exists in their favorites".
        /// </summary>
        [Method(methodNames.ShareFavItem)]
        public static object ShareFavItem(Call call)
        {
            List<User> colleagues = Colleagues(call.Data, List(call.Parameter, "EmplIDs"));
            int added = 0;
            foreach (JsonElement item in List(call.Parameter, "FavItems"))
            {
                foreach (User colleague in colleagues.Where(c => !c.FavItems.Any(f => Same(f.ItemID, Json.Text(item, "ItemId")) && Same(f.SupplierID, Json.Text(item, "SupplierID")))))
                {
                    string image = Json.Text(item, "ImgByteCode");
                    colleague.FavItems.Add(new FavItem
                    {
                        ItemID = Json.Text(item, "ItemId"), SupplierID = Json.Text(item, "SupplierID"), Category = Json.Text(item, "YourCat")?.Trim(),
                        SubCategory = Json.Text(item, "YourSubCat")?.Trim(), Description = Json.Text(item, "YourDesc")?.Trim(),
                        ItemDescription = Json.Text(item, "GARDETRA_Description"), Manufacturer = Json.Text(item, "Manufacturer"),
                        MfgPartNumber = Json.Text(item, "ManufacturerPartNo"), UOM = Json.Text(item, "UOM"), SupplierPartNumber = Json.Text(item, "SupplierPartNo"),
                        Image = image != null && image.StartsWith("http") ? image : null
                    });
                    added++;
                }
            }
            return colleagues.Count == 0 ? "No colleague has these employee IDs" : added > 0 ? "Success" : "Item already exists in their favorites";
        }

        /// <summary>The favourite orders a user sees: theirs, and those colleagues shared with them.</summary>
        static IEnumerable<Order> FavouriteOrders(Data data, User user)
        {
            return data.Orders.Where(o => !string.IsNullOrEmpty(o.FavCategory) && user != null
                && (Same(o.UserID, user.UserID) || o.FavSharedWith.Contains(user.UserID, StringComparer.OrdinalIgnoreCase)));
        }

        static Order FavouriteOrder(Data data, string favOrderId)
        {
            int index = double.TryParse(favOrderId, NumberStyles.Any, CultureInfo.InvariantCulture, out double id) ? (int)id - 1 : -1;
            return index >= 0 && index < data.Orders.Count ? data.Orders[index] : null;
        }

        /// <summary>The user's favourite goes: their own order is no longer a favourite, a shared one is no longer shared with them.</summary>
        static bool Unfavour(Order order, User user)
        {
            if (order == null || user == null || string.IsNullOrEmpty(order.FavCategory))
            {
                return false;
            }
            if (Same(order.UserID, user.UserID))
            {
                order.FavCategory = order.FavSubCategory = order.FavDescription = order.FavImage = null;
                order.FavSharedWith.Clear();
                return true;
            }
            return order.FavSharedWith.RemoveAll(u => Same(u, user.UserID)) > 0;
        }

        /// <summary>
        /// Parameter: {user_id, keyword, ...}. The user's favourite orders (those holding the keyword): HeaderData,
        /// LineItemData, LineItemImgData (each line's item picture) and totalCount.
        /// </summary>
        [Method(methodNames.FavOrder_Pageload)]
        public static object FavOrderPageLoad(Call call)
        {
            Data data = call.Data;
            User user = data.FindUser(call.Get("user_id")) ?? call.User;
            string keyword = call.Get("keyword")?.Trim() ?? "";
            List<Order> orders = FavouriteOrders(data, user).Where(o => keyword == "" || new[] { o.OrderNo, o.FavCategory, o.FavSubCategory, o.FavDescription }
                .Any(t => t != null && t.Contains(keyword, StringComparison.OrdinalIgnoreCase))).ToList();
            var lines = orders.SelectMany(o => o.Lines.Select(l => (Order: o, Line: l, Item: data.FindItem(l.ItemID)))).ToList();
            return new Dictionary<string, object>
            {
                ["HeaderData"] = orders.Select(o =>
                {
                    User owner = data.FindUser(o.UserID);
                    return new Dictionary<string, object>
                    {
                        ["FAV_ORDER_ID"] = (double)(data.Orders.IndexOf(o) + 1), ["ORDER_NO"] = o.OrderNo, ["ISA_WORK_ORDER_NO"] = o.WorkOrder ?? "",
                        ["BUSINESS_UNIT"] = o.BusinessUnit, ["ISA_PRIORITY_FLAG"] = "N", ["OPRID_ENTERED_BY"] = o.UserID,
                        ["ORDERED_FOR"] = $"{owner?.FirstName} {owner?.LastName}".Trim(), ["ORDER_CATEGORY"] = o.FavCategory,
                        ["ORDER_SUBCATEGORY"] = o.FavSubCategory ?? "", ["ORDER_DESC"] = o.FavDescription ?? "", ["IMG_URL"] = o.FavImage ?? ""
                    };
                }).ToList(),
                ["LineItemData"] = lines.Select(x => new Dictionary<string, object>
                {
                    ["ORDER_NO"] = x.Order.OrderNo, ["ISA_INTFC_LN"] = (double)x.Line.LineNo, ["INV_ITEM_ID"] = x.Line.ItemID,
                    ["DESCR254"] = x.Line.Description ?? x.Item?.Description ?? "", ["ISA_MFG_FREEFORM"] = x.Item == null ? "" : data.FindManufacturer(x.Item.ManufacturerID)?.Name ?? "",
                    ["MFG_ITM_ID"] = x.Item?.MfgPartNumber ?? "", ["QTY_REQUESTED"] = x.Line.Quantity, ["UNIT_OF_MEASURE"] = x.Line.UOM ?? x.Item?.UOM ?? "",
                    ["PRICE_REQ"] = x.Line.Price * x.Line.Quantity, ["PRICE_VNDR"] = x.Line.Price.ToString(CultureInfo.InvariantCulture), ["ISA_REQUIRED_BY_DT"] = "",
                    ["ISA_EMPLOYEE_ID"] = data.FindUser(x.Order.UserID)?.EmployeeID ?? "", ["ISA_CUST_CHARGE_CD"] = "", ["SUPPLIER"] = data.FindSupplier(x.Line.SupplierID)?.Name ?? "",
                    ["VENDOR_ID"] = x.Line.SupplierID ?? "", ["ISA_NONCAT_KEY"] = "", ["ISA_ITEM_CAT"] = x.Item?.Category ?? "", ["LINE_FIELD_C6"] = "",
                    ["ISA_WBS_ELMNT"] = "", ["BUSINESS_UNIT_OM"] = x.Order.BusinessUnit, ["ISA_USER2"] = x.Order.ShipTo ?? ""
                }).ToList(),
                ["LineItemImgData"] = lines.Where(x => x.Item != null && ItemDetailHandlers.Pictures(x.Item).Any()).Select(x => new Dictionary<string, object>
                {
                    ["BUSINESS_UNIT_OM"] = x.Order.BusinessUnit, ["ORDER_NO"] = x.Order.OrderNo, ["ISA_INTFC_LN"] = (double)x.Line.LineNo,
                    ["ISA_ORIG_URL"] = ItemDetailHandlers.Pictures(x.Item).First(), ["ISA_ITEM"] = x.Line.ItemID
                }).ToList(),
                ["totalCount"] = new[] { new Dictionary<string, object> { ["TOTAL_COUNT"] = (double)orders.Count } }
            };
        }

        /// <summary>Parameter: {FAV_ORDERY_ID, user_id}. The order is no longer among the user's favourites.</summary>
        [Method(methodNames.FavOrder_RemoveFavOrder)]
        public static object RemoveFavOrder(Call call)
        {
            User user = call.Data.FindUser(call.Get("user_id")) ?? call.User;
            return Unfavour(FavouriteOrder(call.Data, call.Get("FAV_ORDERY_ID")), user) ? "Favourite order removed successfully" : "No such favourite order";
        }

        /// <summary>Parameter: {User_id, DeleteData: [{FAV_ORDER_ID}]}. Those orders are no longer among the user's favourites.</summary>
        [Method(methodNames.DeleteMultipleFavorder)]
        public static object DeleteMultipleFavorder(Call call)
        {
            User user = call.Data.FindUser(call.Get("User_id")) ?? call.User;
            int removed = List(call.Parameter, "DeleteData").Count(d => Unfavour(FavouriteOrder(call.Data, Json.Text(d, "FAV_ORDER_ID")), user));
            return removed > 0 ? $"{removed} favourite order(s) deleted successfully" : "No such favourite order";
        }

        /// <summary>Parameter: UpdateFavOrderBO{Order_No, UserId, ImageFileBytes, ImageFileName}. The favourite order's picture.</summary>
        [Method(methodNames.UpdateFavorder)]
        public static object UpdateFavorder(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserId")) ?? call.User;
            Order order = FavouriteOrders(call.Data, user).FirstOrDefault(o => Same(o.OrderNo, call.Get("Order_No")));
            string picture = Picture(call.Get("Order_No"), call.Get("ImageFileBytes"), call.Get("ImageFileName"));
            if (order == null || picture == null)
            {
                return "The picture could not be stored.";
            }
            order.FavImage = picture;
            return "Picture updated successfully";
        }

        /// <summary>Parameter: ShareFavOrderBO{FavOrders: [OrderDetailsBO{OrderNo, ...}], EmpIds}. The colleagues see the orders among their favourites.</summary>
        [Method(methodNames.ShareFavOrder)]
        public static object ShareFavOrder(Call call)
        {
            List<User> colleagues = Colleagues(call.Data, List(call.Parameter, "EmpIds"));
            List<Order> orders = List(call.Parameter, "FavOrders").Select(o => call.Data.Orders.FirstOrDefault(x => !string.IsNullOrEmpty(x.FavCategory) && Same(x.OrderNo, Json.Text(o, "OrderNo"))))
                .Where(o => o != null).ToList();
            if (colleagues.Count == 0 || orders.Count == 0)
            {
                return "Sharing failed";
            }
            foreach (Order order in orders)
            {
                order.FavSharedWith.AddRange(colleagues.Select(c => c.UserID).Where(id => !Same(id, order.UserID) && !order.FavSharedWith.Contains(id)));
            }
            return "Shared successfully";
        }

        /// <summary>
        /// Parameter: {PageURL, UserID, PageName, BU, DisPlayPageName} (or {PageRoute, Username, PageTitle, BusinessUnit}).
        /// The page joins the user's favourite pages under its title: [{PAGE_ID, Status}].
        /// </summary>
        [Method(methodNames.Menu_InsertFavPage)]
        public static object InsertFavPage(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserID") ?? call.Get("Username")) ?? call.User;
            string title = (call.Get("PageName") ?? call.Get("PageTitle"))?.Trim();
            if (user == null || string.IsNullOrEmpty(title))
            {
                return "false";
            }
            FavPage page = user.FavPages.FirstOrDefault(p => Same(p.Title, title));
            if (page == null)
            {
                int last = call.Data.Users.SelectMany(u => u.FavPages).Select(p => int.TryParse(p.PageID, out int n) ? n : 0).DefaultIfEmpty(0).Max();
                page = new FavPage { PageID = (last + 1).ToString(CultureInfo.InvariantCulture), Title = title };
                user.FavPages.Add(page);
            }
            return new[] { new Dictionary<string, string> { ["PAGE_ID"] = page.PageID, ["Status"] = "true" } };
        }

        /// <summary>Parameter: {PAGE_ID} (or {PageId}). The page is no longer among the user's favourite pages ("true").</summary>
        [Method(methodNames.Menu_DeleteFavPage)]
        public static object DeleteFavPage(Call call)
        {
            string id = call.Get("PAGE_ID") ?? call.Get("PageId");
            return call.User != null && call.User.FavPages.RemoveAll(p => Same(p.PageID, id)) > 0 ? "true" : "false";
        }

        /// <summary>Parameter: {UserID, BusinessUnit}. The user's favourite pages: [{PAGE_TITLE, PAGE_ID}].</summary>
        [Method(methodNames.GetFavPageData)]
        public static object GetFavPageData(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserID")) ?? call.User;
            return (user?.FavPages ?? new List<FavPage>()).Select(p => new Dictionary<string, string> { ["PAGE_TITLE"] = p.Title, ["PAGE_ID"] = p.PageID }).ToList();
        }
    }
}
