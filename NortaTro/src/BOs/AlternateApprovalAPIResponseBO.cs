/*
 * Maps an alternate-approval response into the approver choices (employee text and ID pairs) and
 * the list of existing alternate approvers.
 */
using System.Collections.Generic;
using NortaTro.ViewModels;


namespace NortaTro.BOs
{
    public class AlternateApprovalAPIResponseBO: BaseViewModel
    {
        /// <summary>
        /// ReqApproverDD is typed as IList and ExistReqApprover as List; both stay null until set.
        /// </summary>
        public IList<ReqApproverDD> ReqApproverDD { get; set; }
        public List<ExistReqApprover> ExistReqApprover { get; set; }


    }

    public class ExistReqApprover
    {
        public string ISA_REQ_APR_ALT { get; set; }
    }

    public class ReqApproverDD
    {
        public string EMP_TEXT { get; set; }
        public string ISA_EMPLOYEE_ID { get; set; }
    }

}
