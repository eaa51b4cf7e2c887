/*
 * Maps a SQLite table of units of measure, each UnitofMeasure string with its Description, keyed
 * by an auto-assigned SNo.
 */
namespace NortaTro.Tables
{
    public class UOMTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("UnitofMeasure")]
        public string UnitofMeasure { get; set; }

        [SQLite.Column("Description")]
        public string Description { get; set; }
    }
}
