/*
 * Groups three lists, each of a one-field row type: notification counts, favourite pages and
 * approval counts. The counts are strings.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class MasterDataBO
    {
        public IList<NotificationCount1> NotificationCount { get; set; }
        public IList<FavPage> FavPages { get; set; }
        public IList<RequestorApprovalCount> RequestorApprovalCount { get; set; }
    }

    public class FavPage
    {
        public string PAGE_TITLE { get; set; }
        public string PAGE_ID { get; set; }
    }

    public class NotificationCount1
    {
        public string NotificationCount { get; set; }
    }

    public class RequestorApprovalCount
    {
        /// <summary>
        /// TOTAL_COUNT is a string here but a double in OrderTotlaCount.
        /// </summary>
        public string TOTAL_COUNT { get; set; }
    }
}
