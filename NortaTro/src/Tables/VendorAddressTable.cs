/*
 * Maps a SQLite table of vendor addresses with Latitude and Longitude doubles; coordinates that
 * were never set read as 0.0.
 */
namespace NortaTro.Tables
{
    public class VendorAddressTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("Address")]
        public string Address { get; set; }

        [SQLite.Column("Latitude")]
        public double Latitude { get; set; }

        [SQLite.Column("Longitude")]
        public double Longitude { get; set; }
    }
}
