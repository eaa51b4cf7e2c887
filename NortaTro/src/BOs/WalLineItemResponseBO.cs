/*
 * Defines the line-item response, which returns cart rows, units of measure and image names as
 * three separate lists, and ReadCart, a cart row that repeats CartItem's fields with three
 * differences: chkDelete is a string instead of an object, and ISA_UNIQ_NBR and PRIORITY are
 * added.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class WalLineItemResponseBO
    {
        public IList<CartBO> CartItems { get; set; }
        public List<UOM> UOM { get; set; }
        /// <summary>
        /// Each ImageFilePath carries only an imagename string, so a list entry holds one name.
        /// </summary>
        public List<ImageFilePath> ImageFilePaths { get; set; }
    }
    //read Cart
    public class ReadCart
    {
        public string Userid { get; set; }
        public string Itemid { get; set; }
        public string ItemDescription { get; set; }
        /// <summary>
        /// Quantity and Price arrive as strings; totals need them parsed first, and empty or
        /// non-numeric text fails only at that point.
        /// </summary>
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string UniversalPartNumber { get; set; }
        public string customerItemID { get; set; }
        public string SupplierID { get; set; }
        public string Manufacturer { get; set; }
        public string Manufacturerpartnumber { get; set; }
        public string UOM { get; set; }
        public string RFQReq { get; set; }
        /// <summary>
        /// A string here, while CartItem declares the same field as object.
        /// </summary>
        public string chkDelete { get; set; }
        public string ItemChgCode { get; set; }
        public string NYCCat { get; set; }
        public string EmpChgCode { get; set; }
        public string MachineRow { get; set; }
        public string LPP { get; set; }
        public string LPPExist { get; set; }
        public string TaxFlag { get; set; }
        public string SupplierPartNumber { get; set; }
        public string PricePO { get; set; }
        public string PO { get; set; }
        public string LN { get; set; }
        public string ItemUNSPSC { get; set; }
        public string Image { get; set; }
        public string ClassID { get; set; }
        public string SerialID { get; set; }
        public string SerializedCheck { get; set; }
        public string UniqNum { get; set; }
        public string SupplierPartNumberAux { get; set; }
        public string PaintColor { get; set; }
        public string UPriority { get; set; }
        public string UDueDate { get; set; }
        public string UType { get; set; }
        public string UNotes { get; set; }
        public string AddToCtlgFlag { get; set; }
        /// <summary>
        /// System.Double is plain double; this is the only numeric member of ReadCart, while
        /// UniqNum stays a string.
        /// </summary>
        public System.Double ISA_UNIQ_NBR { get; set; }
        public IList<string> FilePath { get; set; }
        public string BuyerFilePath { get; set; }
        public string LineNo { get; set; }
        public string MachineNo { get; set; }
        public string LineField { get; set; }
        /// <summary>
        /// Both PRIORITY and UPriority exist; the two are independent fields.
        /// </summary>
        public string PRIORITY { get; set; }
        public string SAP_Article_Number { get; set; }
        public string ItemCat { get; set; }
        public string MIN_ORD_QTY { get; set; }
        public string CORE_CHARGE { get; set; }
        public string VARIABLE_PRICING { get; set; }
        public string SUPPLIERNAME { get; set; }
        public string MinOrdMsg { get; set; }
        public string Seq { get; set; }
        public string CoreSeq { get; set; }
        public string shipping_specs { get; set; }
        public string FormAttribute { get; set; }
        public string CatalogAvailable { get; set; }
    }
}
