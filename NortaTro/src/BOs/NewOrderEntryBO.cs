/*
 * Gathers employee email, vendor ID and name, work order number and source as strings.
 */
namespace NortaTro.BOs
{
    public class NewOrderEntryBO
    {
        public string Employee_Email { get; set; }
        public string Vendor_ID { get; set; }
        public string Vendor_Name { get; set; }
        public string Work_Order_No { get; set; }
        public string Source { get; set; }
    }
}
