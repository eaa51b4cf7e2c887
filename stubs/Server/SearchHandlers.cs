// Stand-in backend: the catalogue search (Menu_SearchSuggestions, Searchpage_Page_Load) and the suppliers and
// manufacturers its preferences choose from (GetSupplierManufacture), over the items of seed.json and their suppliers' offers.
// An image search stands in for recognising the part by reading the code on the photo's label (a QR or bar code). A search word matches the start of a word of the item's description, ID, part
// numbers, manufacturer or category; an item matches when all words do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using GARDETRA.Jalvavia.API.constants;
using SkiaSharp;
using ZXing;

namespace NortaTro.Server
{
    public static class SearchHandlers
    {
        /// <summary>Parameter: PredictiveSearchBO{keywordStartsWith, Session_*}. Up to ten descriptions, manufacturers and
        /// categories of the catalogue that the typed words start words of.</summary>
        [Method(methodNames.Menu_SearchSuggestions)]
        public static object Suggestions(Call call)
        {
            Data data = call.Data;
            List<string> typed = Words(call.Get("keywordStartsWith"));
            return data.Items.Select(i => i.Description)
                .Concat(data.Manufacturers.Select(m => m.Name))
                .Concat(data.Items.Select(i => i.Category))
                .Where(p => !string.IsNullOrEmpty(p) && typed.Count > 0 && Matches(Words(p), typed))
                .Distinct(StringComparer.OrdinalIgnoreCase).Take(10).ToList();
        }

        /// <summary>
        /// Parameter: SearchBO. The offers (one row a supplier) of the items asked for: ItemIdList (the cart's items),
        /// else mfgpartno (and mfg: the suppliers of one item), else the parts of an asset (AssetId, or Make and Model: the
        /// parts list), else the words of SearchValue, or with IsImageSearch of the code on the photo (ImgByteCode, base64;
        /// none read: no row); narrowed by Catagorylist,
        /// ManufacturerList, SupplierIdList, IsPickupSupplier (suppliers with pickup) and IsOnlyTruckstock (stock on
        /// the truck). With no row for the words, DidYouMean holds up to three spellings found in the catalogue. A kit's
        /// search (IsKitSearch) names its parts' supplier part numbers in ItemIdList.
        /// </summary>
        [Method(methodNames.Searchpage_Page_Load)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            JsonElement p = call.Parameter;
            List<string> itemIds = List(p, "ItemIdList");
            List<string> categories = List(p, "Catagorylist");
            List<string> manufacturers = List(p, "ManufacturerList");
            List<string> suppliers = List(p, "SupplierIdList");
            string mfgPartNo = call.Get("mfgpartno");
            string mfg = call.Get("mfg");
            bool imageSearch = call.Get("IsImageSearch") == "true";
            List<string> words = Words(imageSearch ? ReadLabel(call.Get("ImgByteCode")) : call.Get("SearchValue"));
            bool kit = call.Get("IsKitSearch") == "true";
            IEnumerable<Item> items = data.Items;
            if (itemIds.Count > 0)
            {
                items = items.Where(i => itemIds.Contains(i.ItemID, StringComparer.OrdinalIgnoreCase) || kit && i.Offers.Any(o => itemIds.Contains(o.SupplierPartNumber, StringComparer.OrdinalIgnoreCase)));
            }
            else if (!string.IsNullOrWhiteSpace(mfgPartNo))
            {
                items = items.Where(i => Same(i.MfgPartNumber, mfgPartNo) && (string.IsNullOrWhiteSpace(mfg) || Same(ManufacturerName(data, i), mfg)));
            }
            else if (WorkOrderHandlers.AssetParts(data, call.Get("AssetId"), call.Get("Make"), call.Get("Model")) is List<string> parts)
            {
                items = items.Where(i => parts.Contains(i.ItemID, StringComparer.OrdinalIgnoreCase));
            }
            else
            {
                items = items.Where(i => (!imageSearch || words.Count > 0) && Matches(Words(Text(data, i)), words));
            }
            items = items.Where(i => (categories.Count == 0 || categories.Contains(i.Category, StringComparer.OrdinalIgnoreCase))
                && (manufacturers.Count == 0 || manufacturers.Contains(ManufacturerName(data, i), StringComparer.OrdinalIgnoreCase)));
            bool pickupOnly = call.Get("IsPickupSupplier") == "true";
            bool truckOnly = call.Get("IsOnlyTruckstock") == "true";
            var rows = items.SelectMany(i => i.Offers.Select(o => new { Item = i, Offer = o, Supplier = data.FindSupplier(o.SupplierID) }))
                .Where(r => r.Supplier != null
                    && (suppliers.Count == 0 || suppliers.Contains(r.Offer.SupplierID, StringComparer.OrdinalIgnoreCase))
                    && (!pickupOnly || r.Supplier.Pickup)
                    && (!truckOnly || (r.Offer.Stock ?? "").EndsWith("^t"))
                    && (!kit || itemIds.Contains(r.Offer.SupplierPartNumber, StringComparer.OrdinalIgnoreCase)))
                .Select(r => Row(data, r.Item, r.Offer, r.Supplier)).ToList();
            var answer = new Dictionary<string, object> { ["SearchItemTable"] = rows };
            if (rows.Count == 0 && words.Count > 0)
            {
                answer["DidYouMean"] = DidYouMean(data, words).Select(t => new Dictionary<string, string> { ["Term"] = t }).ToList();
            }
            return answer;
        }

