/*
 * Groups employee, vendor and business unit IDs as public fields.
 */
namespace NortaTro.BOs
{
    public class GetPODetailsBO
    {
        public string Employee_id;
        public string Vendor_ID;
        public string Business_Unit;
    }
}
