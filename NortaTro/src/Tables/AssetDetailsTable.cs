namespace NortaTro.Tables
{
    /// <summary>
    /// The asset last scanned from its QR code: one row at most.
    /// </summary>
    public class AssetDetailsTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("AssetID")]
        public string AssetID { get; set; }

        [SQLite.Column("Make")]
        public string Make { get; set; }

        [SQLite.Column("Model")]
        public string Model { get; set; }

        [SQLite.Column("SerialNo")]
        public string SerialNo { get; set; }
    }
}
