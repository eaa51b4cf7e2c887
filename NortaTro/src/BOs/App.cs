/*
 * Records one analytics event: who and in which session, the activity, the current and last viewed
 * vendor items, search input and result details, and order and work order numbers.
 */
namespace NortaTro.BOs
{
	public class App
	{
        public string USER_ID { get; set; }
        public string SOURCE { get; set; }
        public string SESSION_ID { get; set; }
        public string USER_ACTIVITY { get; set; }
        public string VENDOR_ID { get; set; }
        public string VENDOR_ITEM_ID { get; set; }
        public string LAST_ITEM_VENDOR_ID { get; set; }
        public string LAST_ITEM_VENDOR_ITEM_ID { get; set; }
        public string SOLR_INPUT { get; set; }
        public string SOLR_ITEM_INDEX { get; set; }
        /// <summary>
        /// The count, index and score are stored as strings, so whoever fills them formats the
        /// numbers.
        /// </summary>
        public string SOLR_ITEMS_FOUND { get; set; }
        public string SOLR_SCORE { get; set; }
        public string SOLR_QUERY { get; set; }
        public string ORDER_NO { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
    }
}
