/*
 * Describes one cart line for the add-to-cart path: supplier and item identifiers, price,
 * description, manufacturer, quantity, unit, file and image names, plus session-derived flags.
 * Many members share names with the non-catalog entry object, so values can be carried across
 * field by field, but nothing here does that copy.
 */
namespace NortaTro.BOs
{
    public class CartBO
    {
        public string SUPPLIER_ID { get; set; }
        public string SUPPLIER_PART_NUM { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }

        public string INV_ITEM_ID { get; set; }
        public string Session_PUNCHIN { get; set; }
        public string PRICE { get; set; }
        
        public string ISA_USER_DEFINED_2 { get; set; }
        public string DESCR254 { get; set; }
        public string PRIORITY { get; set; }
        public string CLIENT_MFG_PART { get; set; }
        public string MANUFACTURER { get; set; }

        public string QUANTITY { get; set; }
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string Session_ID { get; set; } = "";
        public string UNIT_OF_MEASURE { get; set; }
        /// <summary>
        /// The only numeric member; apart from the two bool flags every other value is a string, so
        /// price and quantity need parsing by the consumer.
        /// </summary>
        public double ISA_UNIQ_NBR { get; set; }
        public bool rblcatalogVisible { get; set; }
        public string Session_CARTTAXEXMPTFLAG { get; set; }
        public string FILE_PATH { get; set; }
        public string OSession_gotNSTK { get; set; }
        public string Session_NonCatAttrib { get; set; }
        public string OSession_CARTFAIL { get; set; }
        public string isSucess { get; set; }
        public bool IsSrcNonCatalog { get; set; }
        public string IMAGE_NAME { get; set; }
        public string VendorID { get; set; }
        public string PaintColor  { get; set; }
    }
}
