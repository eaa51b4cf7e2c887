// Stand-in backend: punch-out to suppliers' web shops (Punchout_PageLoad, Punchout_LogoClick,
// Shopredirect_ReturnPunchoutXMLContents) over the shops of seed.json, and the shops themselves (stand-ins for the
// suppliers' sites): a shop's logo, and its page, where the user puts parts in a basket; its link back to the app
// carries the basket (fileName=), which Shopredirect_ReturnPunchoutXMLContents hands over as a cXML order message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using GARDETRA.Jalvavia.API.constants;
using SkiaSharp;

namespace NortaTro.Server
{
    public static class PunchoutHandlers
    {
        static string Html(string text) => WebUtility.HtmlEncode(text);

        /// <summary>Parameter: {BU, BUYER, LOCATION, THIRDPARTY_COMP_ID, ...}. The shops of the business unit (Table:
        /// VENDOR_ID, PUNCHOUT_NAME, LOGOIMAGE, a path beside the API, NAME1), by name.</summary>
        [Method(methodNames.Punchout_PageLoad)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            string businessUnit = call.Get("BU") ?? call.User?.BusinessUnit;
            return Json.DataSet(data.PunchoutShops.Where(s => string.Equals(s.BusinessUnit, businessUnit, StringComparison.OrdinalIgnoreCase)).OrderBy(s => s.Name)
                .Select(s => new Dictionary<string, string>
                {
                    ["VENDOR_ID"] = s.SupplierID, ["PUNCHOUT_NAME"] = s.Name, ["LOGOIMAGE"] = $"PunchoutLogos/{s.SupplierID}.png",
                    ["NAME1"] = data.FindSupplier(s.SupplierID)?.Name ?? s.Name
                }));
        }

        /// <summary>Parameter: {BU, BUYER, VENDORID, EMAIL, ...}. A new basket in the shop: [{Session_VENDOR_CONFIG,
        /// RedirectURL}], the shop's page for it; a blank address for a supplier with no shop.</summary>
        [Method(methodNames.Punchout_LogoClick)]
        public static object LogoClick(Call call)
        {
            Data data = call.Data;
            PunchoutShop shop = data.PunchoutShops.FirstOrDefault(s => s.SupplierID == call.Get("VENDORID"));
            string url = "";
            if (shop != null)
            {
                var basket = new PunchoutBasket { ID = $"punchout-{data.PunchoutBaskets.Count + 1}.xml", UserID = call.Get("BUYER") ?? call.User?.UserID, SupplierID = shop.SupplierID };
                data.PunchoutBaskets[basket.ID] = basket;
                url = $"{call.BaseUrl}Punchout/Shop?basket={basket.ID}";
            }
            return new[] { new Dictionary<string, string> { ["Session_VENDOR_CONFIG"] = "CXML^" + call.Get("VENDORID"), ["RedirectURL"] = url } };
        }

