/*
 * Holds order data shapes: D with the many columns of one order line, Count with a single count
 * value, and LineItemID with an order number, business unit, line number and two item fields. None
 * of them carries any logic.
 */
namespace NortaTro.BOs
{
    /// <summary>
    /// A flat record that mixes order-level fields such as ORDER_NO, ORDER_STATUS and ORD_DATE with
    /// line-level fields such as LINE_NBR, QTY_REQ, INV_ITEM_ID and supplier, price and tracking
    /// values.
    /// </summary>
    public class D
    {
        public string ORDER_NO { get; set; }
        public string USER_CHAR2 { get; set; }
        public string ORDER_STATUS { get; set; }
        public string ORD_DATE { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        public string ENTEREDEMPNAME { get; set; }
        public string LINEFIELD { get; set; }
        public string OPRID_APPROVED_BY { get; set; }
        /// <summary>
        /// LINE_NBR, QTY_REQ, QTY_RECEIVED and PO_LINE_NBR are doubles, while ItemDetailsBO keeps
        /// LINE_NBR as a string, so moving a line number across needs formatting; for example, 3.0
        /// becomes "3" through ToString().
        /// </summary>
        public double LINE_NBR { get; set; }
        public string REQ_DATE { get; set; }
        public double QTY_REQ { get; set; }
        public double QTY_RECEIVED { get; set; }
        public string REF_ORDER_AND_LINE_NO { get; set; }
        public string CURR_HIDN { get; set; }
        public string A_SHIP_DOC { get; set; }
        public string A_MACHINE_NO { get; set; }
        public string A_MY_STATUS { get; set; }
        public string DESCR254 { get; set; }
        public string INV_ITEM_ID { get; set; }
        public string EMPLID { get; set; }
        public string EMPNAME { get; set; }
        public string UNIT_OF_MEASURE { get; set; }
        public string ISA_CUST_CHARGE_CD { get; set; }
        public string ISA_MACHINE_NO { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        public string PROJECT_ID { get; set; }
        public string SHIPTO_ID { get; set; }
        public string BUSINESS_UNIT_OM { get; set; }
        public string LINE_PRIOR { get; set; }
        public string LINE_STATUS { get; set; }
        public string REQ_ID { get; set; }
        public string APOINFO { get; set; }
        public string CURRENCY { get; set; }
        /// <summary>
        /// PO_DUE_DT1, A_ASSGN_TO, PURCH_PRICE1, EXT_PRICE1 and PO_ID1 are typed object, so their
        /// runtime type depends on what filled them and must be checked before formatting or
        /// arithmetic.
        /// </summary>
        public object PO_DUE_DT1 { get; set; }
        public string REV_DUE_DT1 { get; set; }
        public double PO_LINE_NBR { get; set; }
        public string A_TRACK_NO { get; set; }
        public string A_TRACK_SHIPVIA { get; set; }
        public object A_ASSGN_TO { get; set; }
        public object PURCH_PRICE1 { get; set; }
        public object EXT_PRICE1 { get; set; }
        public object PO_ID1 { get; set; }
        public string MFG_ITM_ID { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string SUPPLIER { get; set; }
        public string SUPPLIERID { get; set; }
        public string BILL_TO_STORE { get; set; }
        public string SIGNED_BY { get; set; }
        public string SAP_ARTICLE_NUMBER { get; set; }
        public string ISA_ASSET_TYPE { get; set; }
        public string IMAGE_URL { get; set; }
        public string LOCATION2 { get; set; }
        public string ADDRESS1 { get; set; }
        public string PRICE_VNDR { get; set; }
        public string ITEM_CAT { get; set; }
        public string NEXT_APPR { get; set; }
        public string ISA_LINE_STATUS { get; set; }
        public string CANCELLED_PO { get; set; }
        
    }
    public class Count
    {
        /// <summary>
        /// The count is carried as a string and must be parsed before any numeric use.
        /// </summary>
        public string COUNT { get; set; }
    }
    public class LineItemID
    {
        public string BUSINESS_UNIT_OM { get; set; }
        public string ORDER_NO { get; set; }
        /// <summary>
        /// A double here, while LineItem in ReOrderBO keeps ISA_INTFC_LN as a string, so copying it
        /// across needs a conversion.
        /// </summary>
        public double ISA_INTFC_LN { get; set; }
        public string ISA_ORIG_URL { get; set; }
        public string ISA_ITEM { get; set; }
    }

}
