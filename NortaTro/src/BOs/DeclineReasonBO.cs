/*
 * Carries one decline reason, order and line identifiers and comments, with a list of
 * ItemDetailsBO entries that each name an order and a line.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class DeclineReasonBO
    {
        public string DeclineReason { get; set; }
        public string NumberOrder { get; set; }
        public string LineNo { get; set; }
        public string Comments { get; set; }
        public List<ItemDetailsBO> ItemDetails { get; set; }
    }

    public class ItemDetailsBO
    {
        public string LINE_NBR { get; set; }
        public string ORDER_NO { get; set; }
    }

}
