namespace NortaTro.Tables
{
    /// <summary>
    /// The user's current alternate requestor approver (GetAlternateApproval ISA_REQ_APR_ALT).
    /// </summary>
    public class ExistApprovorTbl
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("Exist_Req_Approvor")]
        public string Exist_Req_Approvor { get; set; }
    }
}
