/*
 * Input for an approval request: QS_ values, a flag for arriving from an email link, and Session_
 * strings.
 */
namespace NortaTro.BOs
{
    public class NeedApproveBO
    {
        public string QS_fer { get; set; }
        public string QS_op { get; set; }
        public string QS_xyz { get; set; }
        public string QS_alt { get; set; }
        public string QS_ExchHome23 { get; set; }
        /// <summary>
        /// The only non-string member, defaulting to false when not set.
        /// </summary>
        public bool bFromEmailLink { get; set; }

        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_USERNAME { get; set; }
        public string Session_PUNCHIN { get; set; }
        public string Session_WorkOrderPnchInA { get; set; }
        public string Session_ValidateWorkOrder { get; set; }
        public string Session_CARTWOREQ { get; set; }
    }
}
