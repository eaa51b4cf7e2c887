namespace NortaTro.Tables
{
    /// <summary>
    /// The asset whose parts list (bill of material) is shown: one row at most.
    /// </summary>
    public class BOMTable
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
