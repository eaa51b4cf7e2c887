/*
 * Maps a SQLite table that pairs a Set_Id with a VendorId and VendorName; only SNo is unique, so
 * the same vendor may appear more than once.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class HALVendorListTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }
        [SQLite.Column("Set_Id")]
        public string Set_Id { get; set; }

        [SQLite.Column("VendorId")]
        public string VendorId { get; set; }

        [SQLite.Column("VendorName")]
        public string VendorName { get; set; }
    }
}
