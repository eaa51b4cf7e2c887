/*
 * Defines data shapes made only of auto-properties: a request for an order-status list, header and
 * line filters, a page-load response built from several row lists, a saved-preference request and
 * a predictive-search request. OSPgLoadResponseBO holds one list per row type, and the request
 * types carry employee ids through EmpList or Emplist. Most scalar values are strings, so numbers,
 * dates and flags arrive as text, and any parsing or checking falls to the code that fills or
 * reads these objects.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    /// <summary>
    /// Every scalar member is a string, so the search options, sort field, CurrentPage,
    /// NeededRecCount and the three from/to date pairs hold whatever text the caller sets, and
    /// nothing here checks their format or range.
    /// </summary>
    public class OSListAPIRequestBO
    {
        public string strLocations { get; set; }
        public string eRptSite { get; set; }
        public string sApprovalsBU { get; set; }
        public string sBusUnits { get; set; }
        public string bShopCartSPC1 { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string eSearchOption { get; set; }
        public string eSearchBy { get; set; }
        public string searchTrBy { get; set; }
        public string OrderStatus { get; set; }
        public string searchTrCriteria { get; set; }
        public string sSearchCriteria { get; set; }
        public string eRptTimePeriod { get; set; }
        public string eOrdersToInclude { get; set; }
        public string bUnlimitedSearch { get; set; }
        public string Session_SITEBU { get; set; }
        public string Session_USERID { get; set; }
        public string sQueryUnlimitedResults { get; set; }
        public string sSortField { get; set; }
        public string sortType { get; set; }
        public string sApprovalReport { get; set; }
        /// <summary>
        /// A list of EmpList, the same shape HeaderDetaislBO uses, while OSSavePreferenceBO uses
        /// the separate Emplist type.
        /// </summary>
        public IList<EmpList> sGroupList { get; set; }
        /// <summary>
        /// Typed as string, like NeededRecCount, so a caller that needs a number must parse it and
        /// handle text that is empty or not numeric.
        /// </summary>
        public string CurrentPage { get; set; }
        public string NeededRecCount { get; set; }
        public string FilterSearch { get; set; }
        public string sFromDate { get; set; }
        public string sToDate { get; set; }
        public string FilterOrdDate { get; set; }
        public string OFromDate { get; set; }
        public string OToDate { get; set; }
        public string FilterNeedDate { get; set; }
        public string NFromDate { get; set; }
        public string NToDate { get; set; }
    }
    /// <summary>
    /// Filter set held entirely as strings: date range, report and order type, employee list,
    /// region levels, search type and content, business unit, status and category.
    /// </summary>
    public class HeaderDetaislBO
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SelectedReport { get; set; }
        public string OrderType { get; set; }
        public IList<EmpList> sGroupList { get; set; }
        public string UserId { get; set; }
        public string Division { get; set; }
        public string Region { get; set; }
        public string SubRegion { get; set; }
        public string SearchType { get; set; }
        public string SearchContent { get; set; }
        public string IsInventory { get; set; }
        public string Bus_Unit { get; set; }
        public string OrdStatus { get; set; }
        public string OrdCat { get; set; }
    }
    /// <summary>
    /// Order_No is a list despite its singular name, and each OrdList entry holds one OrderId; a
    /// single Bus_Unit goes with all of them.
    /// </summary>
    public class LineDetailsBO
    {
        public IList<OrdList> Order_No { get; set; }
        public string Bus_Unit { get; set; }
    }
    public class OrdList
    {
        public string OrderId { get; set; }
    }
    /// <summary>
    /// EmpList and Emplist differ only in letter case, but they are distinct types with the same
    /// single EmpId member, so a list of one can't be assigned to a property of the other without
    /// copying each id.
    /// </summary>
    public class EmpList
    {
        public string EmpId { get; set; }
    }
    /// <summary>
    /// Groups one list per row type; a list that is never set stays null rather than empty, so
    /// readers should check for null before enumerating.
    /// </summary>
    public class OSPgLoadResponseBO
    {
        public IList<EmpListTable> EmpListTable { get; set; }
        public IList<SisterSite> sisterSites { get; set; }
        public IList<HiddenFlag> hiddenFlag { get; set; }
        public IList<OrderStatusDropDown> OrderStatusDropDown { get; set; }
        public IList<SavedPrefTable> SavedPrefTable { get; set; }
        public IList<FlagTable> FlagTable { get; set; }
        public IList<FilterTable> FilterTable { get; set; }
    }
    public class EmpListTable
    {
        public string ISA_EMPLOYEE_NAME { get; set; }
        public string EMP_ID { get; set; }
    }
    public class SisterSite
    {
        public string BUSINESS_UNIT { get; set; }
        public string DESCRIPTION { get; set; }
    }
    public class HiddenFlag
    {
        public string strbusUnits { get; set; }
        public string BusUnits { get; set; }
        public string locations { get; set; }
    }
    public class OrderStatusDropDown
    {
        public string ORD_STATUS_CODE { get; set; }
        public string ORD_STATUS_DESC { get; set; }
    }
    public class SavedPrefTable
    {
        public string ISA_EMPLOYEE_ID { get; set; }
        public string ISA_SCREEN_NAME { get; set; }
        public string ISA_EMPLOYEE_EMAIL { get; set; }
        public string BUSINESS_UNIT { get; set; }
        public string ISA_ATTRLBL1 { get; set; }
        public string ISA_ATTRVAL1 { get; set; }
        public string ISA_ATTRLBL2 { get; set; }
        public string ISA_ATTRVAL2 { get; set; }
        public string ISA_ATTRLBL3 { get; set; }
        public string ISA_ATTRVAL3 { get; set; }
        public string ISA_ATTRLBL4 { get; set; }
        /// <summary>
        /// Label/value pairs run from 1 to 11, except slot 4, which has ISA_ATTRLBL4 and
        /// ISA_LIST_EMPL_ID in place of an ISA_ATTRVAL4.
        /// </summary>
        public string ISA_LIST_EMPL_ID { get; set; }
        public string ISA_ATTRLBL5 { get; set; }
        public string ISA_ATTRVAL5 { get; set; }
        public string ISA_ATTRLBL6 { get; set; }
        public string ISA_ATTRVAL6 { get; set; }
        public string ISA_ATTRLBL7 { get; set; }
        public string ISA_ATTRVAL7 { get; set; }
        public string ISA_ATTRLBL8 { get; set; }
        public string ISA_ATTRVAL8 { get; set; }
        public string ISA_ATTRLBL9 { get; set; }
        public string ISA_ATTRVAL9 { get; set; }
        public string ISA_ATTRLBL10 { get; set; }
        public string ISA_ATTRVAL10 { get; set; }
        public string ISA_ATTRLBL11 { get; set; }
        public string ISA_ATTRVAL11 { get; set; }
        public string ISA_UDF1 { get; set; }
        public string ISA_UDF2 { get; set; }
        public string ISA_UDF3 { get; set; }
        public string ISA_UDF4 { get; set; }
        public string ISA_UDF5 { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so when nothing sets it, it stays at DateTime.MinValue.
        /// </summary>
        public DateTime LAST_UPDATE_DTTM { get; set; }
        public string LAST_OPRID { get; set; }
    }
    public class FlagTable
    {
        public string Session_Approvals_bu { get; set; }
        /// <summary>
        /// Typed object, so it holds whatever value was supplied, and a reader must check its
        /// runtime type before using it.
        /// </summary>
        public object Session_SHOPPAGE { get; set; }
    }
    public class FilterTable
    {
        public string MAIN_STATUS { get; set; }
    }
    public class OSSavePreferenceBO
    {
        public string Session_BUSUNIT { get; set; }
        public string OrderStatus { get; set; }
        public string Session_EMAIL { get; set; }
        public string Order_Type { get; set; }
        public string Session_USERID { get; set; }
        public string Report { get; set; }
        public string Report_Type { get; set; }
        public string Selected_Site_Bu { get; set; }
        /// <summary>
        /// Uses Emplist, not the EmpList of the list request, so saving preferences and requesting
        /// lists need separate employee lists.
        /// </summary>
        public IList<Emplist> Emplist { get; set; }
        public string OrderCategory { get; set; }
    }
    public class Emplist
    {
        public string EmpId { get; set; }
    }
    /// <summary>
    /// Built from session values plus txtItemID and keywordStartsWith; every member is a string,
    /// including those named like switches, so their accepted values depend on the code that reads
    /// them.
    /// </summary>
    public class PredictiveSearchBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string SESSION_SITE_CURRENCY { get; set; }
        public string txtItemID { get; set; }
        public string Session_CplusDB { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string intCpitemid { get; set; }
        public string Session_USESOLRSEARCH { get; set; }
        public string Session_SDICAT { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
        public string Session_CplusDbSQL { get; set; }
        public string Session_ShowPrice { get; set; }
        public string Session_CARTTAXEXMPTFLAG { get; set; }
        public string Session_PRODVIEW { get; set; }
        public string Session_ZEUSNOCATALOGSITE { get; set; }
        public string Session_ZENRILIN_SITE { get; set; }
        public string keywordStartsWith { get; set; }
    }
}