        /// <summary>
        /// Parameter: {Key: "SUPPLIER"|"MANUFACTURER", Value, BusinessUnit} (or {Type, Id, BusinessUnit}). The suppliers
        /// (NAME1, VENDOR_ID), or the manufacturers whose name holds Value (MFG_ID, the name the search takes).
        /// </summary>
        [Method(methodNames.GetSupplierManufacture)]
        public static object SuppliersAndManufacturers(Call call)
        {
            Data data = call.Data;
            string value = call.Get("Value") ?? call.Get("Id") ?? "";
            if (string.Equals(call.Get("Key") ?? call.Get("Type"), "MANUFACTURER", StringComparison.OrdinalIgnoreCase))
            {
                return Json.DataSet(data.Manufacturers.Where(m => m.Name.Contains(value.Trim(), StringComparison.OrdinalIgnoreCase))
                    .Select(m => new Dictionary<string, string> { ["MFG_ID"] = m.Name }));
            }
            return Json.DataSet(data.Suppliers.Select(s => new Dictionary<string, string> { ["NAME1"] = s.Name, ["VENDOR_ID"] = s.SupplierID }));
        }

        /// <summary>The SearchItemTable row of one offer, every column as text as the app reads it.</summary>
        public static Dictionary<string, string> Row(Data data, Item item, Offer offer, Supplier supplier)
        {
            string image = item.Image ?? "";
            string[] stock = (offer.Stock ?? "").Split('^');
            return new Dictionary<string, string>
            {
                ["customerPartnumber"] = item.ItemID,
                ["vendor_id"] = supplier.SupplierID,
                ["manfPartNumber"] = item.MfgPartNumber,
                ["manufacturer"] = ManufacturerName(data, item),
                ["supplierName"] = supplier.Name,
                ["supplier_part_number"] = offer.SupplierPartNumber,
                ["clientPartNumber"] = item.ItemID,
                ["customer_part_number_woprefix"] = item.ItemID.Substring(item.ItemID.IndexOf('-') + 1),
                ["CustomColItemID"] = item.ItemID,
                ["Description"] = item.Description,
                ["ExtndDesc"] = item.Description,
                ["clientDesc"] = item.Description,
                ["UNSPSC"] = item.UNSPSC,
                ["UNSPSCCategory"] = item.Category,
                ["CategoryName"] = item.Category,
                ["UOM"] = item.UOM,
                ["ItemPrice"] = offer.Price.ToString("0.00", CultureInfo.InvariantCulture),
                ["min_order_qty"] = offer.MinOrderQty.ToString(CultureInfo.InvariantCulture),
                ["package_qty"] = "1",
                ["core_charges"] = offer.CoreCharge == null ? "" : SessionHandlers.Number(offer.CoreCharge.Value),
                ["variable_pricing"] = "N",
                ["form"] = "",
                ["AttributeName"] = string.Join("|", item.Attributes.Keys),
                ["AttributeValue"] = string.Join("|", item.Attributes.Values),
                ["ships_within"] = "3",
                ["shipping_specs"] = "",
                ["SearchImage"] = image,
                ["ThumbnailImagefile"] = image,
                ["CatlgOrNotCatlg"] = item.StoreRoom ? "NA" : "Catalog",
                ["actual_qty"] = offer.Stock ?? "",
                ["CustomColQOH"] = stock[0] == "" ? "0" : stock[0],
                ["mfg_part_std"] = Regex.Replace(item.MfgPartNumber, "[^A-Za-z0-9]", ""),
                ["mfg_part_edesc"] = item.Description,
                ["mfg_std"] = ManufacturerName(data, item).ToUpperInvariant()
            };
        }

