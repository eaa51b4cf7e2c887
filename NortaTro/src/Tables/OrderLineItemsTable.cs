/*
 * Describes one line of an order as a sqlite-net row with an auto-incremented SNo key. It shares
 * the OrderNo column with OrderDetailsTable, but no foreign key is declared, so SQLite does not
 * enforce that a matching order exists. Quantity, min_order_qty and CartTableQTY are doubles,
 * while package_qty and QtyAvailable are text, so the text ones must be parsed before any
 * arithmetic with the others.
 */
using NortaTro.BOs;
using SQLite;

namespace NortaTro.Tables
{
    public class OrderLineItemsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }

        [Column("OrderNo")]
        public string OrderNo { get; set; }
        [Column("ItemID")]
        public string ItemID { get; set; }
        [Column("SearchImage")]
        public string SearchImage { get; set; }
        [Column("ImageURL")]
        public string ImageURL { get; set; }
        [Column("ItemDesc")]
        public string ItemDesc { get; set; }
        [Column("MfgName")]
        public string MfgName { get; set; }
        [Column("MfgPartNo")]
        public string MfgPartNo { get; set; }
        [Column("SupplierPartNum")]
        public string SupplierPartNum { get; set; }
        [Column("SupplierID")]
        public string SupplierID { get; set; }
        [Column("RcmdSupplierName")]
        public string RcmdSupplierName { get; set; }
        [Column("UOM")]
        public string UOM { get; set; }
        [Column("RFQ")]
        public string RFQ { get; set; }
        [Column("Quantity")]
        public double Quantity { get; set; }
        [Column("ChargeCode")]
        public string ChargeCode { get; set; }
        [Column("package_qty")]
        public string package_qty { get; set; }
        [Column("min_order_qty")]
        public double min_order_qty { get; set; }
        [Column("EmployeeID")]
        public string EmployeeID { get; set; }
        [Column("CustomerNotes")]
        public string CustomerNotes { get; set; }
        [Column("IsTaxExempt")]
        public bool IsTaxExempt { get; set; }
        [Column("IsPriority")]
        public bool IsPriority { get; set; }
        /// <summary>
        /// DueDate is text here, unlike the DateTime DueDate in OrderDetailsTable, so copying a
        /// value between the two needs a conversion.
        /// </summary>
        [Column("DueDate")]
        public string DueDate { get; set; }
        /// <summary>
        /// An enum column, so changing the members of LineItemType can change how saved rows read
        /// back.
        /// </summary>
        [Column("ItemType")]
        public LineItemType ItemType { get; set; }
        [Column("ItemImagePath")]
        public string ItemImagePath { get; set; }
        /// <summary>
        /// Supplier and SupplierPartNo are columns separate from SupplierID and SupplierPartNum,
        /// and writing one pair does not fill the other.
        /// </summary>
        [Column("Supplier")]
        public string Supplier { get; set; }
        [Column("SupplierPartNo")]
        public string SupplierPartNo { get; set; }
        [Column("IsNonCatForm")]
        public bool IsNonCatForm { get; set; }
        [Column("BasePrice")]
        public double BasePrice { get; set; }
        /// <summary>
        /// BasePrice and UnitPrice are independent doubles, and nothing here derives one from the
        /// other.
        /// </summary>
        [Column("UnitPrice")]
        public double UnitPrice { get; set; }
        [Column("SAPArticleNumber")]
        public string SAPArticleNumber { get; set; }
        [Column("IsPunchoutItem")]
        public bool IsPunchoutItem { get; set; }
        [Column("ItemLocation")]
        public string ItemLocation { get; set; }
        [Column("QtyAvailable")]
        public string QtyAvailable { get; set; }
        /// <summary>
        /// Without a Column attribute, sqlite-net still maps this property and uses VendorID as the
        /// column name.
        /// </summary>
        public string VendorID { get; set; }
        [Column("ItemCat")]
        public string ItemCat { get; set; }
        /// <summary>
        /// CoreCharge and VariablePricing are stored as text, not as numbers or booleans.
        /// </summary>
        [Column("CoreCharge")]
        public string CoreCharge { get; set; }
        [Column("VariablePricing")]
        public string VariablePricing { get; set; }

        [Column("FilePath")]
        public string FilePath { get; set; }
        [Column("ISA_WBS_ELMT")]
        public string ISA_WBS_ELMT { get; set; }

        [Column("IsSrcNonCatalog")]
        public bool IsSrcNonCatalog { get; set; }
        [Column("LINE_FIELD_C6")]
        public string LINE_FIELD_C6 { get; set; }

        [Column("IsRefrigerant")]
        public bool IsRefrigerant { get; set; }

        [Column("CatalogAvailable")]
        public bool CatalogAvailable { get; set; }

        [Column("FormAttribute")]
        public string FormAttribute { get; set; }

        [Column("CartTableQTY")]
        public double CartTableQTY { get; set; }

        [Column("UniqNum")]
        public string UniqNum { get; set; }
        [Column("chkDelete")]
        public string chkDelete { get; set; }
    }
}
