/*
 * Describes one order line as a flat record, with a property per column and each value typed as
 * string, double or object. Nothing here checks or converts values, so callers parse dates, flags
 * and currency codes themselves. With Newtonsoft.Json the property names are the JSON keys,
 * matched without regard to case.
 */
namespace NortaTro.BOs
{
    public class LineItemData
    {
        public string IS_DELETED { get; set; }
        public string BUSINESS_UNIT_OM { get; set; }
        public string ISA_IDENTIFIER { get; set; }
        public string ORDER_NO { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        public string OPRID_APPROVED_BY { get; set; }
        /// <summary>
        /// REG_DT, ADD_DT, DUE_DT and ISA_REQUIRED_BY_DT are plain strings, so their date format is
        /// whatever the source sends and no parsing happens here.
        /// </summary>
        public string REG_DT { get; set; }
        public string ADD_DT { get; set; }
        public string ISA_EMPLOYEE_ID { get; set; }
        public string ISA_USER2 { get; set; }
        public string DELIVERED_TO { get; set; }
        public string ISA_CUST_CHARGE_CD { get; set; }
        public string ISA_WORK_ORDER_NO { get; set; }
        public string ISA_MACHINE_NO { get; set; }
        public string ISA_CUST_NOTES { get; set; }
        public string INV_ITEM_ID { get; set; }
        public string DESCR254 { get; set; }
        public string MFG_ID { get; set; }
        public string ISA_MFG_FREEFORM { get; set; }
        public string MFG_ITM_ID { get; set; }
        public string UNIT_OF_MEASURE { get; set; }
        /// <summary>
        /// The double members default to 0 when their key is absent, and Newtonsoft.Json throws on
        /// a JSON null for a non-nullable double, so a missing value and a zero look the same.
        /// </summary>
        public double QTY_REQUESTED { get; set; }
        public double QTY_REQ_ORIG { get; set; }
        public double NET_UNIT_PRICE { get; set; }
        public string UNIQUEIDENT { get; set; }
        public double ISA_INTFC_LN { get; set; }
        public string VNDR_CATALOG_ID { get; set; }
        public string ISA_LINE_STATUS { get; set; }
        public string DUE_DT { get; set; }
        public string CURRENCY_CD { get; set; }
        public string CURRENT_APPR_ID { get; set; }
        public string CURRENT_APPR_NAME { get; set; }
        public string NEXT_APPR_NAME { get; set; }
        public double PRICE_REQ { get; set; }
        public double ISA_SELL_PRICE { get; set; }
        public string INV_ITEM_TYPE { get; set; }
        public string INV_STOCK_TYPE { get; set; }
        /// <summary>
        /// Object-typed members take whatever JSON value arrives, so readers must check its runtime
        /// type before use.
        /// </summary>
        public object CCINV_STOCK_TYPE { get; set; }
        public string NEXT_APPROVER { get; set; }
        public double ITEM_BASE_PRICE { get; set; }
        public string ITEM_BASE_CURR_CD { get; set; }
        /// <summary>
        /// The ltrl-, chk-, lbl-, btn- and is-prefixed members all hold text or object values, even
        /// those whose names end in Visible, so no bool conversion happens here.
        /// </summary>
        public string ltrlItemNumber { get; set; }
        public string chkSelectLine { get; set; }
        public string lblqty { get; set; }
        public string isDeleteButtonVisible { get; set; }
        public object btnItemChgCode { get; set; }
        public string lblConvertedPrice { get; set; }
        public string lblConvertedCurrSym { get; set; }
        public string lblConvertedCurrCd { get; set; }
        public string lblConvertedCurrCdVisible { get; set; }
        public string lblConvertedExtPrice { get; set; }
        public string lblConvertedExtCurrSym { get; set; }
        public string lblBasePrice { get; set; }
        public string lblBaseCurrCd { get; set; }
        public object lblBaseCurrCdVisible { get; set; }
        public string CURRENCY_CD_BASE { get; set; }
        public string ISA_PRIORITY_FLAG { get; set; }
        public string ISA_REQUIRED_BY_DT { get; set; }
        public string ISA_WBS_ELMNT { get; set; }
        public double QTY_RECEIVED { get; set; }
        public string SUPPLIER { get; set; }
        public string VENDOR_ID { get; set; }
        public string ISA_NONCAT_KEY { get; set; }
        public string PRICE_VNDR { get; set; }
        public string ISA_ITEM_CAT { get; set; }
        public double MIN_ORD_QTY { get; set; }
        /// <summary>
        /// LINE_FIELD_C6 is a free string with no format rule in this class.
        /// </summary>
        public string LINE_FIELD_C6 { get; set; }
    }
}
