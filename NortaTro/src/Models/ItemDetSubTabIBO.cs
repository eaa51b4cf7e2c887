/*
 * Carries the request values for loading one sub-tab of an item's details: the user's session
 * settings, the ItemID, the TabName and the current page URL, all strings that stay null until
 * set.
 */
namespace NortaTro.Models
{
    public class ItemDetSubTabIBO
    {
        #region Get Set Methods
        public string Session_UserID { get; set; }

        public string Session_BUSUNIT { get; set; }

        public string Session_ITEMMODE { get; set; }

        public string ItemID { get; set; }

        public string Session_DEPTIDN1 { get; set; }

        public string TabName { get; set; }

        public string Session_SITEPREFIX { get; set; }

        public string Session_CUSTID { get; set; }

        public string Session_GARDETRAEmp { get; set; }

        public string Session_CplusDbSQL { get; set; }

        public string CurrentPage_Url { get; set; }
        #endregion


    }
}
