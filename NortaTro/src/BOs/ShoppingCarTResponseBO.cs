/*
 * Gathers the data shapes for the shopping cart: a cart response with per-order results and survey
 * questions, a page-load response that bundles the page's lookup lists, the cart row CartItem, and
 * GetItemsBO, which sends item ids with session search settings. Nearly every field is a string,
 * including quantities, prices and flags, so callers parse values before using them. PickupVendors
 * is the only type here with behavior of its own: it decides equality by address.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class ShoppingCarTResponseBO
    {

        /// <summary>
        /// Each OrderNumber entry has its own duplicate, reorder and invalid-quantity flags and its
        /// own reasons list, so one response reports results order by order.
        /// </summary>
        public IList<OrderNumber> OrderNumber { get; set; }

        public List<SurveyQue> SurveyQues { get; set; }

    }



    public class SurveyQue
    {
        public string BU { get; set; }
        /// <summary>
        /// QUESTIONNO and FREQUENCY are doubles; integral values such as 3 are stored exactly, so
        /// equality checks on whole numbers behave as expected.
        /// </summary>
        public double QUESTIONNO { get; set; }
        public double FREQUENCY { get; set; }
        public string QUESTION { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so a question whose date was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ADDEDDATE { get; set; }
        public string ACTIVE { get; set; }


    }
    public class SiteCurrencyTable
    {
        public string id { get; set; }
        public string Description { get; set; }
        public string Country { get; set; }
        public string IsKnownCurrency { get; set; }
        public string ShortDescription { get; set; }
        public string Symbol { get; set; }
    }
    /// <summary>
    /// All three members are object, so each keeps whatever runtime type was assigned and needs a
    /// cast or conversion before use as text or a number.
    /// </summary>
    public class PunchInFlagTable
    {
        public object CUSTID { get; set; }
        public object WorkOrderA { get; set; }
        public object Session_PunchIn { get; set; }
    }
    /// <summary>
    /// Despite the name, this is a single string Key/Value pair, not a collection; inside
    /// NortaTro.BOs the name refers to this class, and the page-load response holds a list of them.
    /// </summary>
    public class Hashtable
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
    public class EmployeeCC
    {
        public string ISA_EMPLOYEE_NAME { get; set; }
        public string EMP_ID { get; set; }
        public string ISA_EMPLOYEE_EMAIL { get; set; }
        public string REGION { get; set; }
    }
    public class ShipToDD
    {
        public string CUSTID { get; set; }
        public string LOCNAME { get; set; }
        /// <summary>
        /// Coordinates are doubles here, whereas PickupVendors keeps LATITUDE and LONGITUDE as
        /// strings.
        /// </summary>
        public double LATITUDE { get; set; }
        public double LONGITUDE { get; set; }
        public string COUNTRY { get; set; }
    }
    public class EnterpriseTable
    {
        public string CustPrfxFlag { get; set; }
        public string ShipToFlag { get; set; }
        public string TaxFlag { get; set; }
    }
    /// <summary>
    /// One cart row. Quantity, Price, MIN_ORD_QTY and CORE_CHARGE are strings, so an empty or
    /// non-numeric value only fails once it is parsed; chkDelete is an object, and FilePath can
    /// hold several paths where BuyerFilePath holds one.
    /// </summary>
    public class CartItem
    {
        public string Userid { get; set; }
        public string Itemid { get; set; }
        public string ItemDescription { get; set; }
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string UniversalPartNumber { get; set; }
        public string customerItemID { get; set; }
        public string SupplierID { get; set; }
        public string Manufacturer { get; set; }
        public string Manufacturerpartnumber { get; set; }
        public string UOM { get; set; }
        public string RFQReq { get; set; }
        public object chkDelete { get; set; }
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
        public IList<string> FilePath { get; set; }
        public string BuyerFilePath { get; set; }
        public string LineNo { get; set; }
        public string MachineNo { get; set; }
        public string LineField { get; set; }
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
    public class UpdateSession
    {
        public string Session_TESTMODE { get; set; }
        public string Session_CartFail { get; set; }
        public string dtCM { get; set; }
        public string Session_gotNSTK { get; set; }
        public string Session_gotStock { get; set; }
    }
    /// <summary>
    /// A generic type/value flag row; the page-load response carries a list of them as FlagTable.
    /// </summary>
    public class FlagTable1
    {
        public string FlagType { get; set; }
        public string FlagValue { get; set; }
    }
    public class PickupVendors
    {

        public string VNDR_LOC { get; set; }
        public string ADDRESS1 { get; set; }
        public string CITY { get; set; }
        public string STATE { get; set; }
        public string POSTAL { get; set; }
        public string PHONE { get; set; }
        public string NAME1 { get; set; }
        public string VENDOR_ID { get; set; }           
        public string LATITUDE { get; set; }
        public string LONGITUDE { get; set; }

        /// <summary>
        /// Two vendors are equal when their ADDRESS1 values match ignoring case, whatever their
        /// names, VENDOR_ID or coordinates; "1 Main St" equals "1 MAIN ST". A null argument or one
        /// of another type gives false, and two vendors with null addresses are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PickupVendors;
            return other != null && string.Equals(this.ADDRESS1, other.ADDRESS1, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Derives the hash from ADDRESS1 alone; a vendor with no address hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (ADDRESS1 != null)
                return ADDRESS1.GetHashCode();
            else return 0;
        }

    }

    //shopping cart page load
    public class Shopping_Cart_PageLoad_ResponseBO
    {
        /// <summary>
        /// Every member is a list, so even a single setting arrives wrapped in one and may be empty
        /// or null.
        /// </summary>
        public IList<SiteCurrencyTable> siteCurrencyTable { get; set; }
        /// <summary>
        /// IsAEESValue and MachineNum are untyped object lists, so their elements carry no declared
        /// shape.
        /// </summary>
        public IList<object> IsAEESValue { get; set; }
        public IList<PunchInFlagTable> PunchInFlagTable { get; set; }
        public IList<object> MachineNum { get; set; }
        public IList<Hashtable> Hashtable { get; set; }
        public IList<EmployeeCC> EmployeeCC { get; set; }
        public IList<ShipToDD> ShipToDD { get; set; }
        public IList<ShowShipto> showShipto { get; set; }
        /// <summary>
        /// The property shares its name with the UOM class; C# still reads List&lt;UOM&gt; as the
        /// type.
        /// </summary>
        public List<UOM> UOM { get; set; }

        public IList<TypeDropDown> TypeDD { get; set; }
        public IList<EnterpriseTable> EnterpriseTable { get; set; }
        public IList<CartItem> CartItems { get; set; }

        public IList<UpdateSession> Update_Session { get; set; }

        public IList<FlagTable1> FlagTable { get; set; }

    }

    public class UOM
    {
        public string UNIT_OF_MEASURE { get; set; }
        public string DESCR { get; set; }
    }
    public class ImageFilePath
    {
        public string imagename { get; set; }
    }
    public class TypeDropDown
    {
        public string order_type { get; set; }
        public string Business_unit { get; set; }
        public string Order_desc { get; set; }
    }
    /// <summary>
    /// Show and Hide are two separate strings rather than one flag, so each is read on its own.
    /// </summary>
    public class ShowShipto
    {
        public string Show { get; set; }
        public string Hide { get; set; }
    }
    /// <summary>
    /// Pairs a list of item ids with session values; each Session_SEARCH entry is a separate string
    /// setting, not part of a combined flag.
    /// </summary>
    public class GetItemsBO
    {
        public List<string> ItemIdList { get; set; }
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public string Session_SDIEMP { get; set; }
        public string Session_SDICAT { get; set; }
        public string Session_CplusDB { get; set; }
        public string Session_USESOLRSEARCH { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
    }
}
