/*
 * Holds supplier details as plain strings, with PackQty and OnHad needing parsing before any
 * arithmetic, plus IsVisible and IsExpanded flags; unlike the other classes in this namespace it
 * has no SQLite attributes or key.
 */
namespace NortaTro.Tables
{
    public class SupplierListTable
    {
        public string SupplierName { get; set; }
        public string Suppliers { get; set; }
        public string SupplierpartNumber { get; set; }
        public string Deliversby { get; set; }
        public string UOM { get; set; }
        public string OnHad { get; set; }
        public string PackQty { get; set; }
        public bool IsVisible { get; set; }

        public bool IsExpanded { get; set; }
    }
}
