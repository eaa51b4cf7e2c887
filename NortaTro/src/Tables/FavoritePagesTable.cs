/*
 * Maps a saved favorite page to a sqlite-net row with an auto-incremented SNo key and three text
 * columns: page name, display name and PAGE_ID.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class FavoritePagesTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("PageName")]
        public string PageName { get; set; }
        [Column("DisplayPageName")]
        public string DisplayPageName { get; set; }
        [Column("PAGE_ID")]
        public string PAGE_ID { get; set; }
    }
}
