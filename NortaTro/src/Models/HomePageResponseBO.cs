/*
 * Declares the data shapes for the home page: a bindable terms-and-conditions model, plain row
 * classes, and one aggregate class, HomePageAPIResponseBO, that carries a list of each row type.
 * None of the row classes has logic, so their values are whatever a caller or deserializer
 * assigns. Almost every value is a string, even where it reads like a flag or number, so code that
 * uses them compares text. Only FavOrder_CategoryBO carries SQLite column attributes, and only
 * HomePageResponseBO goes through a base class on property changes.
 */
using System.Collections.Generic;
using NortaTro.ViewModels;


namespace NortaTro.Models
{
    /// <summary>
    /// Each setter passes its backing field by reference to BaseViewModel.SetProperty. Changes
    /// should therefore go through the properties, because writing _termsandconditionstatus or
    /// _termsandconditionstring directly skips SetProperty.
    /// </summary>
    public  class HomePageResponseBO: BaseViewModel
    {
        bool _termsandconditionstatus;
        public bool TermsandConditionStatus
        {
            get { return _termsandconditionstatus; }
            set { SetProperty(ref _termsandconditionstatus, value); }
        }
        string _termsandconditionstring;
        public string TermsandConditionString
        {
            get { return _termsandconditionstring; }
            set { SetProperty(ref _termsandconditionstring, value); }
        }
    }
    /// <summary>
    /// Holds one UNSPSC value per row. HomePageAPIResponseBO exposes a list of these through a
    /// property with the same name as this class.
    /// </summary>
    public class UNSPSCdt
    {
        public string UNSPSC
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Eight plain strings with no attributes or parsing. The ID fields stay text, so sorting them
    /// orders as text; for example, "10" comes before "9".
    /// </summary>
    public class CatalogdtTop
    {
        public string SEGMENTID
        {
            get;
            set;
        }
        public string SLEVELDESC
        {
            get;
            set;
        }
        public string FAMILYID
        {
            get;
            set;
        }
        public string FLEVELDESC
        {
            get;
            set;
        }
        public string CLASSID
        {
            get;
            set;
        }
        public string CLEVELDESC
        {
            get;
            set;
        }
        public string COMMODITYID
        {
            get;
            set;
        }
        public string MLEVELDESC
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Every member is a string, including IsKnownCurrency, so testing it means comparing text. The
    /// lower-case id differs in case from the other member names, which matters wherever names are
    /// matched case-sensitively.
    /// </summary>
    public class SiteCurrencyTable
    {
        public string id
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public string Country
        {
            get;
            set;
        }
        public string IsKnownCurrency
        {
            get;
            set;
        }
        public string ShortDescription
        {
            get;
            set;
        }
        public string Symbol
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Access switches are held as strings, not bools, so a check compares text, and a value never
    /// assigned is null rather than false.
    /// </summary>
    public class FrontEndFlag
    {

        public string NonCatalogRequestAccess
        {
            get;
            set;
        }
        public string PunchoutAccess
        {
            get;
            set;
        }
        public string TechVaultAccess
        {
            get;
            set;
        }
        public string AdvancedSupplierOrderEntry
        {
            get;
            set;
        }
        public string TechHubAccess
        {
            get;
            set;
        }
        public string ReferenceSiteAccess
        {
            get;
            set;
        }
        public string HelpAccess
        {
            get;
            set;
        }
        public string SupplierOrderEntryAccess
        {
            get;
            set;
        }
        public string SESSION_SiteContractFlag
        {
            get;
            set;
        }
        public string SESSION_UserTAndCFlag
        {
            get;
            set;
        }
        public string Session_StoreLocation
        {
            get;
            set;
        }
        public string TruckStock
        {
            get;
            set;
        }
        public string InteractiveImages
        {
            get;
            set;
        }
    }

