/*
 * Defines the request for the list of requisitions waiting on approval and the pieces of its
 * response. The request pairs session values with paging, search, sort and date-range settings;
 * the response bundles three lists: flag rows, approval rows and a total count.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class WaitingReqAppIBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_PUNCHIN { get; set; }
        public string Session_SDIEMP { get; set; }
        public string Session_USERNAME { get; set; }
        public string Session_SHOPPAGE { get; set; }
        public string WorkOrderPnchInA { get; set; }
        /// <summary>
        /// pageNo and itemCount are ints that default to 0, while startDate and endDate are strings
        /// with no format enforced here.
        /// </summary>
        public int pageNo { get; set; }
        public int itemCount { get; set; }
        public string searchText { get; set; }
        public string searchColumn { get; set; }
        public string sortColumn { get; set; }
        public string sortValue { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }

    }

    public class Flagdt
    {
        public string blockApproval { get; set; }
        /// <summary>
        /// An object here, though the request sends Session_SHOPPAGE as a string.
        /// </summary>
        public object Session_SHOPPAGE { get; set; }
    }



    public class WaitReqApprovalDt
    {
        public string ORDER_NO { get; set; }
        public string EMPID { get; set; }
        /// <summary>
        /// The added date appears twice: as text in ADD_DT and as a DateTime in ADD_DTTM.
        /// </summary>
        public string ADD_DT { get; set; }
        public DateTime ADD_DTTM { get; set; }
        public string EMPNAME { get; set; }
        public string CURRENT_APPR_ID { get; set; }
        public string CURRENT_APPR_NAME { get; set; }
        public string WRK_ORDR_NUM { get; set; }
        public string LINE_FIELD_C6 { get; set; }
    }

    public class WaitingRequstAppovalResponseBO
    {
        public IList<Flagdt> flagdt { get; set; }
        public IList<WaitReqApprovalDt> WaitReqApprovalDt { get; set; }
        public IList<TotalCount> totalCount { get; set; }
    }
}
