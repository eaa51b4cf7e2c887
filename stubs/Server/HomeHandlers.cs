// Stand-in backend: the home page calls (Homepage_Pageload, Menu_GetMasterData, TermsnConditionAccept_Click).
using System;
using System.Collections.Generic;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class HomeHandlers
    {
        /// <summary>The string flags of FrontEndFlags[0], each "True" or "False" from the site's features.</summary>
        static readonly string[] FeatureFlags =
        {
            "PunchoutAccess", "NonCatalogRequestAccess", "SupplierOrderEntryAccess", "TechVaultAccess", "TechHubAccess",
            "ReferenceSiteAccess", "HelpAccess", "TruckStock", "InteractiveImages", "AdvancedSupplierOrderEntry"
        };

        /// <summary>Parameter: HomePageBO{UserID, BUSUNIT, ...}. The HomePageAPIResponseBO the home page builds its tiles from.</summary>
        [Method(methodNames.Homepage_Pageload)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            User user = data.FindUser(call.Get("UserID")) ?? call.User;
            if (user == null)
            {
                return Json.Refuse("1", "The user ID is not known.");
            }
            Site site = data.FindSite(user.BusinessUnit) ?? new Site();
            Dictionary<string, string> flags = FeatureFlags.ToDictionary(f => f, f => site.Features.TryGetValue(f, out bool on) && on ? "True" : "False");
            flags["SESSION_SiteContractFlag"] = site.SiteContractFlag ?? "N";
            flags["SESSION_UserTAndCFlag"] = user.TermsAccepted ? "Y" : "";
            flags["Session_StoreLocation"] = user.HomeStore ?? "";
            List<ShipTo> shipTos = data.ShipTos.Where(s => string.Equals(s.BusinessUnit, user.BusinessUnit, StringComparison.OrdinalIgnoreCase)).ToList();
            return new Dictionary<string, object>
            {
                ["FrontEndFlags"] = new[] { flags },
                ["Pickup_VendorList"] = data.Suppliers.Where(s => s.Pickup).Select(Vendor).ToList(),
                ["HallVendorsTbl"] = data.Suppliers.Where(s => s.HoldAtLocation).Select(Vendor).ToList(),
                ["HalCountryCodeTbl"] = site.HoldAtLocationCountries.Select(c => new Dictionary<string, string> { ["COUNTRY_2CHAR"] = c }).ToList(),
                ["TradeCatalogList"] = data.Items.Select(i => i.Category).Where(c => !string.IsNullOrEmpty(c)).Distinct().OrderBy(c => c)
                    .Select(c => new Dictionary<string, string> { ["BUSINESS_UNIT_OM"] = user.BusinessUnit, ["DESCR"] = c, ["FIELDNAME"] = c }).ToList(),
                ["FavOrder_Category"] = data.Orders.Where(o => string.Equals(o.UserID, user.UserID, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(o.FavCategory))
                    .Select(o => new { o.FavCategory, o.FavSubCategory }).Distinct()
                    .Select(o => new Dictionary<string, string> { ["Order_Category"] = o.FavCategory, ["Order_Sub_Category"] = o.FavSubCategory ?? "" }).ToList(),
                ["SortingTable"] = site.SortColumns.Select(c => new Dictionary<string, string> { ["SortedColumns"] = c }).ToList(),
                ["StoreLocBenDS"] = shipTos.Where(s => data.FindSupplier(s.WarehouseSupplierID) != null).Select(s => new Dictionary<string, string>
                {
                    ["Session_StoreLocBen"] = s.CustID,
                    ["Session_InventorySupplierID"] = s.WarehouseSupplierID,
                    ["Bentonville_Address"] = Address(data.FindSupplier(s.WarehouseSupplierID))
                }).ToList(),
                ["ExternalSiteList"] = site.ExternalSites.Select(e => new Dictionary<string, string> { ["BUSINESS_UNIT"] = site.BusinessUnit, ["SITE_DESC"] = e.Description, ["SITE_URL"] = e.Url }).ToList()
            };
        }

        static Dictionary<string, string> Vendor(Supplier supplier)
        {
            return new Dictionary<string, string> { ["SETID"] = supplier.SetID, ["VENDOR_ID"] = supplier.SupplierID, ["NAME1"] = supplier.Name };
        }

        static string Address(Supplier supplier)
        {
            return $"{supplier.Address1}, {supplier.City}, {supplier.State} {supplier.Postal}";
        }

        /// <summary>
        /// Parameter: the user's session values (a positional tuple whose field names the app does not show), so the
        /// token's user is used. The bell count, the requestor-approval count and the favourite pages.
        /// </summary>
        [Method(methodNames.Menu_GetMasterData)]
        public static object GetMasterData(Call call)
        {
            Data data = call.Data;
            User user = call.User;
            int unread = data.Notifications.Count(n => string.Equals(n.UserID, user.UserID, StringComparison.OrdinalIgnoreCase) && !n.Archived);
            int waiting = data.Orders.Count(o => string.Equals(o.ApproverID, user.UserID, StringComparison.OrdinalIgnoreCase) && o.Status == "Waiting Requestor Approval");
            return new Dictionary<string, object>
            {
                ["NotificationCount"] = new[] { new Dictionary<string, string> { ["NotificationCount"] = unread.ToString() } },
                ["RequestorApprovalCount"] = new[] { new Dictionary<string, string> { ["TOTAL_COUNT"] = waiting.ToString() } },
                ["FavPages"] = user.FavPages.Select(p => new Dictionary<string, string> { ["PAGE_TITLE"] = p.Title, ["PAGE_ID"] = p.PageID }).ToList()
            };
        }

        /// <summary>Parameter: "". The calling user accepts the terms and conditions; the app looks for "True".</summary>
        [Method(methodNames.TermsnConditionAccept_Click)]
        public static object AcceptTerms(Call call)
        {
            User user = call.User;
            if (user == null)
            {
                return "False";
            }
            user.TermsAccepted = true;
            return "True";
        }
    }
}
