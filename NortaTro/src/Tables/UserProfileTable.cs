/*
 * Maps the SQLite table that holds a user profile: identity and contact fields, account-state
 * flags, a long run of Session_ settings, the ship-to value and address, and Display_ switches.
 * Each property is one column named by its Column attribute, and SNo is the auto-assigned primary
 * key. SQLite-net stores the bool properties as integers, while every Session_ value is a string,
 * even where it reads like a switch, and must be compared as text. No column is marked unique, so
 * nothing at this level stops two rows from sharing a UserID.
 */
using System;
using SQLite;

namespace NortaTro.Tables
{
    public class UserProfileTable
    {
        /// <summary>
        /// SQLite-net assigns SNo on insert; the order of PrimaryKey and AutoIncrement in the
        /// attribute list has no effect.
        /// </summary>
        [SQLite.Column("SNo"), SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int SNo { get; set; }

        [SQLite.Column("UserID")]
        public string UserID { get; set; }

        /// <summary>
        /// UserType, Type and Role are three separate string columns, and a value written to one is
        /// not seen through another.
        /// </summary>
        [SQLite.Column("UserType")]
        public string UserType { get; set; }

        [SQLite.Column("FirstName")]
        public string FirstName { get; set; }

        [SQLite.Column("LastName")]
        public string LastName { get; set; }

        [SQLite.Column("EmailAddress")]
        public string EmailAddress { get; set; }

        [SQLite.Column("PhoneNo")]
        public string PhoneNo { get; set; }

        [SQLite.Column("Type")]
        public string Type { get; set; }

        [SQLite.Column("SiteName")]
        public string SiteName { get; set; }

        [SQLite.Column("Role")]
        public string Role { get; set; }

        [SQLite.Column("BusinessUnit")]
        public string BusinessUnit { get; set; }

        /// <summary>
        /// DeviceID is a plain string stored with the profile; nothing here limits a device to one
        /// row.
        /// </summary>
        [SQLite.Column("DeviceID")]
        public string DeviceID { get; set; }

        /// <summary>
        /// The flags from here through IsPasswordReset are bools that default to false, so a
        /// profile built without them reads as terms not accepted, inactive, every Display flag off
        /// and no password expiry or reset pending.
        /// </summary>
        [SQLite.Column("IsAccptTermsandCond")]
        public bool IsAccptTermsandCond { get; set; }

        [SQLite.Column("IsActive")]
        public bool IsActive { get; set; }

        [SQLite.Column("DisplayOrderStatus")]
        public bool DisplayOrderStatus { get; set; }

        [SQLite.Column("DisplayApproveOrder")]
        public bool DisplayApproveOrder { get; set; }

        [SQLite.Column("DisplayRequestorApproval")]
        public bool DisplayRequestorApproval { get; set; }

        /// <summary>
        /// DisplayRefSite is a different column from Display_Reference_Site further down; the two
        /// are stored and set independently.
        /// </summary>
        [SQLite.Column("DisplayRefSite")]
        public bool DisplayRefSite { get; set; }

        [SQLite.Column("IsPWDExpired")]
        public bool IsPWDExpired { get; set; }

        [SQLite.Column("IsPasswordReset")]
        public bool IsPasswordReset { get; set; }

        /// <summary>
        /// The Session_ columns run from here to Session_ISACrossSiteAcc and are all strings, so
        /// switch-like values such as Session_ShowPrice or Session_TESTMODE hold whatever text was
        /// stored, and an unset one reads as null rather than false.
        /// </summary>
        [SQLite.Column("Session_CplusDbSQL")]
        public string Session_CplusDbSQL { get; set; }

        [SQLite.Column("Session_SITEPREFIX")]
        public string Session_SITEPREFIX { get; set; }

        [SQLite.Column("Session_ITEMMODE")]
        public string Session_ITEMMODE { get; set; }

        /// <summary>
        /// Session_CplusDB and Session_CplusDbSQL above are distinct columns with separate values.
        /// </summary>
        [SQLite.Column("Session_CplusDB")]
        public string Session_CplusDB { get; set; }

        [SQLite.Column("Session_SDICAT")]
        public string Session_SDICAT { get; set; }

        [SQLite.Column("Session_SEARCH3M")]
        public string Session_SEARCH3M { get; set; }

        [SQLite.Column("Session_USESOLRSEARCH")]
        public string Session_USESOLRSEARCH { get; set; }

        [SQLite.Column("Session_SEARCHORONASCO")]
        public string Session_SEARCHORONASCO { get; set; }

        [SQLite.Column("Session_SEARCHCAPP")]
        public string Session_SEARCHCAPP { get; set; }

        [SQLite.Column("Session_SEARCHMSC")]
        public string Session_SEARCHMSC { get; set; }

        [SQLite.Column("Session_SEARCHIMP")]
        public string Session_SEARCHIMP { get; set; }

        [SQLite.Column("Session_SEARCHSTAUFFER")]
        public string Session_SEARCHSTAUFFER { get; set; }

        [SQLite.Column("Session_ShowPrice")]
        public string Session_ShowPrice { get; set; }

        [SQLite.Column("Session_SITELANG")]
        public string Session_SITELANG { get; set; }

        [SQLite.Column("Session_SDIEMP")]
        public string Session_SDIEMP { get; set; }

        [SQLite.Column("Session_CUSTID")]
        public string Session_CUSTID { get; set; }

        [SQLite.Column("Session_DeptIdN1")]
        public string Session_DeptIdN1 { get; set; }

        [SQLite.Column("Session_TCKTDEPT")]
        public string Session_TCKTDEPT { get; set; }

        /// <summary>
        /// Session_ISA_USER_ID is a separate column from UserID at the top, and the two can hold
        /// different values.
        /// </summary>
        [SQLite.Column("Session_ISA_USER_ID")]
        public string Session_ISA_USER_ID { get; set; }

        [SQLite.Column("Session_ORGINSITE")]
        public string Session_ORGINSITE { get; set; }

        [SQLite.Column("Session_THIRDPARTY_COMP_ID")]
        public string Session_THIRDPARTY_COMP_ID { get; set; }

        [SQLite.Column("Session_AGENTUSERID")]
        public string Session_AGENTUSERID { get; set; }

        [SQLite.Column("Session_AGENTUSERBU")]
        public string Session_AGENTUSERBU { get; set; }

        /// <summary>
        /// Session_SITEBU, Session_AGENTUSERBU and BusinessUnit are three independent string
        /// columns.
        /// </summary>
        [SQLite.Column("Session_SITEBU")]
        public string Session_SITEBU { get; set; }

        /// <summary>
        /// Session_ISABudgetaryLimit is a string although it reads as an amount, so any numeric use
        /// needs parsing first.
        /// </summary>
        [SQLite.Column("Session_ISABudgetaryLimit")]
        public string Session_ISABudgetaryLimit { get; set; }

        /// <summary>
        /// This column name is upper-case, unlike its neighbours; SQLite matches column names
        /// without regard to case, but the attribute string is what defines the schema.
        /// </summary>
        [SQLite.Column("SESSION_SITE_CURRENCY")]
        public string SESSION_SITE_CURRENCY { get; set; }

        [SQLite.Column("Session_IOLServer")]
        public string Session_IOLServer { get; set; }

        [SQLite.Column("Session_cplusServer")]
        public string Session_cplusServer { get; set; }

        [SQLite.Column("Session_OrdPlacedBy")]
        public string Session_OrdPlacedBy { get; set; }

        [SQLite.Column("Session_MULTISITEUSER")]
        public string Session_MULTISITEUSER { get; set; }

        [SQLite.Column("Session_ORDLNRENUM")]
        public string Session_ORDLNRENUM { get; set; }

        [SQLite.Column("Session_MobIssuing")]
        public string Session_MobIssuing { get; set; }

        [SQLite.Column("Session_ACTIVEUSERS")]
        public string Session_ACTIVEUSERS { get; set; }

        [SQLite.Column("Session_WEBSITEID")]
        public string Session_WEBSITEID { get; set; }

        [SQLite.Column("Session_CARTFAIL")]
        public string Session_CARTFAIL { get; set; }

        [SQLite.Column("Session_CONAME")]
        public string Session_CONAME { get; set; }

        [SQLite.Column("Session_CARTTAXEXMPTFLAG")]
        public string Session_CARTTAXEXMPTFLAG { get; set; }

        [SQLite.Column("Session_ORDERPREFIX")]
        public string Session_ORDERPREFIX { get; set; }

        [SQLite.Column("Session_MANORDNO")]
        public string Session_MANORDNO { get; set; }

        [SQLite.Column("Session_ISACstPrice")]
        public string Session_ISACstPrice { get; set; }

        [SQLite.Column("Session_ISACstVendor")]
        public string Session_ISACstVendor { get; set; }

        [SQLite.Column("Session_RFQSITE")]
        public string Session_RFQSITE { get; set; }

        [SQLite.Column("Session_AMAZONSEARCH")]
        public string Session_AMAZONSEARCH { get; set; }

        [SQLite.Column("Session_ZEUSNOCATALOGSITE")]
        public string Session_ZEUSNOCATALOGSITE { get; set; }

        [SQLite.Column("Session_ZENRILIN_SITE")]
        public string Session_ZENRILIN_SITE { get; set; }

        [SQLite.Column("Session_PRODVIEW")]
        public string Session_PRODVIEW { get; set; }

        [SQLite.Column("Session_PROD_DESCPREFERENCE")]
        public string Session_PROD_DESCPREFERENCE { get; set; }

        [SQLite.Column("Session_TESTMODE")]
        public string Session_TESTMODE { get; set; }

        [SQLite.Column("Session_ClientLogoImagePath")]
        public string Session_ClientLogoImagePath { get; set; }

        [SQLite.Column("Session_ISACrossSiteAcc")]
        public string Session_ISACrossSiteAcc { get; set; }

        /// <summary>
        /// ShiptoVal is a free string and IsDefaultShipto is a separate flag; nothing in this class
        /// links ShiptoVal to a ShipToTable row.
        /// </summary>
        [SQLite.Column("ShiptoVal")]
        public string ShiptoVal { get; set; }

        [SQLite.Column("IsDefaultShipto")]
        public bool IsDefaultShipto { get; set; }

        [SQLite.Column("Location")]
        public string Location { get; set; }

        [SQLite.Column("UserState")]
        public string UserState { get; set; }

        [SQLite.Column("LoggedInAuth0")]
        public bool LoggedInAuth0 { get; set; }

        /// <summary>
        /// City, the three address lines and Postal_Code are kept as separate strings, and this
        /// class builds no combined form.
        /// </summary>
        [SQLite.Column("City")]
        public string City { get; set; }

        [SQLite.Column("Address1")]
        public string Address1 { get; set; }

        [SQLite.Column("Address2")]
        public string Address2 { get; set; }

        [SQLite.Column("Address3")]
        public string Address3 { get; set; }

        [SQLite.Column("Postal_Code")]
        public string Postal_Code { get; set; }

        /// <summary>
        /// The WAL_ contact fields are all strings, including WAL_CONTACT_FLAG, so that flag is
        /// compared as text and is null when unset.
        /// </summary>
        [SQLite.Column("WAL_PHONE_NUM")]
        public string WAL_PHONE_NUM { get; set; }

        [SQLite.Column("WAL_EMAIL_ID")]
        public string WAL_EMAIL_ID { get; set; }

        [SQLite.Column("WAL_CONTACT_FLAG")]
        public string WAL_CONTACT_FLAG { get; set; }

        /// <summary>
        /// The Display_ flags from here to the end are bools that default to false, so each one is
        /// off for any profile that never set it.
        /// </summary>
        [SQLite.Column("Display_ASOE")]
        public bool Display_ASOE { get; set; }

        [SQLite.Column("Display_Reference_Site")]
        public bool Display_Reference_Site { get; set; }

        [SQLite.Column("Display_Sourced_NonCatalog_Entry")]
        public bool Display_Sourced_NonCatalog_Entry { get; set; }

        [SQLite.Column("Display_Punchout")]
        public bool Display_Punchout { get; set; }

        [SQLite.Column("Display_NonCatalog")]
        public bool Display_NonCatalog { get; set; }

        [SQLite.Column("Display_Supplier_Order_Entry")]
        public bool Display_Supplier_Order_Entry { get; set; }

        [SQLite.Column("Display_Shopping_Cart")]
        public bool Display_Shopping_Cart { get; set; }

    }
}
