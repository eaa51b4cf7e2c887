/*
 * Carries an employee's full name and ID as two string properties.
 */
namespace NortaTro.BOs
{
    public class EmployeeDetailsBO
    {
        public string FullName { get; set; }
        public string EmployeeID { get; set; }
    }
}
