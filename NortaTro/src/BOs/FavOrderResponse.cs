/*
 * Shape of the favorite-order response: lists of line items, a total count, order headers and
 * line-item images, with the count class shared with the favorite-item response. No member has a
 * JsonProperty attribute, so each property name must match its JSON key, and any list absent from
 * the payload stays null.
 */
#region Using Directives

using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    public class FavOrderResponse
    {
        public System.Collections.Generic.IList<LineItemData> LineItemData { get; set; }
        public System.Collections.Generic.IList<TotalCount> totalCount { get; set; }
        public System.Collections.Generic.IList<HeaderData> HeaderData { get; set; }
        public System.Collections.Generic.IList<LineItemImgData> LineItemImgData { get; set; }
    }

    public class LineItemImgData
    {
        public string BUSINESS_UNIT_OM { get; set; }
        public string ORDER_NO { get; set; }
        /// <summary>
        /// ISA_INTFC_LN here and FAV_ORDER_ID in HeaderData are doubles, so integer use needs a
        /// cast.
        /// </summary>
        public double ISA_INTFC_LN { get; set; }
        public string ISA_ORIG_URL { get; set; }
        public string ISA_ITEM { get; set; }
    }

    public class HeaderData
    {
        public double FAV_ORDER_ID { get; set; }
        public string ORDER_NO { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        public string BUSINESS_UNIT { get; set; }
        public string ISA_PRIORITY_FLAG { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        public string ORDERED_FOR { get; set; }
        public string ORDER_CATEGORY { get; set; }
        public string ORDER_SUBCATEGORY { get; set; }
        public string ORDER_DESC { get; set; }
        public string IMG_URL { get; set; }
        
    }
}