    public class PageLoadFlag
    {
        /// <summary>
        /// This property, the next five and Session_TrackingNumber are typed object, so they keep
        /// whatever runtime type was assigned, such as a bool, string or number, and need a type
        /// check or conversion before use. For example, Convert.ToString turns a boxed true into
        /// "True".
        /// </summary>
        public object isBrowserCompatable
        {
            get;
            set;
        }
        public object isUserLoggedIn
        {
            get;
            set;
        }
        public object isTestSite
        {
            get;
            set;
        }
        public object didPunchIn
        {
            get;
            set;
        }
        public object Session_IOLServer
        {
            get;
            set;
        }
        public object Session_cplusServer
        {
            get;
            set;
        }
        public string Session_Cart
        {
            get;
            set;
        }
        public string Session_AttrbuteName
        {
            get;
            set;
        }
        public string Session_CategoryID
        {
            get;
            set;
        }
        public string Session_ClassID
        {
            get;
            set;
        }
        public string Session_COMMODITYID
        {
            get;
            set;
        }
        public string Session_FAMILYID
        {
            get;
            set;
        }
        public string Session_LastRecord
        {
            get;
            set;
        }
        public string Session_Minimize
        {
            get;
            set;
        }
        public string Session_PageSize
        {
            get;
            set;
        }
        public string Session_ParentID
        {
            get;
            set;
        }
        public string Session_SCREENNAME
        {
            get;
            set;
        }
        public string Session_SEGMENTID
        {
            get;
            set;
        }
        public string Session_SkipBread
        {
            get;
            set;
        }
        public string Session_TermsnConditionsAccept
        {
            get;
            set;
        }
        public string Session_UnClass
        {
            get;
            set;
        }
        public string Session_USERID
        {
            get;
            set;
        }
        public string Session_xmlData
        {
            get;
            set;
        }
        public string Session_xmlToUrl
        {
            get;
            set;
        }
        public string Session_SITE_CONTACTS
        {
            get;
            set;
        }
        public string Session_AMAZONSEARCH
        {
            get;
            set;
        }
        public string Session_USERTYPE
        {
            get;
            set;
        }
        public string Session_BUSUNIT
        {
            get;
            set;
        }
        public string Session_PRODVIEW
        {
            get;
            set;
        }
        public string Session_PROD_DESCPREFERENCE
        {
            get;
            set;
        }
        public string Session_CplusDbSQL
        {
            get;
            set;
        }
        public string Session_CplusDB
        {
            get;
            set;
        }
        public string Session_SITEBU
        {
            get;
            set;
        }
        public string Session_SEARCH3M
        {
            get;
            set;
        }
        public string Session_SEARCHORONASCO
        {
            get;
            set;
        }
        public string Session_SEARCHCAPP
        {
            get;
            set;
        }
        public string Session_SEARCHMSC
        {
            get;
            set;
        }
        public string Session_SEARCHIMP
        {
            get;
            set;
        }
        public string Session_SEARCHSTAUFFER
        {
            get;
            set;
        }
        public string Session_CATLTREEHLDFLAG
        {
            get;
            set;
        }
        public string Session_SHOPPAGE
        {
            get;
            set;
        }
        public string Session_ZEUSNOCATALOGSITE
        {
            get;
            set;
        }
        public string Session_SDIEMP
        {
            get;
            set;
        }
        public string Session_AGENTUSERID
        {
            get;
            set;
        }
        /// <summary>
        /// m_siteCurrency and SESSION_SITE_CURRENCY are separate properties; setting one leaves the
        /// other unchanged.
        /// </summary>
        public string m_siteCurrency
        {
            get;
            set;
        }
        /// <summary>
        /// Session_CatalogdtTop is a single string, unlike the list of CatalogdtTop rows that
        /// HomePageAPIResponseBO carries, so it is not filled with objects of that class.
        /// </summary>
        public string Session_CatalogdtTop
        {
            get;
            set;
        }
        public string SESSION_SITE_CURRENCY
        {
            get;
            set;
        }
        public string Session_SiteLang
        {
            get;
            set;
        }
        public object Session_TrackingNumber
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Three strings per row; SITE_URL is plain text with no format check.
    /// </summary>
    public class ExternalSiteList
    {
        public string BUSINESS_UNIT
        {
            get;
            set;
        }
        public string SITE_DESC
        {
            get;
            set;
        }
        public string SITE_URL
        {
            get;
            set;
        }
    }

