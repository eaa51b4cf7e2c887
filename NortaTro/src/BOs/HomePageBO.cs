/*
 * Holds the data shapes for the home page. HomePageBO is a flat set of named values. HomeMenuBO
 * bundles lists of UserMenu, VersionTable, ReturnFlagsUpdatetoSession and SiteURL rows.
 * HomePageTile is a bindable tile whose setters go through BaseViewModel.SetProperty. None of the
 * types contain logic, and they set no call order, so whoever fills them decides every value.
 */
using System.Collections.Generic;
using NortaTro.Tables;
using NortaTro.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;

namespace NortaTro.BOs
{
    /// <summary>
    /// Every member except IsReqApprovalCount is a string, so numbers and flags are held as text
    /// and readers must parse them. A property left unset reads as null.
    /// </summary>
    public class HomePageBO
    {
        public string cplusDbSQL { get; set; }
        public string CplusDB { get; set; }
        public string UserID { get; set; }
        public string BUSUNIT { get; set; }

        public string imgbtnNonCatReq { get; set; }
        public string lnkNonCatReq { get; set; }
        public string divNonCatReq { get; set; }
        public string imgbtnPunchOut { get; set; }
        public string lnkPunchOut { get; set; }
        public string divPunchOut { get; set; }
        public string userName { get; set; }
        public string GARDETRAEmp { get; set; }
        /// <summary>
        /// TermsnConditionsAccept and Session_TermsnConditionsAccept are separate properties, as
        /// are SHOPPAGE and Session_SHOPPAGE, so setting one of a pair leaves the other unchanged.
        /// </summary>
        public string TermsnConditionsAccept { get; set; }
        public string Cart { get; set; }
        public string SHOPPAGE { get; set; }
        public string ltlAlert { get; set; }
        public string DummyMsg21 { get; set; }

        public string Session_I_Do_Not_Click { get; set; }
        public string Session_Cart { get; set; }
        public string Session_AttrbuteName { get; set; }
        public string Session_CategoryID { get; set; }
        public string Session_ClassID { get; set; }
        public string Session_COMMODITYID { get; set; }
        public string Session_FAMILYID { get; set; }
        public string Session_LastRecord { get; set; }
        public string Session_Minimize { get; set; }
        public string Session_PageSize { get; set; }
        public string Session_ParentID { get; set; }
        public string Session_SCREENNAME { get; set; }
        public string Session_SEGMENTID { get; set; }
        public string Session_SkipBread { get; set; }
        public string Session_TermsnConditionsAccept { get; set; }
        public string Session_UnClass { get; set; }
        public string Session_USERID { get; set; }
        public string Session_xmlData { get; set; }
        public string Session_xmlToUrl { get; set; }
        public string Session_SITE_CONTACTS { get; set; }
        public string Session_AMAZONSEARCH { get; set; }
        public string Session_USERTYPE { get; set; }
        public string Session_PRODVIEW { get; set; }
        public string Session_PROD_DESCPREFERENCE { get; set; }
        public string Session_SITEBU { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
        public string Session_CATLTREEHLDFLAG { get; set; }
        public string Session_SHOPPAGE { get; set; }
        public string Session_ZEUSNOCATALOGSITE { get; set; }
        public string Session_SDIEMP { get; set; }
        public string Session_AGENTUSERID { get; set; }
        /// <summary>
        /// m_siteCurrency does not follow the Session_ prefix of its neighbours, so it must be
        /// referred to by this exact name.
        /// </summary>
        public string m_siteCurrency { get; set; }
        public string Session_SiteLang { get; set; }
        public string Session_ShipToID { get; set; }
        public string Session_Thirdparty_Id { get; set; }
        /// <summary>
        /// This is the only bool in the class, and it reads false until it is set.
        /// </summary>
        public bool IsReqApprovalCount { get; set; }

    }
    /// <summary>
    /// One menu row. The identifier and ACTIVE are non-nullable doubles that default to 0. The
    /// parent and category ids are nullable, so a row can carry null for either of them.
    /// </summary>
    public class UserMenu
    {
        public double ISA_IDENTIFIER { get; set; }
        public string ISA_IDENTIFIER_NAME { get; set; }
        public double? ISA_PARENT_IDENT { get; set; }
        public string ISA_PARENT_NAME { get; set; }
        public double? ISA_CATEGORY_ID { get; set; }
        public string ISA_CATEGORY_NAME { get; set; }
        public string SECURITYALIAS { get; set; }
        public string PARENTSECALIAS { get; set; }
        public string CATSECALIAS { get; set; }
        public string ISA_NAVIGATIONURL { get; set; }
        /// <summary>
        /// ACTIVE is a double rather than a bool, so code that tests it compares numbers.
        /// </summary>
        public double ACTIVE { get; set; }
    }
    public class ReturnFlagsUpdatetoSession
    {

        public string Session_ValidateMessage { get; set; }
        public string Session_IsVendor { get; set; }
        public string Session_Pagedt { get; set; }

    }
    /// <summary>
    /// Each list starts null until it is assigned, so readers must check for null before they
    /// enumerate. SiteURL is a concrete List, while the other three are IList.
    /// </summary>
    public class HomeMenuBO
    {
        public IList<UserMenu> UserMenu { get; set; }
        public IList<VersionTable> VersionTable { get; set; }
        public IList<ReturnFlagsUpdatetoSession> ReturnFlags_UpdatetoSession { get; set; }
        public List<SiteURL> SiteURL { get; set; }
    }
    /// <summary>
    /// Wraps a single URL string so that it can be carried as an element of HomeMenuBO.SiteURL.
    /// </summary>
    public class SiteURL {
        public string Site_URL { get; set; }
    }
    /// <summary>
    /// Bindable home-page tile. Each setter goes through SetProperty instead of writing its field
    /// directly, so any change handling in BaseViewModel applies to every property here.
    /// </summary>
    public class HomePageTile : BaseViewModel
    {
        string _tileimg;
        string _tilename;
        ICommand _tilecommand;
        bool _displayNotifCount = false;
        bool _showactiveindicator = false;
        /// <summary>
        /// NotifCount is independent of DisplayNotifCount, so setting a count does not change the
        /// flag and the flag does not clear the count.
        /// </summary>
        string _notifCount;
        public bool ShowActiveIndicator
        {
            get => _showactiveindicator;
            set => SetProperty(ref _showactiveindicator, value);
        }
        public bool DisplayNotifCount
        {
            get => _displayNotifCount;
            set => SetProperty(ref _displayNotifCount, value);
        }
        public string NotifCount
        {
            get => _notifCount;
            set => SetProperty(ref _notifCount, value);
        }
        public string TileImage
        {
            get => _tileimg;
            set => SetProperty(ref _tileimg, value);
        }
        public string TileName
        {
            get => _tilename;
            set => SetProperty(ref _tilename, value);
        }
        /// <summary>
        /// The tile only stores the command. Nothing here invokes it or checks whether it can run.
        /// </summary>
        public ICommand TileCommand
        {
            get => _tilecommand;
            set => SetProperty(ref _tilecommand, value);
        }
    }
}
