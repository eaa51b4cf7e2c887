/*
 * Has the same four string fields as ObrorelKeyDDResponse, but is kept as a separate type.
 */
namespace NortaTro.BOs
{
    public class ObrorelLockDDResponse
    {
        public string SUPPLIER_ID { get; set; }
        public string FORM_NAME { get; set; }
        public string LABEL_NAME { get; set; }
        public string DD_VALUES { get; set; }
    }
}
