/*
 * Holds an exception record's ID, user, business unit, description and add time, all as plain
 * strings.
 */
namespace NortaTro.BOs
{
    public class ExceptionBO
    {
        public string ExceptionID { get; set; }
        public string userID { get; set; }
        public string BUSINESS_UNIT { get; set; }
        public string EXCEPTION_DESC { get; set; }
        public string ADD_DTTM { get; set; }
    }
}
