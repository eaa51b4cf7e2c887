// Stand-in backend: the outside sites the app opens (GetReferenceSiteList, GetEncryptedCredentials for TechVault and
// for the sign-in pages of outside sites, PassThroughAuthe_PassAutheInitialize, the help desk's incident page with
// the user signed in through) and the menu's refresh (StoreRefreshDatetime).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class LinkHandlers
    {
        /// <summary>Parameter: the business unit. Its site's reference sites, [{BUSINESS_UNIT, SITE_DESC, SITE_URL}].</summary>
        [Method(methodNames.GetReferenceSiteList)]
        public static object GetReferenceSiteList(Call call)
        {
            Site site = call.Data.FindSite(call.Model.Trim());
            return (site?.ExternalSites ?? new List<ExternalSite>())
                .Select(e => new Dictionary<string, string> { ["BUSINESS_UNIT"] = site.BusinessUnit, ["SITE_DESC"] = e.Description, ["SITE_URL"] = e.Url }).ToList();
        }

        /// <summary>
        /// TechVault (module TechValut), parameter TechVaultBO{WO_Type, AssetID, Tradename}: {Token:[{token}]}, the
        /// address of TechVault signed in for the user, for a site with TechVault (else no Token table).
        /// Outside sites (module PassThroughAuthe), parameter "user ID|kind": T the Tech Hub address; L and H the
        /// user's sign-in ("user|password") for Microsoft (L) or the equipment portal (H), encrypted as the app
        /// decrypts it (StringEncryptionHelper, keyed by the user ID); an error text when the user has none.
        /// </summary>
        [Method(methodNames.GetEncryptedCredentials)]
        public static object GetEncryptedCredentials(Call call)
        {
            User user = call.User;
            Site site = call.Data.FindSite(user.BusinessUnit) ?? new Site();
            if (call.ModuleId == (int)moduleNames.TechValut)
            {
                Dictionary<string, object> answer = new Dictionary<string, object>();
                if (site.Features.TryGetValue("TechVaultAccess", out bool on) && on)
                {
                    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                    string url = $"{call.Data.Config.TechVaultUrl}?token={token}&user={Uri.EscapeDataString(user.UserID)}&wotype={Uri.EscapeDataString((call.Get("WO_Type") ?? "").Trim())}";
                    answer["Token"] = new[] { new Dictionary<string, string> { ["token"] = url } };
                }
                return answer;
            }
            string[] parts = call.Model.Split('|');
            string kind = parts.Length > 1 ? parts[1] : "";
            if (kind == "T")
            {
                return site.ExternalSites.FirstOrDefault(e => e.Description.Equals("Tech Hub", StringComparison.OrdinalIgnoreCase))?.Url ?? "";
            }
            if (!string.Equals(parts[0], user.UserID, StringComparison.OrdinalIgnoreCase) || !user.SiteLogins.TryGetValue(kind, out string login))
            {
                return "Error: no sign-in is kept for this site.";
            }
            return Encrypt(user.UserID, login);
        }

        /// <summary>TripleDES over UTF-16 text; the key is SHA1(UTF-16 key) zero-padded to 24 bytes, the IV the first 8
        /// bytes of SHA1 of nothing.</summary>
        static string Encrypt(string key, string text)
        {
            using TripleDES des = TripleDES.Create();
            byte[] desKey = new byte[24];
            SHA1.HashData(Encoding.Unicode.GetBytes(key)).CopyTo(desKey, 0);
            des.Key = desKey;
            des.IV = SHA1.HashData(new byte[0]).Take(8).ToArray();
            byte[] plain = Encoding.Unicode.GetBytes(text);
            return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }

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

        /// <summary>Parameter: {UserId, Region, RefreshReqDatetime}. Keeps the day of the user's last refresh; "Success".</summary>
        [Method(methodNames.StoreRefreshDatetime)]
        public static object StoreRefreshDatetime(Call call)
        {
            User user = call.User;
            if (!string.Equals(call.Get("UserId"), user.UserID, StringComparison.OrdinalIgnoreCase))
            {
                return "Failed: the refresh is not for the signed-in user.";
            }
            user.LastRefresh = call.Get("RefreshReqDatetime");
            Console.WriteLine($"refresh: {user.UserID} on {user.LastRefresh}");
            return "Success";
        }
    }
}
