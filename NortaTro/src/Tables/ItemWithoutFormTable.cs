/*
 * Records a supplier part number, a manufacturer part number and a FormAttribute string per
 * sqlite-net row, with SNo assigned by SQLite on insert.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class ItemWithoutFormTable
    {

        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }

        [Column("SupplierPartNO")]
        public string SupplierPartNO { get; set; }

        [Column("FormAttribute")]
        public string FormAttribute { get; set; }
        [Column("MFGPartNO")]
        public string MFGPartNO { get; set; }
    }
}
