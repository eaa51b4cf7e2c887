/*
 * Tracks whether a notification, identified by a double NotificationId, has been read; IsRead is
 * stored as 0 or 1.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class NotificationTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("NotificationId")]
        public double NotificationId { get; set; }
        [Column("IsRead")]
        public bool IsRead { get; set; }
    }
}
