/*
 * Maps a SQLite table of suppliers, each with a BussinessUnit, Description and VendorId, and
 * stores an IsSelected flag per row.
 */
using System; using SQLite;

namespace NortaTro.Tables
{
    public class SupplierTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("BussinessUnit")]
        public string BussinessUnit { get; set; }

        [SQLite.Column("Description")]
        public string Description { get; set; }

        [SQLite.Column("VendorId")]
        public string VendorId { get; set; }

        /// <summary>
        /// SQLite-net stores this bool as an integer 0 or 1, and it reads false for any row that
        /// never set it.
        /// </summary>
        [SQLite.Column("IsSelected")]
        public bool IsSelected { get; set; }
    }
}
