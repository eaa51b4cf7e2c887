namespace NortaTro.Tables
{
    /// <summary>
    /// The pickup stores of the business unit and the supplier whose stock each holds
    /// (Menu_GetMasterData StoreLocBenDS).
    /// </summary>
    public class BentonvilleStoreListTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("StoreId")]
        public string StoreId { get; set; }

        [SQLite.Column("VendorId")]
        public string VendorId { get; set; }
    }
}
