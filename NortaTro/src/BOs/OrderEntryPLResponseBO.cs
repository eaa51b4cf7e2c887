/*
 * Bundles vendor and PO detail lists with two messages; a list is null when unset.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class OrderEntryPLResponseBO
    {
        public List<VendorDetailsBO> VendorDetails { get; set; }
        public List<PODetailsBO> PODetails { get; set; }
        public string POMessage { get; set; }
        public string Message { get; set; }
    }
}
