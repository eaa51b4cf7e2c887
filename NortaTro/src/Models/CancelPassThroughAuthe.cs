/*
 * Plain data carriers with no logic of their own, used to move request and email data between
 * layers. PassThroughAuthe holds user, order and purchase-order details, plus a list of name/value
 * pairs in customFields. CancelReq can name orders by number in OrderNoList, or name single lines
 * through a list of CancelItem. OSCItemsList and OSCEmailBO group OSCItem line entries under one
 * order number.
 */
using System.Collections.Generic;

namespace NortaTro.Models
{

    public class PassThroughAuthe
    {
        public string UserID { get; set; }
        public string UserBu { get; set; }
        public string EmailID { get; set; }
        public string PassWord { get; set; }
        public string OrderNumber { get; set; }
        public bool IsThirdParty { get; set; }
        public string PONumber { get; set; }
        public string WorkOrder { get; set; }
        /// <summary>
        /// Nothing here creates this list, so it stays null until a caller or deserializer assigns
        /// one.
        /// </summary>
        public List<customFields> customFields { get; set; }
        public bool HomepageRequest { get; set; }
    }

    public class customFields
    {
        public string customFieldName { get; set; }
        public string customFieldValue { get; set; }
    }
    public class CancelReq
    {
        /// <summary>
        /// CancelReq exposes public fields instead of properties, so change notification and
        /// property-only binding do not apply to it.
        /// </summary>
        public List<string> OrderNoList;
        public List<CancelItem> ItemList;
        public bool IsLineLevel;
        public string Reason;
        public string Name;

    }
    public class PickToDeliverReq
    {
        public List<string> LineList { get; set; }
        public string Order_No { get; set; }
        public string Bus_Unit { get; set; }
    }
    public class CancelItem
    {
        public string LineNo;
        public string ItemId;
        public string LineStatus;
        public string SupplierID;
        public string Supplier;
        public string PO_ID;
        public string PO_Line;
        /// <summary>
        /// Quantity is carried as a string, so any arithmetic needs parsing by the caller.
        /// </summary>
        public string Qty;
        public string SupplierPartNumber;
        public string Descr;
        /// <summary>
        /// The parameter order differs from the field order, with qty and pO_line last, so callers
        /// must pass values by this signature. For example, the ninth argument becomes Qty and the
        /// tenth becomes PO_Line. Every field is set here, and the class has no parameterless
        /// constructor.
        /// </summary>
        public CancelItem(string lineno, string itemid, string linestatus, string supplierID, string supplier, string pO_ID, string supplierPartNumber, string description, string qty,string pO_line)
        {
            LineNo = lineno;
            ItemId = itemid;
            LineStatus = linestatus;
            SupplierID = supplierID;
            Supplier = supplier;
            PO_ID = pO_ID;
            SupplierPartNumber = supplierPartNumber;
            Descr = description;
            Qty = qty;
            PO_Line = pO_line;
        }
    }

    public class OSCItemsList
    {
        public string OrderNo;
        public List<OSCItem> Items;
    }

    public class OSCItem
    {
        public string LineNumber;
        public string ItemId;
        public string Status;
    }
    public class OSCEmailBO
    {
        public string OrderNo;
        public string Reason;
        public List<OSCItem> Items;
        public string Name;
    }
}
