/*
 * Request and response shapes for order approval. OrderApprovalBO carries QS_ and Session_ values
 * plus paging, a date range, sorting and search text. OrderApprovalResponseBO pairs FlagData rows
 * with OrderApprovalData rows. OrderApprovalLineBO names one or more orders through OdrNoList
 * along with approver details. OrderApprovalLineResponseBO holds OrderApprovalLineData rows. All
 * of them are plain data.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
   public class OrderApprovalBO
    {
        public string QS_fer { get; set; }
        public string QS_op { get; set; }
        public string QS_xyz { get; set; }
        public string QS_HOME { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_USERNAME { get; set; }
        public string Session_PunchinEnd { get; set; }
        public string Session_SDIEMP { get; set; }
        public string Session_SITEBU { get; set; }
        public string Session_CONAME { get; set; }
        public string QS_TYPE { get; set; }
        public string QS_FROM { get; set; }
        public string Session_MULTISITEUSER { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string Session_SITEPREFIX { get; set; }

        /// <summary>
        /// pageNo and itemCount are ints that read 0 when unset.
        /// </summary>
        public int pageNo { get; set; }
        public int itemCount { get; set; }
        /// <summary>
        /// The date range is held as strings, and nothing here checks their format or order.
        /// </summary>
        public string startDate { get; set; }
        public string endDate { get; set; }
        /// <summary>
        /// The sort and search values are free strings that stay null unless assigned.
        /// </summary>
        public string sortColumn { get; set; }
        public string sortValue { get; set; }
        public string searchColumn { get; set; }
        public string searchText { get; set; }
    }
    public class OrderApprovalResponseBO
    {
        public List<FlagData> FlagData { get; set; }
        public List<OrderApprovalData> OrderApprovalData { get; set; }
    }
    public class OrderApprovalLineResponseBO
    {
        public List<OrderApprovalLineData> OrderApprovalLineData { get; set; }
    }
    /// <summary>
    /// DUE_DT, PRICE_REQ and INV_STOCK_TYPE are typed object, so readers must check the runtime
    /// type. The other numeric fields are doubles.
    /// </summary>
    public class OrderApprovalLineData
    {
        public string IS_DELETED { get; set; }
        public string BUSINESS_UNIT_OM { get; set; }
        public double ISA_INTFC_LN { get; set; }
        public string ORDER_NO { get; set; }
        public string ISA_EMPLOYEE_ID { get; set; }
        public string ISA_CUST_CHARGE_CD { get; set; }
        public string INV_ITEM_ID { get; set; }
        public string DESCR254 { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string MFG_ITM_ID { get; set; }
        public string ITM_ID_VNDR { get; set; }
        public string UNIT_OF_MEASURE { get; set; }
        public double QTY_REQ_ORIG { get; set; }
        public double NET_UNIT_PRICE { get; set; }
        public object DUE_DT { get; set; }
        public object PRICE_REQ { get; set; }
        public double ITEM_BASE_PRICE { get; set; }
        public object INV_STOCK_TYPE { get; set; }
        public string SupplierName { get; set; }
    }
    /// <summary>
    /// Order_No is a list of OdrNoList, so one object can name several orders. ISCBRE defaults to
    /// false.
    /// </summary>
    public class OrderApprovalLineBO
    {
        public IList<OdrNoList> Order_No { get; set; }
        public string BU { get; set; }
        public string Approver { get; set; }
        public string Approver_Type { get; set; }
        public string Session_USERNAME { get; set; }
        public bool ISCBRE { get; set; }
        public string Session_SITEBU { get; set; }
        public string User_Type { get; set; }
    }
    /// <summary>
    /// Wraps a single order id so that it can be an element of OrderApprovalLineBO.Order_No.
    /// </summary>
    public class OdrNoList
    {
        public string OrderId { get; set; }
    }
    /// <summary>
    /// btnExitVisible and Session_NSTKONLY are typed object, and every other flag is a string.
    /// </summary>
    public class FlagData
    {
        public string Session_ExchHome2O { get; set; }
        public string Session_BUSUNIT { get; set; }
        public object btnExitVisible { get; set; }
        public string Session_USERID { get; set; }
        public string Session_USERNAME { get; set; }
        public string Session_SDIEMP { get; set; }
        public string isLoggedIn { get; set; }
        public string strAppType { get; set; }
        public string Session_CCDBu { get; set; }
        public string Session_SITEBU { get; set; }
        public string Session_CONAME { get; set; }
        public string pnlBUVisible { get; set; }
        public string Session_NeedApprBUSUNIT { get; set; }
        public string isMultipleApproval { get; set; }
        public string QS_fer { get; set; }
        public string QS_op { get; set; }
        public string hdnWorkOrdNo { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public object Session_NSTKONLY { get; set; }
        public string __siteCurrency { get; set; }
    }
    public class OrderApprovalData
    {
        /// <summary>
        /// ADD_DTTM is a DateTime while ADD_DT is a string, and the two are set independently.
        /// </summary>
        public DateTime ADD_DTTM { get; set; }
        public string ORDER_NO { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        public string OPRID_APPROVED_BY { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        public string DESCR { get; set; }
        public string ADD_DT { get; set; }
        public string CURRENT_APPR_ID { get; set; }
        public string EMPNAME { get; set; }
        public string CURRENT_APPR_NAME { get; set; }
        public string BUSINESS_UNIT { get; set; }
        public string CommentTitle { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Ordertotal and Approvaltotal are strings, so totals are read as text.
        /// </summary>
        public string Ordertotal { get; set; }
        public string Approvaltotal { get; set; }
    }
    /// <summary>
    /// TOTAL_COUNT is a double here, unlike the string of the same name in RequestorApprovalCount.
    /// </summary>
    public class OrderTotlaCount
	{
        public double TOTAL_COUNT { get; set; }
	}
}
