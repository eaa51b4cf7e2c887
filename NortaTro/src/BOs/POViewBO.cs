/*
 * Holds a PO response as plain data. POresponseBO bundles four lists: line rows in DetailTable and
 * POData, vendor fields in VenderDetail, and packing slip rows in PackingSlip. The classes have no
 * logic or constructors, so each list, string and object member starts null and each double starts
 * at zero until a caller sets it. DetailTable and POData share every member name but not every
 * type, so one can't be assigned to the other, and values must be copied member by member.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    /// <summary>
    /// Line row with the same member names as POData, except that RECEIVER_ID is a string here and
    /// an object in POData.
    /// </summary>
    public class DetailTable
    {
        public string ORDER_NO { get; set; }

        public string REQ_ID { get; set; }

        /// <summary>
        /// REQ_LINE_NBR, LINE_NBR and SCHED_NBR are doubles, while ReqLineNbr and po_line_nbr below
        /// carry line numbers as strings; nothing here keeps the two forms in step.
        /// </summary>
        public double REQ_LINE_NBR { get; set; }

        public string PO_ID { get; set; }

        public double LINE_NBR { get; set; }

        public double SCHED_NBR { get; set; }

        /// <summary>
        /// DUE_DT, REQ_DT, ORIG_DUE_DT and the other dates are strings, so nothing here parses or
        /// validates them and callers must parse them themselves.
        /// </summary>
        public string DUE_DT { get; set; }

        public double QTY_PO { get; set; }

        public string MFG_ID { get; set; }

        public string MFG_ITM_ID { get; set; }

        public string INV_ITEM_ID { get; set; }

        public string REQ_DT { get; set; }

        public string DESCR254_MIXED { get; set; }

        public string RECEIVER_ID { get; set; }

        /// <summary>
        /// RECV_LN_NBR, QTY_LN_RECVD and QTY_LN_REJCT are typed as object, so they can hold any
        /// value, including null, and callers must check the runtime type before treating them as
        /// numbers. QTY_LN_ACCPT is different: it is a double and reads zero when unset.
        /// </summary>
        public object RECV_LN_NBR { get; set; }

        public double QTY_LN_ACCPT { get; set; }

        public object QTY_LN_RECVD { get; set; }

        public object QTY_LN_REJCT { get; set; }

        public string ISA_ASN_TRACK_NO { get; set; }

        public string ISA_ASN_SHIP_VIA { get; set; }

        public string ISA_ASN_SHIP_DT { get; set; }

        public string OPRID_ENTERED_BY { get; set; }

        public string ISA_WORK_ORDER_NO { get; set; }

        public string CANCEL_STATUS { get; set; }

        public string PO_STATUS { get; set; }

        public string SUM_PO_INFO { get; set; }

        public string ORIG_DUE_DT { get; set; }

        public string reqline_req_id { get; set; }

        public string ReqLineNbr { get; set; }

        public string po_line_nbr { get; set; }

        public string UOM { get; set; }

        /// <summary>
        /// purchase_price and ext_price are object while invoice_amt is a string, so no amount in
        /// the row can be summed without conversion.
        /// </summary>
        public object purchase_price { get; set; }

        public object ext_price { get; set; }

        public string invoice_id { get; set; }

        public string invoice_url { get; set; }

        public string invoice_amt { get; set; }

        public string invoice_date { get; set; }

        public string req_by_date { get; set; }
    }

    /// <summary>
    /// Vendor fields; lblPOVendorIDData and RecvBarCodePrint are object and the rest are strings.
    /// </summary>
    public class VenderDetail
    {
        public string sVendorID { get; set; }

        public string sVndrLoc { get; set; }

        public string sAddress { get; set; }

        public string lblPOVendorPhoneData { get; set; }

        public object lblPOVendorIDData { get; set; }

        public string lblPOVendorAddrSeqData { get; set; }

        public string lblPOVendorNameData { get; set; }

        public object RecvBarCodePrint { get; set; }

        public string sLocs { get; set; }

        public string PackingSlipURL { get; set; }
    }

    public class POData
    {
        public string ORDER_NO { get; set; }

        public string REQ_ID { get; set; }

        public double REQ_LINE_NBR { get; set; }

        public string PO_ID { get; set; }

        public double LINE_NBR { get; set; }

        public double SCHED_NBR { get; set; }

        public string DUE_DT { get; set; }

        public double QTY_PO { get; set; }

        public string MFG_ID { get; set; }

        public string MFG_ITM_ID { get; set; }

        public string INV_ITEM_ID { get; set; }

        public string REQ_DT { get; set; }

        public string DESCR254_MIXED { get; set; }

        /// <summary>
        /// Object here, where DetailTable declares RECEIVER_ID as a string.
        /// </summary>
        public object RECEIVER_ID { get; set; }

        public object RECV_LN_NBR { get; set; }

        public double QTY_LN_ACCPT { get; set; }

        public object QTY_LN_RECVD { get; set; }

        public object QTY_LN_REJCT { get; set; }

        public string ISA_ASN_TRACK_NO { get; set; }

        public string ISA_ASN_SHIP_VIA { get; set; }

        public string ISA_ASN_SHIP_DT { get; set; }

        public string OPRID_ENTERED_BY { get; set; }

        public string ISA_WORK_ORDER_NO { get; set; }

        public string CANCEL_STATUS { get; set; }

        public string PO_STATUS { get; set; }

        public string SUM_PO_INFO { get; set; }

        public string ORIG_DUE_DT { get; set; }

        public string reqline_req_id { get; set; }

        public string ReqLineNbr { get; set; }

        public string po_line_nbr { get; set; }

        public string UOM { get; set; }

        public object purchase_price { get; set; }

        public object ext_price { get; set; }

        public string invoice_id { get; set; }

        public string invoice_url { get; set; }

        public string invoice_amt { get; set; }

        public string invoice_date { get; set; }

        public string req_by_date { get; set; }
    }

    public class PackingSlip
    {
        public string Po_id { get; set; }

        public string Packslip { get; set; }

        public string INV_ITEM_ID { get; set; }

        /// <summary>
        /// LINE_NBR is a string here but a double in DetailTable and POData, so matching slips to
        /// lines needs a conversion.
        /// </summary>
        public string LINE_NBR { get; set; }
    }

    /// <summary>
    /// None of the four lists is created here, so each is null rather than empty until assigned,
    /// and callers must check before iterating.
    /// </summary>
    public class POresponseBO
    {
        public  IList<DetailTable> DetailTable { get; set; }

        public  IList<VenderDetail> VenderDetail { get; set; }

        public  IList<POData> POData { get; set; }

        public  IList<PackingSlip> packingSlip { get; set; }

    }

}
