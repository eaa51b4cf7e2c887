/*
 * Maps a SQLite table whose rows each hold one IsUOMInfoVisible flag under an auto-assigned SNo
 * key.
 */
namespace NortaTro.Tables
{
    public class UOMInfoVisibility
    {
        [SQLite.Column("SNo"), SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int SNo { get; set; }

        [SQLite.Column("IsUOMInfoVisible")]
        public bool IsUOMInfoVisible { get; set; }

    }
}
