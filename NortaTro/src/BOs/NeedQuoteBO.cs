/*
 * Shapes one order as three lists. Headerdetail rows hold order-level values such as requester,
 * dates, work order, notes and footer total. Linedetail rows hold per-line item, quantity, price
 * and status fields, with numeric values as doubles and the rest as strings. FlagDetail rows hold
 * approval and display flags. Each list is null until it is assigned.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class NeedQuoteBO
    {
        public IList<Headerdetail> Headerdetails { get; set; }
        public IList<Linedetail> Linedetails { get; set; }
        public IList<FlagDetail> FlagDetails { get; set; }
    }
    /// <summary>
    /// Footer_Total and Currency_Symbol are separate strings, so joining them for display is left
    /// to the reader.
    /// </summary>
    public class Headerdetail
    {
        public string FAV_ORDER_ID { get; set; }
        public string GARDETRA_Requisition_Number { get; set; }
        public string Employee_Name { get; set; }
        public string txtOrdByID { get; set; }
        public string Need_by_Date { get; set; }
        public string Chg_Emp_ID { get; set; }
        public string lblChgCD { get; set; }
        public string Submit_Date { get; set; }
        public string Work_Order { get; set; }
        public string Machine_Number { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// btnApprove and lblDBErr1 are typed object, so any value is stored as given and readers
        /// must check its runtime type.
        /// </summary>
        public object btnApprove { get; set; }
        public object lblDBErr1 { get; set; }
        /// <summary>
        /// isWorkOrderEnable is text rather than a bool, so tests on it compare strings.
        /// </summary>
        public string isWorkOrderEnable { get; set; }
        public string Footer_Total { get; set; }
        public string Currency_Symbol { get; set; }
    }

    /// <summary>
    /// Quantities and prices are doubles, while the display forms lblPrice, lblExtPrice and txtQTY
    /// are strings. Nothing here derives one from the other or keeps them in step.
    /// </summary>
    public class Linedetail
    {
        public string IS_DELETED { get; set; }
        public string ORDER_NO { get; set; }
        public string REQUESTOR_ID { get; set; }
        public string REQ_DT { get; set; }
        public string ADD_DT { get; set; }
        public string EMPLID { get; set; }
        public string ISA_CUST_CHARGE_CD { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        public string ISA_MACHINE_NO { get; set; }
        public string ISA_CUST_NOTES { get; set; }
        public string INV_ITEM_ID { get; set; }
        public string ISA_USER3 { get; set; }
        public string DESCR254 { get; set; }
        public string MFG_ID { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string MFG_ITM_ID { get; set; }
        public string UNIT_OF_MEASURE { get; set; }
        public string VNDR_CATALOG_ID { get; set; }
        public double NET_UNIT_PRICE { get; set; }
        public string UNIQUEIDENT { get; set; }
        public double LINE_NBR { get; set; }
        public string ISA_ORDER_STATUS { get; set; }
        /// <summary>
        /// QTY_REQ and QTY_REQ_ORIG are independent, so changing the requested quantity leaves the
        /// original value unchanged.
        /// </summary>
        public double QTY_REQ { get; set; }
        public double QTY_REQ_ORIG { get; set; }
        public double PRICE_REQ { get; set; }
        public double ISA_SELL_PRICE { get; set; }
        public string INV_ITEM_TYPE { get; set; }
        public string INV_STOCK_TYPE { get; set; }
        public string ISA_USER4 { get; set; }
        /// <summary>
        /// Dates are strings, and DUE_DT, Need_by_Date and lblDueDt are separate fields with no
        /// format enforced.
        /// </summary>
        public string DUE_DT { get; set; }
        public string Need_by_Date { get; set; }
        public string CURRENCY_CD { get; set; }
        /// <summary>
        /// isQuantityEnable, btnDecline_LineItem and lblItemBaseCurrencyCode_Visible are strings,
        /// not bools.
        /// </summary>
        public string isQuantityEnable { get; set; }
        public string btnDecline_LineItem { get; set; }
        public string lblPrice { get; set; }
        public string lblExtPrice { get; set; }
        public string txtQTY { get; set; }
        public string lblItemBaseCurrencyCode { get; set; }
        public string lblItemBaseCurrencyCode_Visible { get; set; }
        public string lblItemBasePrice { get; set; }
        public string lblDueDt { get; set; }
        public string ltrItemNo { get; set; }
        public string PRICE_VNDR { get; set; }
        public string DECLINE_REASON { get; set; }
        public string LINE_FIELD_C6 { get; set; }
        public string ISA_ITEM_CAT { get; set; }
        public string SUPPLIER_NAME { get; set; }
        public string SUPPLIER_PART_NUMBER { get; set; }

    }
    /// <summary>
    /// Flags are strings, except Session_RFApproveLikeAscend, which is typed object. __siteCurrency
    /// must be referred to with its double underscore.
    /// </summary>
    public class FlagDetail
    {
        public string __siteCurrency { get; set; }
        public string Session_ExchHome2 { get; set; }
        public string isUserLoggedIn { get; set; }
        public object Session_RFApproveLikeAscend { get; set; }
        public string Session_ApprovalUserName { get; set; }
        public string Session_ApprovalDetails { get; set; }
        public string txtBU { get; set; }
        public string txtApprID { get; set; }
        public string btnDecline_Visible { get; set; }
        public string btnApprove_text { get; set; }
    }
}
