/*
 * One row of four strings: supplier, form, label and DD_VALUES text.
 */
namespace NortaTro.BOs
{
    public class ObrorelKeyDDResponse
    {
        public string SUPPLIER_ID { get; set; }
        public string FORM_NAME { get; set; }
        public string LABEL_NAME { get; set; }
        public string DD_VALUES { get; set; }
    }
}
