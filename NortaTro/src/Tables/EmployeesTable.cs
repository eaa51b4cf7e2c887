namespace NortaTro.Tables
{
    /// <summary>
    /// The employees of the user's business unit (MobileLogin EmployeeCC), offered as charge-to
    /// employees and as colleagues to share with.
    /// </summary>
    public class EmployeesTable
    {
        [SQLite.Column("SNo"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int SNo { get; set; }

        [SQLite.Column("EmpId")]
        public string EmpId { get; set; }

        [SQLite.Column("FirstName")]
        public string FirstName { get; set; }

        [SQLite.Column("Email")]
        public string Email { get; set; }

        [SQLite.Column("Region")]
        public string Region { get; set; }
    }
}
