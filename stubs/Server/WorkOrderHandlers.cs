// Stand-in backend: work orders, supplier call-in and the asset tools (ServiceChannel_GetStoreData,
// SupplierOrderEntry_PageLoad, GetTradeCategoryList, GetBOM, ShoppingCart_ClearUserCart, Mobile_FileUpload, InsertSupplier_Entry)
// and the interactive diagram widget's script, over the work orders, trades, assets and supplier branches of seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class WorkOrderHandlers
    {
        /// <summary>
        /// Parameter: {WorkOrder, Session_THIRDPARTY_COMP_ID, UserType, Aseem}. A work order of the user's business unit:
        /// Table, its header (the store's place as numbers), and Table1, the parts already ordered against it. A work
        /// order that is not there is an empty answer, on which the app says the work order is invalid.
        /// </summary>
        [Method(methodNames.ServiceChannel_GetStoreData)]
        public static object GetStoreData(Call call)
        {
            Data data = call.Data;
            string number = call.Get("WorkOrder")?.Trim();
            WorkOrder order = data.WorkOrders.FirstOrDefault(w => w.Number == number && string.Equals(w.BusinessUnit, call.User?.BusinessUnit, StringComparison.OrdinalIgnoreCase));
            if (order == null)
            {
                return "";
            }
            ShipTo store = data.ShipTos.FirstOrDefault(s => s.CustID == order.ShipTo) ?? new ShipTo { CustID = order.ShipTo };
            var header = new Dictionary<string, object>
            {
                ["LOCATION"] = store.CustID, ["AssetTag"] = order.AssetID ?? "", ["Priority"] = order.Priority ?? "", ["LATITUDE"] = store.Latitude,
                ["LONGITUDE"] = store.Longitude, ["Category"] = order.Category ?? "", ["COUNTRY"] = store.Country ?? "", ["NTE"] = order.NTE ?? "",
                ["WO_Type"] = order.Type ?? "", ["PurchaseNumber"] = order.PurchaseNumber ?? "", ["Notes"] = order.Notes ?? "",
                ["Trade"] = order.Trade ?? "", ["DESCR"] = store.Name ?? ""
            };
            var parts = data.Orders.Where(o => o.WorkOrder == order.Number).OrderBy(o => o.OrderDate)
                .SelectMany(o => o.Lines.Select(l => (o, l, item: data.FindItem(l.ItemID))))
                .Select(p => new Dictionary<string, string>
                {
                    ["ORDER_NO"] = p.o.OrderNo, ["ITEM_ID"] = p.l.ItemID, ["ORDERED_DATE"] = p.o.OrderDate.ToString("MM/dd/yyyy"), ["VENDOR_ID"] = p.l.SupplierID,
                    ["MFG_ITM_ID"] = p.item?.MfgPartNumber ?? "", ["ISA_MFG_FREEFORM"] = data.FindManufacturer(p.item?.ManufacturerID)?.Name ?? "",
                    ["DESCR254"] = p.item?.Description ?? p.l.ItemID, ["ISA_ORIG_URL"] = p.item?.Image ?? "zenrilin_default", ["SOURCING"] = "false"
                }).ToList();
            return new Dictionary<string, object> { ["Table"] = new[] { header }, ["Table1"] = parts };
        }

        /// <summary>
        /// One method, several request forms: {WorkOrderAssetID, EmailFlag} (a work order's asset), {qr, ct, _BU} (a
        /// scanned asset code), {Mach, Ship}, and Item1 (asset), Item2 (store), Item3 (business unit). SupplierOrderEntrytable
        /// holds the asset (no row: not an asset of the site); Vendortable and VendorSeqtable the call-in suppliers.
        /// </summary>
        [Method(methodNames.SupplierOrderEntry_PageLoad)]
        public static object SupplierOrderEntryPageLoad(Call call)
        {
            Data data = call.Data;
            string assetId = (call.Get("WorkOrderAssetID") ?? call.Get("qr") ?? call.Get("Mach") ?? call.Get("Item1"))?.Trim();
            string businessUnit = call.Get("_BU") ?? call.Get("Item3") ?? call.User?.BusinessUnit;
            Asset asset = data.Assets.FirstOrDefault(a => string.Equals(a.AssetID, assetId, StringComparison.OrdinalIgnoreCase)
                && (businessUnit == null || string.Equals(a.BusinessUnit, businessUnit, StringComparison.OrdinalIgnoreCase)));
            var assets = asset == null ? new List<Dictionary<string, string>>() : new List<Dictionary<string, string>>
            {
                new Dictionary<string, string> { ["ISA_ASSET_MFG"] = asset.Make, ["ISA_ASSET_MFG_ITM"] = asset.Model, ["ISA_ASSET_SERIALID"] = asset.SerialNo, ["DESCR"] = asset.Description }
            };
            return new Dictionary<string, object>
            {
                ["SupplierOrderEntrytable"] = assets,
                ["Vendortable"] = data.SupplierBranches.Select(b => new Dictionary<string, string>
                {
                    ["NAME1"] = data.FindSupplier(b.SupplierID)?.Name ?? b.SupplierID, ["VENDOR_ID"] = b.SupplierID, ["ADDRESS1"] = b.Address1, ["CITY"] = b.City,
                    ["STATE"] = b.State, ["PHONE"] = b.Phone, ["ADDR_FIELD3"] = b.Location ?? "",
                    ["LATITUDE"] = b.Latitude.ToString(CultureInfo.InvariantCulture), ["LONGITUDE"] = b.Longitude.ToString(CultureInfo.InvariantCulture)
                }).ToList(),
                ["VendorSeqtable"] = data.SupplierBranches.Select((b, i) => new Dictionary<string, object> { ["VENDOR_ID"] = b.SupplierID, ["ADDR_SEQ_NUM_ORDR"] = (double)(i + 1) }).ToList()
            };
        }

        /// <summary>
        /// Parameter: [{ItemID, IsImage, UploadedFilesList: [{FileName, Files (base64)}]}]. Keeps each file under a new
        /// path of the site's file folder and answers [{FileName, FilePath}].
        /// </summary>
        [Method(methodNames.Mobile_FileUpload)]
        public static object FileUpload(Call call)
        {
            Data data = call.Data;
            var saved = new List<Dictionary<string, string>>();
            if (call.Parameter.ValueKind != JsonValueKind.Array)
            {
                return saved;
            }
            foreach (JsonElement request in call.Parameter.EnumerateArray())
            {
                JsonElement files = Json.Object(request, "UploadedFilesList");
                foreach (JsonElement file in files.ValueKind == JsonValueKind.Array ? files.EnumerateArray() : Enumerable.Empty<JsonElement>())
                {
                    string name = Json.Text(file, "FileName") ?? "file";
                    string path = $"{data.Config.NonCatalogFilePath}{DateTime.Now:yyMMdd_HHmmss}_{data.Uploads.Count + 1}_{name}";
                    data.Uploads[path] = Convert.FromBase64String(Json.Text(file, "Files") ?? "");
                    saved.Add(new Dictionary<string, string> { ["FileName"] = name, ["FilePath"] = path });
                }
            }
            return saved;
        }

        /// <summary>
        /// Parameter: the call-in request (SupplierOrderEntryModel as JSON: VENDORID, ADDR_FIELD3, WORKORDER, SHIPTO, ASSETID,
        /// USERCOMMENTS, PICKUPFLAG, FilePath "|path|path" of uploaded files...). Keeps it and answers [{ReqID, quote}]; a
        /// supplier branch that takes no requests, or a file that was not uploaded, is refused with no row.
        /// </summary>
        [Method(methodNames.InsertSupplier_Entry)]
        public static object InsertSupplierEntry(Call call)
        {
            Data data = call.Data;
            string supplierId = call.Get("VENDORID");
            string location = call.Get("ADDR_FIELD3");
            List<string> files = (call.Get("FilePath") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!data.SupplierBranches.Any(b => b.SupplierID == supplierId && !string.IsNullOrEmpty(b.Location) && b.Location == location)
                || files.Any(f => !data.Uploads.ContainsKey(f)))
            {
                return new List<object>();
            }
            var request = new SupplierRequest
            {
                ReqID = (900100 + data.SupplierRequests.Count + 1).ToString(), UserID = call.Get("userID") ?? call.User?.UserID, SupplierID = supplierId,
                Location = location, WorkOrder = call.Get("WORKORDER"), ShipTo = call.Get("SHIPTO"), AssetID = call.Get("ASSETID"),
                Comments = call.Get("USERCOMMENTS"), Pickup = call.Get("PICKUPFLAG") == "true", Files = files
            };
            data.SupplierRequests.Add(request);
            return new[] { new Dictionary<string, string> { ["ReqID"] = request.ReqID, ["quote"] = "" } };
        }

        /// <summary>Parameter: {BusinessUnit}. The site's assets (Make, Model, AssetID) the parts list is chosen from.</summary>
        [Method(methodNames.GetBOM)]
        public static object GetBOM(Call call)
        {
            string businessUnit = call.Get("BusinessUnit") ?? call.User?.BusinessUnit;
            return Json.DataSet(call.Data.Assets.Where(a => string.Equals(a.BusinessUnit, businessUnit, StringComparison.OrdinalIgnoreCase))
                .Select(a => new Dictionary<string, string> { ["Make"] = a.Make, ["Model"] = a.Model, ["AssetID"] = a.AssetID }));
        }

        /// <summary>
        /// The interactive diagram widget (idw.init): for the asset model in customData (Make, Model), else for every asset
        /// model, a button per part that puts the part into the cart of customData's user (POST cart, beside the script), then
        /// calls the page's addToCart_CallBack with "manufacturer|manufacturer's part number".
        /// </summary>
        public static string DiagramScript(Data data)
        {
            var diagrams = data.Assets.GroupBy(a => a.Make + "|" + a.Model).ToDictionary(g => g.Key, g => g.SelectMany(a => a.Parts).Distinct()
                .Select(data.FindItem).Where(i => i != null)
                .Select(i => new { manufacturer = data.FindManufacturer(i.ManufacturerID)?.Name ?? "", part = i.MfgPartNumber, description = i.Description }).ToList());
            return "(function () {\n  var diagrams = " + Json.Serialize(diagrams) + @";
  var cart = document.currentScript.src.replace(/pikclix\.min\.js.*$/, 'cart');
  window.idw = {
    init: function (o) {
      var d = o.customData || {}, root = document.querySelector(o.selector);
      var models = diagrams[d.Make + '|' + d.Model] ? [d.Make + '|' + d.Model] : Object.keys(diagrams);
      root.innerHTML = '';
      models.forEach(function (model) {
        var heading = document.createElement('h3');
        heading.textContent = model.replace('|', ' ');
        root.appendChild(heading);
        diagrams[model].forEach(function (p) {
          var button = document.createElement('button');
          button.textContent = p.description + ' (' + p.manufacturer + ' ' + p.part + ')';
          button.onclick = function () {
            var form = new URLSearchParams({ UserID: d.UserID || '', BusUnit: d.BusUnit || '', part: p.manufacturer + '|' + p.part });
            fetch(cart, { method: 'POST', mode: 'no-cors', body: form }).then(function () { o.addToCart_CallBack(p.manufacturer + '|' + p.part); });
          };
          root.appendChild(button);
        });
      });
    }
  };
})();
";
        }

        /// <summary>The item IDs of the parts of the asset asked for by ID, else of the assets of that make and model; null when
        /// neither is asked for (the catalogue search's parts list).</summary>
        public static List<string> AssetParts(Data data, string assetId, string make, string model)
        {
            if (string.IsNullOrWhiteSpace(assetId) && (string.IsNullOrWhiteSpace(make) || string.IsNullOrWhiteSpace(model)))
            {
                return null;
            }
            return data.Assets.Where(a => string.IsNullOrWhiteSpace(assetId) ? string.Equals(a.Make, make, StringComparison.OrdinalIgnoreCase) && string.Equals(a.Model, model, StringComparison.OrdinalIgnoreCase)
                : string.Equals(a.AssetID, assetId.Trim(), StringComparison.OrdinalIgnoreCase)).SelectMany(a => a.Parts).Distinct().ToList();
        }

        /// <summary>Parameter: {Trade}. The catalogue categories of a work order's trade (the app keeps the first).</summary>
        [Method(methodNames.GetTradeCategoryList)]
        public static object GetTradeCategoryList(Call call)
        {
            Trade trade = call.Data.Trades.FirstOrDefault(t => string.Equals(t.Name, call.Get("Trade"), StringComparison.OrdinalIgnoreCase));
            return Json.DataSet((trade?.Categories ?? new List<string>()).Select(c => new Dictionary<string, string> { ["DESCR"] = c }));
        }

        /// <summary>
        /// Parameter: (UserID, BU, WEBSITEID) as Item1..Item3, {userid, buid, websiteID} or {UserID, BusinessUnit,
        /// Session_WEBSITEID}. Empties the user's cart on the server.
        /// </summary>
        [Method(methodNames.ShoppingCart_ClearUserCart)]
        public static object ClearUserCart(Call call)
        {
            User user = call.Data.FindUser(call.Get("Item1") ?? call.Get("userid")) ?? call.User;
            call.Data.CartLines.RemoveAll(l => string.Equals(l.UserID, user?.UserID, StringComparison.OrdinalIgnoreCase));
            return "Success";
        }
    }
}