        /// <summary>
        /// Parameter: {Config (the shop's Session_VENDOR_CONFIG), PunchoutXMLFileName (the basket), UserId, ...}. The basket
        /// as the shop's cXML PunchOutOrderMessage: an ItemIn (quantity; SupplierPartID, ItemDetail's Money, Description,
        /// UnitOfMeasure, ManufacturerPartID, ManufacturerName) per part.
        /// </summary>
        [Method(methodNames.Shopredirect_ReturnPunchoutXMLContents)]
        public static object ReturnBasket(Call call)
        {
            Data data = call.Data;
            data.PunchoutBaskets.TryGetValue(call.Get("PunchoutXMLFileName") ?? "", out PunchoutBasket basket);
            PunchoutShop shop = data.PunchoutShops.FirstOrDefault(s => basket != null && s.SupplierID == basket.SupplierID && call.Get("Config") == "CXML^" + s.SupplierID);
            var xml = new StringBuilder("<cXML><Header><From><Credential domain=\"DUNS\"><Identity>" + Html(shop?.SupplierID ?? "") + "</Identity></Credential></From></Header>");
            xml.Append("<Message><PunchOutOrderMessage><BuyerCookie>" + Html(basket?.ID ?? "") + "</BuyerCookie>");
            foreach (var (part, quantity) in shop == null ? new List<(ShopPart, double)>() : basket.Parts.Select(p => (shop.Parts.First(s => s.PartID == p.Key), p.Value)).ToList())
            {
                xml.Append($"<ItemIn quantity=\"{quantity.ToString(CultureInfo.InvariantCulture)}\"><ItemID><SupplierPartID>{Html(part.PartID)}</SupplierPartID>"
                    + $"<SupplierPartAuxiliaryID>{Html(part.PartID)}</SupplierPartAuxiliaryID></ItemID><ItemDetail><UnitPrice><Money currency=\"USD\">"
                    + $"{part.Price.ToString("0.00", CultureInfo.InvariantCulture)}</Money></UnitPrice><Description>{Html(part.Description)}</Description>"
                    + $"<UnitOfMeasure>{Html(part.UOM)}</UnitOfMeasure><ManufacturerPartID>{Html(part.MfgPartNumber)}</ManufacturerPartID>"
                    + $"<ManufacturerName>{Html(part.Manufacturer)}</ManufacturerName></ItemDetail></ItemIn>");
            }
            return xml.Append("</PunchOutOrderMessage></Message></cXML>").ToString();
        }

        /// <summary>The shop's page for a basket (GET Punchout/Shop?basket=ID, with &amp;add=part to put one more of a part
        /// in it): the shop's parts, each a link that adds it, what the basket holds, and, once it holds a part, the link
        /// back to the app with the basket (Punchout/Return?fileName=ID).</summary>
        public static string ShopPage(Data data, string basketId, string add)
        {
            if (basketId == null || !data.PunchoutBaskets.TryGetValue(basketId, out PunchoutBasket basket))
            {
                return "<html><body><p>This basket is not open.</p></body></html>";
            }
            PunchoutShop shop = data.PunchoutShops.First(s => s.SupplierID == basket.SupplierID);
            if (shop.Parts.Any(p => p.PartID == add))
            {
                basket.Parts[add] = basket.Parts.GetValueOrDefault(add) + 1;
            }
            var page = new StringBuilder($"<html><head><title>{Html(shop.Name)}</title></head><body><h1>{Html(shop.Name)}</h1><ul>");
            foreach (ShopPart part in shop.Parts)
            {
                page.Append($"<li><a href=\"Shop?basket={Uri.EscapeDataString(basket.ID)}&amp;add={Uri.EscapeDataString(part.PartID)}\">{Html(part.Description)}</a>"
                    + $" {Html(part.PartID)} ${part.Price.ToString("0.00", CultureInfo.InvariantCulture)}</li>");
            }
            page.Append("</ul><h2>Basket</h2><ul>");
            foreach (var line in basket.Parts)
            {
                page.Append($"<li>{Html(shop.Parts.First(p => p.PartID == line.Key).Description)} x {line.Value.ToString(CultureInfo.InvariantCulture)}</li>");
            }
            page.Append("</ul>");
            if (basket.Parts.Count > 0)
            {
                page.Append($"<a href=\"Return?fileName={Uri.EscapeDataString(basket.ID)}\">Return the basket</a>");
            }
            return page.Append("</body></html>").ToString();
        }

        /// <summary>The page the link back shows while the app takes the basket.</summary>
        public const string ReturnPage = "<html><body><p>The basket is on its way back.</p></body></html>";

        /// <summary>A shop's logo (GET PunchoutLogos/{supplier}.png): its name on a plain tile, as a PNG.</summary>
        public static byte[] Logo(Data data, string supplierId)
        {
            PunchoutShop shop = data.PunchoutShops.FirstOrDefault(s => s.SupplierID + ".png" == supplierId);
            if (shop == null)
            {
                return null;
            }
            using var bitmap = new SKBitmap(170, 110);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                using var paint = new SKPaint { Color = SKColors.DarkBlue, IsAntialias = true };
                canvas.DrawText(shop.Name, 8, 60, SKTextAlign.Left, new SKFont(SKTypeface.Default, 14), paint);
            }
            return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }
    }
}
