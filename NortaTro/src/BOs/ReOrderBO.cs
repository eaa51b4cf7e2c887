/*
 * Packs a reorder request: session values plus a list of LineItem entries, each naming an order, a
 * business unit, an item and an integer Quantity.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class ReOrderBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public IList<LineItem> LineItems { get; set; }

    }
  

    public class LineItem
    {
        public string Order_Number { get; set; }
        public string Business_unit_om { get; set; }
        public string INV_ITEM_ID { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Kept as a string here, unlike the double in LineItemID.
        /// </summary>
        public string ISA_INTFC_LN { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string MFG_ITM_ID { get; set; }

    }
}
