/*
 * Declares data shapes for API replies: a grouped reply carrying several record lists, a flat
 * per-line order record, a wrapper around a list of those records, and a shipment record. All
 * members are auto-properties with no logic, so values are kept exactly as deserialized, with
 * dates and codes stored as strings.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class OSListAPIResponseBO
    {
        /// <summary>
        /// Elements are typed as object, so each entry must be cast or inspected by the code that
        /// reads it.
        /// </summary>
        public IList<object> FlagTable { get; set; }
        public IList<ShipDet> ds2 { get; set; }
        public IList<D> ds { get; set; }
        public IList<Count> Count { get; set; }
        public IList<LineItemID> LineItemIDs { get; set; }

    }
    public class OSAPIResponseBO
    {

        public string ORDER_NO { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        /// <summary>
        /// Held as double here, while OrderLineItemBO keeps its ISA_INTFC_LN as int, so moving a
        /// value between the two needs an explicit conversion.
        /// </summary>
        public double ISA_INTFC_LN { get; set; }
        public string ITEM_ID { get; set; }
        public string INSTALL_STORE { get; set; }
        public string ISA_LINE_STATUS { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        public string ORD_DATE { get; set; }
        public string LINEFIELD { get; set; }
        public string DESCR254 { get; set; }
        public string ORDER_STATUS { get; set; }
        public string IMAGE_URL { get; set; }
        public string APOINFO { get; set; }

    }
    public class OSNewListAPIResponseBO
    {
        /// <summary>
        /// The property carries the same name as its element type, so inside this class the name
        /// OSAPIResponseBO refers to the property, not the type.
        /// </summary>
        public List<OSAPIResponseBO> OSAPIResponseBO { get; set; }
    }
    public class ShipDet
    {
        public string SHIP_DATE { get; set; }
        public string SHIP_CNTR_ID { get; set; }
        public string ISA_TICKETNO { get; set; }
        public string ISA_USER_NAME { get; set; }
        public string ORDER_NO { get; set; }
        public string LOAD_ID { get; set; }
        public string ISA_LANE_ID { get; set; }
        public string ISA_STOP_NBR { get; set; }
        public string SHIP_TO_ID { get; set; }
        public string ISA_LOAD_STATUS { get; set; }
        public string ISA_SCAN_OFF_DTTM { get; set; }
    }
}
