/*
 * Maps the SQLite table of order line items and also acts as a bindable object by deriving from
 * BaseViewModel. Most columns are auto-properties, but IsPriority and CartTableQTY keep backing
 * fields and assign them through SetProperty, so only writes to those two go through the base
 * class. SNo is the auto-assigned key, VendorID is mapped under its property name, and Filepaths
 * is left out of the table.
 */
using System.Collections.Generic;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Tables
{
    public class WalOrderLineItemsTable : BaseViewModel
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("OrderNo")]
        public string OrderNo { get; set; }

        [SQLite.Column("ItemID")]
        public string ItemID { get; set; }

        [SQLite.Column("SearchImage")]
        public string SearchImage { get; set; }

        [SQLite.Column("ImageURL")]
        public string ImageURL { get; set; }

        [SQLite.Column("ItemDesc")]
        public string ItemDesc { get; set; }

        [SQLite.Column("MfgName")]
        public string MfgName { get; set; }

        [SQLite.Column("MfgPartNo")]
        public string MfgPartNo { get; set; }

        /// <summary>
        /// SupplierPartNum here and SupplierPartNo further down are two separate columns; writing
        /// one leaves the other unchanged.
        /// </summary>
        [SQLite.Column("SupplierPartNum")]
        public string SupplierPartNum { get; set; }

        [SQLite.Column("SupplierID")]
        public string SupplierID { get; set; }

        [SQLite.Column("RcmdSupplierName")]
        public string RcmdSupplierName { get; set; }

        [SQLite.Column("UOM")]
        public string UOM { get; set; }

        [SQLite.Column("RFQ")]
        public string RFQ { get; set; }

        /// <summary>
        /// Quantity and min_order_qty are doubles while package_qty is a string, so comparing a
        /// quantity with the pack size needs parsing first.
        /// </summary>
        [SQLite.Column("Quantity")]
        public double Quantity { get; set; }


        [SQLite.Column("ChargeCode")]
        public string ChargeCode { get; set; }

        [SQLite.Column("package_qty")]
        public string package_qty { get; set; }

        [SQLite.Column("min_order_qty")]
        public double min_order_qty { get; set; }

        [SQLite.Column("EmployeeID")]
        public string EmployeeID { get; set; }

        [SQLite.Column("CustomerNotes")]
        public string CustomerNotes { get; set; }

        [SQLite.Column("IsTaxExempt")]
        public bool IsTaxExempt { get; set; }

        bool _isPriority;
        [SQLite.Column("IsPriority")]
        public bool IsPriority
        {
            get => _isPriority;
            // Assigning through SetProperty rather than writing _isPriority directly keeps the
            // base-class call in the path; setting the field itself would skip it.
            set => SetProperty(ref _isPriority, value);
        }

        /// <summary>
        /// DueDate is text, not a date type, so its format is whatever the writer stored.
        /// </summary>
        [SQLite.Column("DueDate")]
        public string DueDate { get; set; }

        [SQLite.Column("ItemType")]
        public LineItemType ItemType { get; set; }

        [SQLite.Column("ItemImagePath")]
        public string ItemImagePath { get; set; }

        [SQLite.Column("Supplier")]
        public string Supplier { get; set; }

        [SQLite.Column("SupplierPartNo")]
        public string SupplierPartNo { get; set; }

        [SQLite.Column("IsNonCatForm")]
        public bool IsNonCatForm { get; set; }

        [SQLite.Column("BasePrice")]
        public double BasePrice { get; set; }

        [SQLite.Column("UnitPrice")]
        public double UnitPrice { get; set; }

        [SQLite.Column("SAPArticleNumber")]
        public string SAPArticleNumber { get; set; }

        [SQLite.Column("IsPunchoutItem")]
        public bool IsPunchoutItem { get; set; }

        [SQLite.Column("ItemLocation")]
        public string ItemLocation { get; set; }

        /// <summary>
        /// QtyAvailable is a string, unlike the double Quantity, so numeric comparison needs
        /// parsing.
        /// </summary>
        [SQLite.Column("QtyAvailable")]
        public string QtyAvailable { get; set; }

        /// <summary>
        /// This property has no Column attribute, but SQLite-net still maps public read-write
        /// properties, so it is stored in a column named VendorID, separate from SupplierID.
        /// </summary>
        public string VendorID { get; set; }

        [SQLite.Column("ItemCat")]
        public string ItemCat { get; set; }
        /// <summary>
        /// CoreCharge and VariablePricing are strings even though they read like amounts.
        /// </summary>
        [SQLite.Column("CoreCharge")]
        public string CoreCharge { get; set; }

        [SQLite.Column("VariablePricing")]
        public string VariablePricing { get; set; }


        [SQLite.Column("FilePath")]
        public string FilePath { get; set; }

        [SQLite.Column("ISA_WBS_ELMT")]
        public string ISA_WBS_ELMT { get; set; }

        [SQLite.Column("IsSrcNonCatalog")]
        public bool IsSrcNonCatalog { get; set; }

        [SQLite.Column("LINE_FIELD_C6")]
        public string LINE_FIELD_C6 { get; set; }

        [SQLite.Column("IsRefrigerant")]
        public bool IsRefrigerant { get; set; }

        [SQLite.Column("CatalogAvailable")]
        public bool CatalogAvailable { get; set; }

        [SQLite.Column("FormAttribute")]
        public string FormAttribute { get; set; }

        double _cartTableQTY;
        [SQLite.Column("CartTableQTY")]
        public double CartTableQTY
        {
            get => _cartTableQTY;
            // Same SetProperty pattern as IsPriority; CartTableQTY is a separate column from
            // Quantity, so the two can differ.
            set => SetProperty(ref _cartTableQTY, value);
        }

        [SQLite.Column("UniqNum")]
        public string UniqNum { get; set; }


        /// <summary>
        /// SQLite-net cannot store a List&lt;string&gt; column, so this property is ignored;
        /// FilePath holds the stored string.
        /// </summary>
        List<string> _filepath;
        /// <summary>
        /// Ignore keeps SQLite-net from mapping this property, so Filepaths is null on a row read
        /// back from the table, and nothing in this class fills it from FilePath or writes it back
        /// there.
        /// </summary>
        [SQLite.Ignore]
        public List<string> Filepaths
        {
            get => _filepath;
            set => SetProperty(ref _filepath, value);
        }



    }
}
