/*
 * Carries request and response data for line items. DeleteInLineItemBO and updateLineItemDetailsBO
 * name the user, business unit, site and items to act on, and SaveOrderResponseBO returns per-item
 * status in SuccessFLag rows and flag strings in FlagDt rows.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    class ShoppingCartUtilityBO
    {
    }

    public class DeleteInLineItemBO
    {
        public string userID { get; set; }
        public string userBU { get; set; }
        public string Session_WEBSITEID { get; set; }
        /// <summary>
        /// FilePath is an array, so several paths can travel with one delete request; ItemIdList
        /// pairs each ItemID with a UniqNum.
        /// </summary>
        public string[] FilePath { get; set; }
        public string ItemID { get; set; }
        public string LineNum { get; set; }
        public bool DeleteFlag { get; set; }
        public bool NAItemFlag { get; set; }

        public List<itemdetail> ItemIdList { get; set; }
    }
    public class itemdetail
    {
        public string ItemID { get; set; }
        public string UniqNum { get; set; }
    }

    public class updateLineItemDetailsBO
    {
        public string userID { get; set; }
        public string userBU { get; set; }
        public string Session_WEBSITEID { get; set; }
        /// <summary>
        /// fldToUpdate names the field and newValue carries its new value as text whatever the
        /// field's type; quantities in itemdetailqty are strings too.
        /// </summary>
        public string fldToUpdate { get; set; }
        public string ItemID { get; set; }
        public string LineNum { get; set; }
        public string newValue { get; set; }
        public bool NAItemFlag { get; set; }
        public List<itemdetailqty> ItemIdList { get; set; }
    }

    public class itemdetailqty
    {
        public string ItemId { get; set; }
        public string UniqNum { get; set; }
        public string Qty { get; set; }
    }

    public class SuccessFLag
    {
        public string ItemId { get; set; }
        public string Status { get; set; }
        public object Session_gotNSTK { get; set; }
        public object Session_CARTFAIL { get; set; }
    }

    public class FlagDt
    {
        public string dtCM { get; set; }
        public string Session_gotStock { get; set; }
        public string Session_gotNSTK { get; set; }
        public string Session_CARTFAIL { get; set; }
        /// <summary>
        /// is_Success and the session flags are strings, not bools, so callers compare text to read
        /// them.
        /// </summary>
        public string is_Success { get; set; }
    }

    public class SaveOrderResponseBO
    {
        /// <summary>
        /// Both lists start null until assigned.
        /// </summary>
        public IList<SuccessFLag> SuccessFLag { get; set; }
        public IList<FlagDt> _FlagDt { get; set; }
    }

}
