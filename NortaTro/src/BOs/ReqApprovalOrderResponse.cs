/*
 * Carries a requisition approval result as text: session values, label texts with their visibility
 * held as strings, and bSuccess as a string rather than a bool.
 */
namespace NortaTro.BOs
{
    public class ReqApprovalOrderResponse
    {
        public string Session_APPROVALTYPE { get; set; }
        public object Session_OrdPlacedBy { get; set; }
        public string Session_ReqID_Name { get; set; }
        public string Session_ReqID_Value { get; set; }
        public string lblMsgrslt { get; set; }
        public string lblDBErr1 { get; set; }
        public string lblDBErr1_Visible { get; set; }
        public string lblDBErr { get; set; }
        public string lblDBErr_Visible { get; set; }
        public string bSuccess { get; set; }
        public string strApproveString { get; set; }
    }
}
