/*
 * Maps a SQLite table of string key/value pairs; Key has no unique constraint, so a lookup by Key
 * can match several rows.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class UserDictionaryTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("Key")]
        public string Key { get; set; }

        [SQLite.Column("Value")]
        public string Value { get; set; }
    }
}
