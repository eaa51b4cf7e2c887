/*
 * Describes one question of a form as a sqlite-net row. FORMNAME and QUESTIONNO place the question
 * within its form, while SNo is only the auto-incremented storage key. MANDATORY, ISACTIVE and
 * TYPE are text rather than booleans or enums, so callers compare string values. The numeric
 * limits are nullable, so a missing limit is stored as NULL instead of 0.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class FormsTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }

        [Column("FORMNAME")]
        public string FORMNAME { get; set; }

        [Column("QUESTIONNO")]
        public double QUESTIONNO { get; set; }

        [Column("QUESTIONS")]
        public string QUESTIONS { get; set; }

        [Column("MANDATORY")]
        public string MANDATORY { get; set; }

        [Column("TYPE")]
        public string TYPE { get; set; }

        /// <summary>
        /// Null when no value is stored; the nullable type keeps this distinct from a real 0.
        /// MINNUMBER and MAXNUMBER below work the same way.
        /// </summary>
        [Column("MAXLENGTH")]
        public double? MAXLENGTH { get; set; }

        [Column("ISACTIVE")]
        public string ISACTIVE { get; set; }

        [Column("PREFILLTEXT")]
        public string PREFILLTEXT { get; set; }

        [Column("ADDITIONALINFO")]
        public string ADDITIONALINFO { get; set; }

        [Column("MINNUMBER")]
        public double? MINNUMBER { get; set; }

        [Column("MAXNUMBER")]
        public double? MAXNUMBER { get; set; }

        [Column("PLACEHOLDERTEXT")]
        public string PLACEHOLDERTEXT { get; set; }

        [Column("ATTACHMENT")]
        public string ATTACHMENT { get; set; }

        [Column("ATTACHMENT_FILE_NAME")]
        public string ATTACHMENT_FILE_NAME { get; set; }

      [Column("ATTACHMENT_LABEL")]
        public string ATTACHMENT_LABEL { get; set; }

        [Column("ATTACHMENT_DESC")]
        public string ATTACHMENT_DESC { get; set; }
    }
}
