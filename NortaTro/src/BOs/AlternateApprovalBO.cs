/*
 * Carries one alternate-approval request: the affected user, the acting session user, role and
 * site, the selected approver, a delete flag, and existing-approver and name values.
 */
namespace NortaTro.BOs
{
    public  class AlternateApprovalBO
    {
        public string UserId { get; set; }
        public string Session_UserId { get; set; }
        public string Session_UserRole { get; set; }
        public string SiteValue { get; set; }
        public string ReqApp_Selected { get; set; }
        public bool Delete_Checked { get; set; }
        public string Session_WEBSITED { get; set; }
        public string AppExist { get; set; }
        public string Name { get; set; }

    }
}
