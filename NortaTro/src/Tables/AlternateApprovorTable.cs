namespace NortaTro.Tables
{
    /// <summary>
    /// The employees who can be chosen as alternate approver (GetAlternateApproval).
    /// </summary>
    public class AlternateApprovorTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("EMPLOYEE_ID")]
        public string EMPLOYEE_ID { get; set; }

        [SQLite.Column("EMP_TEXT")]
        public string EMP_TEXT { get; set; }
    }
}
