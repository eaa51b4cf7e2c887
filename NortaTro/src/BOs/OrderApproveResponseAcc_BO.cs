/*
 * Models a three-level tree: OrderApproveResponseAcc_BO holds session strings and a list of
 * OrderDetailsLst, and each of those holds a list of ChildItem lines. All three are plain property
 * bags, so list nesting mirrors the JSON shape and nothing links a child back to its parent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace NortaTro.BOs
{
    /// <summary>
    /// One line under an OrderDetailsLst, with chkDeleted as a true bool and its quantity and price
    /// kept as strings.
    /// </summary>
    public class ChildItem
    {
        public object hdnLineItemValue { get; set; }
        public string hdnLineNum { get; set; }
        public object txtItemChgCode { get; set; }
        public string ltrlItemNumber { get; set; }
        public string txtQTY { get; set; }
        public string lblItemBasePrice { get; set; }
        public string lblStockTyp { get; set; }
        public bool chkDeleted { get; set; }
    }

    /// <summary>
    /// One order in the list, with header values as strings and its lines in ChildItem.
    /// </summary>
    public class OrderDetailsLst
    {
        public bool chkSelectedOrder { get; set; }
        public string lblOrderValidateFlag11 { get; set; }
        public string lblOrderNo { get; set; }
        public string lblBuID { get; set; }
        public string lblOrderApprovalFlag11 { get; set; }
        public object lblApprovalProcessFlag11 { get; set; }
        public string lblWorkOrdNo { get; set; }
        public string hdnHdrAppDec { get; set; }
        public string lblCurrencySymbol { get; set; }
        public string lblAmount { get; set; }
        public string OPRID_ENTERED_BY { get; set; }
        /// <summary>
        /// totalLineItems is stored apart from ChildItem, and nothing here keeps it equal to
        /// ChildItem.Count.
        /// </summary>
        public int totalLineItems { get; set; }
        /// <summary>
        /// The property shares its name with the ChildItem type, which C# allows.
        /// </summary>
        public IList<ChildItem> ChildItem { get; set; }
    }

    /// <summary>
    /// Top-level object holding the Session_ values, the order list and the outcome fields.
    /// </summary>
    public class OrderApproveResponseAcc_BO
    {
        public string hdnLineItem { get; set; }
        public string hdnHdrItem { get; set; }
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string SESSION_SITE_CURRENCY { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public string Session_IOLServer { get; set; }
        public string Session_cplusServer { get; set; }
        public string Session_OrdPlacedBy { get; set; }
        public string Session_WEBSITEID { get; set; }
        public object Session_APPROVALTYPE { get; set; }
        public object Session_ReqID_Name { get; set; }
        public object Session_ReqID_Value { get; set; }
        public string txtTypeAppr { get; set; }
        /// <summary>
        /// Stays null if the JSON has no OrderDetailsLst, so iterate only after a null check.
        /// </summary>
        public IList<OrderDetailsLst> OrderDetailsLst { get; set; }
        public object lblAlert { get; set; }
        public object lblProcessMsg { get; set; }
        /// <summary>
        /// Unlike IsSuccess in CancelOrderResponseBO, isSuccess has no JsonIgnore and is written to
        /// and read from JSON.
        /// </summary>
        public bool isSuccess { get; set; }
    }
}
