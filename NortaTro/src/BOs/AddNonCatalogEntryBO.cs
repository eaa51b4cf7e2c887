/*
 * Carries the fields of one non-catalog cart entry as a flat set of settable properties. It mixes
 * values typed on the form (supplier, part numbers, price, description, quantity, unit, due date,
 * vendor, paint color) with values copied from the session. It holds no logic, so whoever fills it
 * and whoever reads it must agree on the format of every string.
 */
namespace NortaTro.BOs
{
    public class AddNonCatalogEntryBO
    {
        public string txtSupplier { get; set; }
        public string txtSuppPartNum { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_PUNCHIN { get; set; }
        /// <summary>
        /// Price and quantity arrive as text, so parsing and range checks fall to the code that
        /// consumes this object.
        /// </summary>
        public string txtEstPrice { get; set; }
        public string txtDesc { get; set; }
        public string txtMfgPartNum { get; set; }
        public string txtMfgName { get; set; }

        public string txtQty { get; set; }
        public string DropUOM { get; set; }
        public bool rblcatalogVisible { get; set; }
        public string Session_CARTTAXEXMPTFLAG { get; set; }
        public string filePath { get; set; }
        public string OSession_gotNSTK { get; set; }
        public string Session_NonCatAttrib { get; set; }
        public string OSession_CARTFAIL { get; set; }
        public string isSucess { get; set; }
        public bool IsSrcNonCatalog { get; set; }
        public string DueDate { get; set; }
        /// <summary>
        /// Starts as an empty string instead of null, so readers get a non-null value unless a
        /// caller sets null.
        /// </summary>
        public string Session_ID { get; set; } = "";
        public string VendorID { get; set; }
        public string PaintColor { get; set; }

    }
}
