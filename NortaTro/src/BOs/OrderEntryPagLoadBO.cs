/*
 * Pairs ISA_EMPLOYEE_ID with BUSINESS_UNIT, both plain string properties.
 */
namespace NortaTro.BOs
{
    public class OrderEntryPagLoadBO
    {
        public string ISA_EMPLOYEE_ID { get; set; }
        public string BUSINESS_UNIT { get; set; }
    }
}
