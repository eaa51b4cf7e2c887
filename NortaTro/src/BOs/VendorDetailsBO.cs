/*
 * Pairs a vendor name and ID as public string fields.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class VendorDetailsBO 
    {
        public string VENDOR_NAME;
        public string VENDOR_ID;
    }
}
