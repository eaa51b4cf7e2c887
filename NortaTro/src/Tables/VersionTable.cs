using System;

namespace NortaTro.Tables
{
    /// <summary>
    /// One release note of the current version (MobileLogin HomeMenuBO.VersionTable).
    /// </summary>
    public class VersionTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("TASK_TITLE")]
        public string TASK_TITLE { get; set; }

        [SQLite.Column("ADD_DTTM")]
        public DateTime ADD_DTTM { get; set; }
    }
}
