/*
 * Carries one work-order validation request as plain auto-properties with no logic; every field is
 * a string except the integer customerID, so requestDate and forPickUp arrive unparsed and any
 * check on them happens where they are read.
 */
namespace NortaTro.BOs
{
    public class GARDETRAValidateWorkOrderBO
    {
        public string requestID { get; set; }
        public string ORDERNO { get; set; }
        public int customerID { get; set; }
        public string workOrder { get; set; }
        public string requestDate { get; set; }
        public string techName { get; set; }
        public string techEmail { get; set; }
        public string techPhone { get; set; }
        public string shipto { get; set; }
        public string assetName { get; set; }
        public string assetMakeModel { get; set; }
        public string assetSerNo { get; set; }
        public string notes { get; set; }
        public string branch { get; set; }
        public string forPickUp { get; set; }
        public string POno { get; set; }
    }
}
