/*
 * Stores a manufacturer part number and part name pair as a sqlite-net row with an
 * auto-incremented SNo key.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class InteractiveDiagramItemsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("MfgPartNO")]
        public string MfgPartNO { get; set; }
        [Column("MfgPartName")]
        public string MfgPartName { get; set; }
    }
}
