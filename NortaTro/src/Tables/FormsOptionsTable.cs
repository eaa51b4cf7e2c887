/*
 * Stores an OPTIONS string for one form question, matched to FormsTable rows by the FORMNAME and
 * QUESTIONNO values that both tables carry.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class FormsOptionsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("FORMNAME")]
        public string FORMNAME { get; set; }

        [Column("QUESTIONNO")]
        public double QUESTIONNO { get; set; }

        [Column("OPTIONS")]
        public string OPTIONS { get; set; }
    }
}
