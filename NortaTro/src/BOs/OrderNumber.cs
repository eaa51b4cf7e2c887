/*
 * Holds one order's results: a priced request id, NONSTOCK text, duplicate, reorder and
 * invalid-quantity flags, its details and reorder reasons.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class OrderNumber
    {
        public string sReqIdPriced { get; set; }
        public string NONSTOCK { get; set; }
        public bool isduplicate { get; set; }
        public string OrderCount { get; set; }
        public bool isreorder { get; set; }
        public bool isinvalidQTY { get; set; }
        public OrderDetailsBO Orderdetails { get; set; }
        public List<ReorderReasonsBO> Reasons { get; set; }
    }
}
