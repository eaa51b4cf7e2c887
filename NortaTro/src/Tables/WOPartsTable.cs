/*
 * Maps a SQLite table of parts tied to an ORDER_NO and WorkOrder, each with item, vendor and
 * manufacturer identifiers, a description, an origin URL and a SENT_FOR_SOURCING flag.
 */
namespace NortaTro.Tables
{
    public class WOPartsTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("ORDER_NO")]
        public string ORDER_NO { get; set; }

        [SQLite.Column("ITEM_ID")]
        public string ITEM_ID { get; set; }

        /// <summary>
        /// ORDERED_DATE is a string column, so sorting or comparing by date depends on the text
        /// format that was stored.
        /// </summary>
        [SQLite.Column("ORDERED_DATE")]
        public string ORDERED_DATE { get; set; }

        [SQLite.Column("VENDOR_ID")]
        public string VENDOR_ID { get; set; }

        [SQLite.Column("MFG_ITM_ID")]
        public string MFG_ITM_ID { get; set; }

        [SQLite.Column("ISA_MFG_FREEFORM")]
        public string ISA_MFG_FREEFORM { get; set; }

        [SQLite.Column("DESCR254")]
        public string DESCR254 { get; set; }

        [SQLite.Column("ISA_ORIG_URL")]
        public string ISA_ORIG_URL { get; set; }

        [SQLite.Column("WorkOrder")]
        public string WorkOrder { get; set; }

        [SQLite.Column("SENT_FOR_SOURCING")]
        public bool SENT_FOR_SOURCING { get; set; }
    }
}
