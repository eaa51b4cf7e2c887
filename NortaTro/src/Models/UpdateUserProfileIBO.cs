/*
 * Gathers what an add or update user profile request sends: the acting user, the profile's user,
 * role, type, contact details, site choices, password and ship-to settings. Several values appear
 * twice, once as entered and once from the session (UserID and Session_UserID, UserType and
 * Session_UserType, UserRole and Session_Role), and nothing here reconciles them.
 */
using System.Collections.Generic;

namespace NortaTro.Models
{
    public class UpdateUserProfileIBO
    {
        public string Session_UserID { get; set; }
        public string lblUserIDHide { get; set; }
        public string UserID { get; set; }
        public string ManuallyEntered_UserId { get; set; }
        public string VendorID { get; set; }
        public string SiteValue { get; set; }
        public string UserType { get; set; }
        public string Session_UserType { get; set; }
        public string UserRole { get; set; }
        public string Session_Role { get; set; }
        public string ThirdParty_CompanyID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserEmailID { get; set; }
        public string UserPhoneNum { get; set; }
        public string UserDepart { get; set; }
        public string Page_Action { get; set; }
        public string Query_IsVendor { get; set; }
        public string Query_IsMexico { get; set; }
        public string Query_IsMexicoVendor { get; set; }
        /// <summary>
        /// MultiSiteChecked is a string while the chosen sites travel in MultiSite; the ship-to
        /// default likewise appears as both the string Shipto_Default and the bool
        /// Is_Default_Shipto.
        /// </summary>
        public string MultiSiteChecked { get; set; }
        public IList<string> MultiSite { get; set; }
        public string PassWord { get; set; }
        public string Flag_AddUser { get; set; }
        public string Shipto_Default { get; set; }
        public string Shipto_Value { get; set; }
        public bool Is_Default_Shipto { get; set; }
    }
}
