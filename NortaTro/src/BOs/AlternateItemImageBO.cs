/*
 * Carries an alternate item image submission: the sender, the business unit, the image and its
 * name, the item and supplier identifiers, and any existing image URL.
 */
namespace NortaTro.BOs
{
    public class AlternateItemImageBO
    {
        public string Employee_ID { get; set; }
        public string Employee_Name { get; set; }
        public string Employee_Email { get; set; }
        public string BU { get; set; }
        /// <summary>
        /// A string rather than a byte array, so the image bytes must already be encoded as text
        /// when they reach it.
        /// </summary>
        public string ImageBytes { get; set; }
        public string ImageName { get; set; }
        public string VNDR_ITM_ID { get; set; }
        public string Supplier_Name { get; set; }
        public string Supplier_PartNo { get; set; }
        public string Manufacturer { get; set; }
        public string MFG_VNDR_ITM_ID { get; set; }
        public string Existing_Img_Url { get; set; }
    }
}
