/*
 * Maps a SQLite table of order types that pairs each order_type with a Business_unit and
 * Order_desc; nothing makes order_type unique, so it may repeat across units.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class TypeTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("order_type")]
        public string order_type { get; set; }

        [SQLite.Column("Business_unit")]
        public string Business_unit { get; set; }

        [SQLite.Column("Order_desc")]
        public string Order_desc { get; set; }
    }
}
