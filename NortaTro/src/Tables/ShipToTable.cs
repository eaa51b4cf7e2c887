/*
 * Maps a SQLite table of ship-to locations for a CUSTID, each with a LOCNAME, a COUNTRY and a
 * latitude/longitude pair, keyed by an auto-assigned SNo.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class ShipToTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("CUSTID")]
        public string CUSTID { get; set; }
        [SQLite.Column("LOCNAME")]
        public string LOCNAME { get; set; }

        /// <summary>
        /// The coordinates are non-nullable doubles, so a row whose position was never set reads
        /// 0.0, 0.0 rather than empty.
        /// </summary>
        [SQLite.Column("LATITUDE")]
        public double LATITUDE { get; set; }

        [SQLite.Column("LONGITUDE")]
        public double LONGITUDE { get; set; }

        [SQLite.Column("COUNTRY")]
        public string COUNTRY { get; set; }
    }
}
