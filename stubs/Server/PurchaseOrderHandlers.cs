// Stand-in backend: advanced supplier order entry, purchase orders raised with a supplier for a work order
// (OrderEntryPageLoad, GetSupplierPODetails, CreateNew_Click), over the suppliers and purchase orders of seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class PurchaseOrderHandlers
    {
        /// <summary>Parameter: {BUSINESS_UNIT, ISA_EMPLOYEE_ID}. The suppliers a PO can go to, and the user's POs.</summary>
        [Method(methodNames.OrderEntryPageLoad)]
        public static object PageLoad(Call call)
        {
            Data data = call.Data;
            List<Dictionary<string, string>> orders = Orders(data, call.Get("ISA_EMPLOYEE_ID"), call.Get("BUSINESS_UNIT"), null);
            return new Dictionary<string, object>
            {
                ["Message"] = "Success",
                ["VendorDetails"] = data.Suppliers.Where(s => !data.ShipTos.Any(t => t.WarehouseSupplierID == s.SupplierID)).OrderBy(s => s.Name)
                    .Select(s => new Dictionary<string, string> { ["VENDOR_NAME"] = s.Name, ["VENDOR_ID"] = s.SupplierID }).ToList(),
                ["POMessage"] = orders.Count > 0 ? "Showing As PO Details" : "No PO Details",
                ["PODetails"] = orders
            };
        }

        /// <summary>Parameter: {Employee_id, Vendor_ID, Business_Unit}. The user's POs with that supplier.</summary>
        [Method(methodNames.GetSupplierPODetails)]
        public static object SupplierPODetails(Call call)
        {
            return Orders(call.Data, call.Get("Employee_id"), call.Get("Business_Unit"), call.Get("Vendor_ID"));
        }

        /// <summary>
        /// Parameter: {Employee_Email, Vendor_ID, Vendor_Name, Work_Order_No, Source}. Raises a PO with the supplier for a
        /// work order of the user's business unit and answers it with its POno; an unknown supplier or work order is an
        /// empty answer.
        /// </summary>
        [Method(methodNames.CreateNew_Click)]
        public static object CreateNew(Call call)
        {
            Data data = call.Data;
            User user = data.Users.FirstOrDefault(u => string.Equals(u.Email, call.Get("Employee_Email"), StringComparison.OrdinalIgnoreCase)) ?? call.User;
            Supplier supplier = data.FindSupplier(call.Get("Vendor_ID"));
            WorkOrder workOrder = data.WorkOrders.FirstOrDefault(w => w.Number == call.Get("Work_Order_No") && string.Equals(w.BusinessUnit, user?.BusinessUnit, StringComparison.OrdinalIgnoreCase));
            if (user == null || supplier == null || workOrder == null)
            {
                return "";
            }
            int number = data.PurchaseOrders.Count + 1;
            var order = new PurchaseOrder
            {
                POID = $"PO{700100 + number}", OrderNo = $"W1{500100 + number}", UserID = user.UserID, BusinessUnit = user.BusinessUnit,
                SupplierID = supplier.SupplierID, WorkOrder = workOrder.Number, Created = DateTime.Now
            };
            data.PurchaseOrders.Add(order);
            Asset asset = data.Assets.FirstOrDefault(a => a.AssetID == workOrder.AssetID);
            return new Dictionary<string, object>
            {
                ["POno"] = order.POID, ["requestID"] = order.OrderNo, ["ORDERNO"] = order.OrderNo, ["customerID"] = 0, ["workOrder"] = workOrder.Number,
                ["requestDate"] = order.Created.ToString("MM/dd/yyyy"), ["techName"] = $"{user.FirstName} {user.LastName}", ["techEmail"] = user.Email,
                ["techPhone"] = user.Phone, ["shipto"] = workOrder.ShipTo, ["assetName"] = asset?.Description ?? "",
                ["assetMakeModel"] = asset == null ? "" : $"{asset.Make} {asset.Model}", ["assetSerNo"] = asset?.SerialNo ?? "", ["notes"] = workOrder.Notes ?? "",
                ["branch"] = supplier.City, ["forPickUp"] = "N"
            };
        }

        static List<Dictionary<string, string>> Orders(Data data, string userId, string businessUnit, string supplierId)
        {
            return data.PurchaseOrders
                .Where(o => string.Equals(o.UserID, userId, StringComparison.OrdinalIgnoreCase) && string.Equals(o.BusinessUnit, businessUnit, StringComparison.OrdinalIgnoreCase)
                    && (supplierId == null || o.SupplierID == supplierId))
                .OrderByDescending(o => o.Created)
                .Select(o => new Dictionary<string, string>
                {
                    ["Order_No"] = o.OrderNo, ["Vendor_Name"] = data.FindSupplier(o.SupplierID)?.Name ?? o.SupplierID, ["ISA_WORK_ORDER_NO"] = o.WorkOrder, ["PO_ID"] = o.POID
                }).ToList();
        }
    }
}
