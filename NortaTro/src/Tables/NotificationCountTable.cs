/*
 * Holds a notification count as a double in a sqlite-net row keyed by an auto-incremented SNo.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class NotificationCountTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("NotificationCount")]
        public double NotificationCount { get; set; }
    }
}
