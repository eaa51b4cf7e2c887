/*
 * Holds one set of report filter choices as a sqlite-net row, with SNo assigned by SQLite on
 * insert. Every filter value is kept as plain text, including the employee, site and status
 * fields, and SQLite checks none of them against other tables.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class FilterPreferencesTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("Report")]
        public string Report { get; set; }
        [Column("OrderType")]
        public string OrderType { get; set; }
        [Column("ReportType")]
        public string ReportType { get; set; }
        [Column("SiteBU")]
        public string SiteBU { get; set; }
        [Column("EmployeeID")]
        public string EmployeeID { get; set; }
        [Column("EmployeeName")]
        public string EmployeeName { get; set; }
        [Column("OrderStatus")]
        public string OrderStatus { get; set; }
        [Column("OrderCategory")]
        public string OrderCategory { get; set; }

    }
}
