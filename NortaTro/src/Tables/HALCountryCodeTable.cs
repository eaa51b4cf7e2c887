/*
 * Maps a SQLite table that holds COUNTRY_2CHAR strings under an auto-assigned SNo key; nothing
 * here enforces the length of the code.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class HALCountryCodeTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("COUNTRY_2CHAR")]
        public string COUNTRY_2CHAR { get; set; }

    }
}