    public class TradeCatalogList
    {
        public string BUSINESS_UNIT_OM
        {
            get;
            set;
        }
        public string DESCR
        {
            get;
            set;
        }
        public string FIELDNAME
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has the same three members as HallVendorsTbl but is a distinct type, so a list of one cannot
    /// be assigned to a property of the other without copying each item.
    /// </summary>
    public class PickupVendorList
    {
        public string SETID
        {
            get;
            set;
        }
        public string VENDOR_ID
        {
            get;
            set;
        }
        public string NAME1
        {
            get;
            set;
        }
    }

    public class HallVendorsTbl
    {
        public string SETID
        {
            get;
            set;
        }
        public string VENDOR_ID
        {
            get;
            set;
        }
        public string NAME1
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The two-character form appears only in the property name; no check here enforces the length.
    /// </summary>
    public class HalCountryCode
    {
        public string COUNTRY_2CHAR
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Three independent strings per row; any of them may be null when not assigned.
    /// </summary>
    public class StoreLocBen
    {
        public string Session_StoreLocBen
        {
            get;
            set;
        }
        public string Session_InventorySupplierID
        {
            get;
            set;
        }
        public string Bentonville_Address
        {
            get;
            set;
        }

    }

    public class SortingTable
    {
        public string SortedColumns
        {
            get;
            set;
        }
    }
    /// <summary>
    /// The SQLite.Column attributes fix the column names, so renaming a property keeps it bound to
    /// the Order_Category or Order_Sub_Category column in SQLite tables and queries.
    /// </summary>
    public class FavOrder_CategoryBO
    {
        [SQLite.Column("Order_Category")]
        public string Order_Category
        {
            get;
            set;
        }
        [SQLite.Column("Order_Sub_Category")]
        public string Order_Sub_Category
        {
            get;
            set;
        }
    }

    public class ExistReqApprover
    {
        public string ISA_REQ_APR_ALT
        {
            get;
            set;
        }
    }
    public class ReqApproverDD
    {
        public string EMP_TEXT
        {
            get;
            set;
        } 
        public string ISA_EMPLOYEE_ID
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Has one property per row type, each a list that stays null until assigned. Several property
    /// names differ from their element types: HalCountryCodeTbl, StoreLocBenDS, siteCurrencyTable,
    /// FrontEndFlags, PageLoadFlags and Pickup_VendorList. Code that fills them by name must use
    /// the property name.
    /// </summary>
    public class HomePageAPIResponseBO
    {
        /// <summary>
        /// The property shares its name with its element type. Inside this class, UNSPSCdt means
        /// the property when used as a value and the class when used as a type.
        /// </summary>
        public IList<UNSPSCdt> UNSPSCdt
        {
            get;
            set;
        }
        public IList<TradeCatalogList> TradeCatalogList
        {
            get;
            set;
        }

        public IList<CatalogdtTop> CatalogdtTop
        {
            get;
            set;
        }

        public IList<HallVendorsTbl> HallVendorsTbl
        {
            get;
            set;
        }

        public IList<HalCountryCode> HalCountryCodeTbl
        {
            get;
            set;
        }

        public IList<ExternalSiteList> ExternalSiteList
        {
            get;
            set;
        }

        public IList<SiteCurrencyTable> siteCurrencyTable
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as a list, so code that needs one set of flags must handle a null or empty list
        /// before taking an item.
        /// </summary>
        public IList<FrontEndFlag> FrontEndFlags
        {
            get;
            set;
        }

        public IList<PageLoadFlag> PageLoadFlags
        {
            get;
            set;
        }

        public IList<PickupVendorList> Pickup_VendorList
        {
            get;
            set;
        }

        public IList<StoreLocBen> StoreLocBenDS
        {
            get;
            set;
        }
        public IList<FavOrder_CategoryBO> FavOrder_Category
        {
            get;
            set;
        }
        /// <summary>
        /// Declared as List rather than IList like the others, so only a
        /// List&lt;ExistReqApprover&gt; or a subclass of it can be assigned.
        /// </summary>
        public List<ExistReqApprover> ExistReqApprover
        {
            get;
            set;
        } 
        public IList<ReqApproverDD> ReqApproverDD
        {
            get;
            set;
        } 
        public IList<SortingTable> SortingTable
        {
            get;
            set;
        }
    }
}