        /// <summary>The text of the QR or bar code on the photo; null when the photo shows none.</summary>
        static string ReadLabel(string base64)
        {
            byte[] photo;
            try
            {
                photo = Convert.FromBase64String(base64 ?? "");
            }
            catch (System.FormatException)
            {
                return null;
            }
            using SKBitmap decoded = SKBitmap.Decode(photo);
            using SKBitmap gray = decoded?.Copy(SKColorType.Gray8);
            if (gray == null)
            {
                return null;
            }
            var luminance = new RGBLuminanceSource(gray.Bytes, gray.Width, gray.Height, RGBLuminanceSource.BitmapFormat.Gray8);
            return new BarcodeReaderGeneric { Options = { TryHarder = true } }.Decode(luminance)?.Text;
        }

        /// <summary>For the first word that matches no catalogue word: the catalogue words at most two letters away, nearest
        /// first, each put in its place in the search.</summary>
        static List<string> DidYouMean(Data data, List<string> words)
        {
            List<string> known = data.Items.SelectMany(i => Words(Text(data, i))).Where(w => w.Length > 2).Distinct().ToList();
            string unknown = words.FirstOrDefault(w => !known.Any(k => k.StartsWith(w)));
            if (unknown == null)
            {
                return new List<string>();
            }
            return known.Select(k => new { Word = k, Distance = Distance(unknown, k) }).Where(k => k.Distance <= 2)
                .OrderBy(k => k.Distance).ThenBy(k => k.Word).Take(3)
                .Select(k => string.Join(" ", words.Select(w => w == unknown ? k.Word : w))).ToList();
        }

        static int Distance(string a, string b)
        {
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++)
            {
                for (int j = 0; j <= b.Length; j++)
                {
                    d[i, j] = i == 0 ? j : j == 0 ? i : Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
                }
            }
            return d[a.Length, b.Length];
        }

        /// <summary>Each typed word starts a word of the text (a plural matches its singular).</summary>
        static bool Matches(List<string> text, List<string> typed)
        {
            return typed.All(t => text.Any(w => w.StartsWith(t) || t == w + "s" || t == w + "es"));
        }

        /// <summary>What a search looks in: description, IDs and part numbers, manufacturer, category.</summary>
        static string Text(Data data, Item item)
        {
            return string.Join(" ", new[] { item.Description, item.ItemID, item.MfgPartNumber, ManufacturerName(data, item), item.Category }
                .Concat(item.Offers.Select(o => o.SupplierPartNumber)));
        }

        /// <summary>Lower-case words; ' + - go as the app takes them out of a search (AQ-BV050 is aqbv050).</summary>
        static List<string> Words(string text)
        {
            string plain = Regex.Replace((text ?? "").ToLowerInvariant(), "['+-]", "");
            return Regex.Matches(plain, "[a-z0-9/.]+").Select(m => m.Value.Trim('.')).Where(w => w.Length > 0).ToList();
        }

        static string ManufacturerName(Data data, Item item)
        {
            return data.FindManufacturer(item.ManufacturerID)?.Name ?? "";
        }

        static bool Same(string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static List<string> List(JsonElement parameter, string name)
        {
            JsonElement list = Json.Object(parameter, name);
            return list.ValueKind == JsonValueKind.Array
                ? list.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()).Where(s => !string.IsNullOrWhiteSpace(s)).ToList()
                : new List<string>();
        }
    }
}
