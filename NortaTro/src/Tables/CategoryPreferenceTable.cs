namespace NortaTro.Tables
{
    /// <summary>
    /// The catalogue categories of the business unit (from Menu_GetMasterData) and whether the
    /// user chose each one as a search filter.
    /// </summary>
    public class CategoryPreferenceTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("BussinessUnit")]
        public string BussinessUnit { get; set; }

        [SQLite.Column("Description")]
        public string Description { get; set; }

        [SQLite.Column("FieldName")]
        public string FieldName { get; set; }

        [SQLite.Column("IsSelected")]
        public bool IsSelected { get; set; }
    }
}
