/*
 * Gathers the state the home page binds to. It covers search text and its suggestion list,
 * work-order lookup and order-status results, a site drop-down, terms-and-conditions choices,
 * flags that show or hide search modes, and the home tiles. Almost every property goes through the
 * inherited SetProperty, so the view updates when a whole value is assigned. The class holds no
 * logic of its own. No flag is derived from another, and no list is kept in step with another, so
 * the code that drives the page must set each related value itself.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NortaTro.ViewModels;
using System.Collections.ObjectModel;
using NortaTro.BOs;
using NortaTro.Models;

namespace NortaTro.Models
{
    public class HomePageModel : BaseViewModel
    {
        ICommand _filterbycategorycmd;
        /// <summary>
        /// Commands backed by a field and SetProperty can be swapped after binding and the view
        /// picks up the new one.
        /// </summary>
        public ICommand FilterByCategoryCmd
        {
            get { return _filterbycategorycmd; }
            set { SetProperty(ref _filterbycategorycmd, value); }
        }
        /// <summary>
        /// HistoryBtnCmd, ImageSearchCmd, PickUpCmd, ShiptoCmd, TechHubCmd and ClearWOCmd are plain
        /// auto-properties. They are null until assigned, and replacing one raises no notification,
        /// so they need to be set before the page binds.
        /// </summary>
        public ICommand HistoryBtnCmd { get; set; }

        ICommand _searchstartedcmd;
        public ICommand SearchStartedCmd
        {
            get { return _searchstartedcmd; }
            set { SetProperty(ref _searchstartedcmd, value); }
        }
        ICommand _searchcmd;
        public ICommand SearchCmd
        {
            get { return _searchcmd; }
            set { SetProperty(ref _searchcmd, value); }
        }
        ICommand _submitnoncatcmd;
        public ICommand SubmitNonCatCmd
        {
            get { return _submitnoncatcmd; }
            set { SetProperty(ref _submitnoncatcmd, value); }
        }
        ICommand _punchoutcmd;
        public ICommand PunchoutCmd
        {
            get { return _punchoutcmd; }
            set { SetProperty(ref _punchoutcmd, value); }
        }
        ICommand _showmorecmd;
        public ICommand ShowMoreCmd
        {
            get { return _showmorecmd; }
            set { SetProperty(ref _showmorecmd, value); }
        }
        ICommand _ordertapcmd;
        public ICommand OrderTapCmd
        {
            get { return _ordertapcmd; }
            set { SetProperty(ref _ordertapcmd, value); }
        }
        ICommand _viewallcmd;
        public ICommand ViewAllCmd
        {
            get { return _viewallcmd; }
            set { SetProperty(ref _viewallcmd, value); }
        }
        public ICommand ImageSearchCmd { get; set; }
        string _searchtxt;
        /// <summary>
        /// Null at start. Nothing here trims it or reacts to it; SearchCmd and SearchStartedCmd are
        /// supplied from outside.
        /// </summary>
        public string SearchTxt
        {
            get { return _searchtxt; }
            set { SetProperty(ref _searchtxt, value); }
        }
        bool _isImageSearch;

        /// <summary>
        /// Only a flag. Nothing here switches SearchTxt or the commands when it changes.
        /// </summary>
        public bool IsImageSearch
        {
            get { return _isImageSearch; }
            set { SetProperty(ref _isImageSearch, value); }
        }

        WorkOrderResponseBO _workorderdetails;
        /// <summary>
        /// Starts null, so bindings into its members resolve to nothing until a lookup result is
        /// assigned.
        /// </summary>
        public WorkOrderResponseBO WorkOrderDetails
        {
            get { return _workorderdetails; }
            set { SetProperty(ref _workorderdetails, value); }
        }
        bool _refernceSiteNoRecVisible;

        /// <summary>
        /// The lower-case name is used as it stands. A binding that refers to it by name has to
        /// match that spelling exactly.
        /// </summary>
        public bool refernceSiteNoRecVisible
        {
            get { return _refernceSiteNoRecVisible; }
            set { SetProperty(ref _refernceSiteNoRecVisible, value); }
        }
        ObservableCollection<OrderStatusBO> _woorderstatuslist;
        /// <summary>
        /// Replacing the list goes through SetProperty. In-place changes to its contents raise only
        /// the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<OrderStatusBO> WOOrderstatuslist
        {
            get { return _woorderstatuslist; }
            set { SetProperty(ref _woorderstatuslist, value); }
        }
        string _trackingnum;
        public string TrackingNum
        {
            get { return _trackingnum; }
            set { SetProperty(ref _trackingnum, value); }
        }
        string _shiptoid;
        public string ShipToID
        {
            get { return _shiptoid; }
            set { SetProperty(ref _shiptoid, value); }
        }
        int _orderstatusheight;
        /// <summary>
        /// OrderStatusHeight and SugListHeight are plain ints that start at 0. Nothing here works
        /// them out from the item count of their lists, so any view sized by them stays collapsed
        /// until a height is assigned.
        /// </summary>
        public int OrderStatusHeight
        {
            get { return _orderstatusheight; }
            set { SetProperty(ref _orderstatusheight, value); }
        }
        HomePageResponseBO _homepageresponse;
        public HomePageResponseBO HomePageResponse
        {
            get { return _homepageresponse; }
            set { SetProperty(ref _homepageresponse, value); }
        }

        ICommand _tncagreecmd;
        /// <summary>
        /// Both terms commands start null. SiteContractFlag is stored separately and is not changed
        /// by either command here.
        /// </summary>
        public ICommand TNCAgreeCmd
        {
            get { return _tncagreecmd; }
            set { SetProperty(ref _tncagreecmd, value); }
        }
        ICommand _tncdisagreecmd;
        public ICommand TNCDisagreeCmd
        {
            get { return _tncdisagreecmd; }
            set { SetProperty(ref _tncdisagreecmd, value); }
        }
        bool _sitecontractflag;
        public bool SiteContractFlag
        {
            get { return _sitecontractflag; }
            set { SetProperty(ref _sitecontractflag, value); }
        }
        bool _wovisibility;
        public bool WOVisibility
        {
            get { return _wovisibility; }
            set { SetProperty(ref _wovisibility, value); }
        }
        bool _orderstatuslistvisibility;
        public bool OrderStatuslistVisibility
        {
            get { return _orderstatuslistvisibility; }
            set { SetProperty(ref _orderstatuslistvisibility, value); }
        }
        bool _suglistvisible;
        /// <summary>
        /// Starts false. Nothing here switches it on when SugList gets items or off when SugList is
        /// empty.
        /// </summary>
        public bool SugListVisible
        {
            get { return _suglistvisible; }
            set { SetProperty(ref _suglistvisible, value); }
        }
        IList<string> _suglist;
        /// <summary>
        /// Typed as IList, so assigning a List gives the view no per-item change events. Only
        /// replacing the whole list is announced through SetProperty.
        /// </summary>
        public IList<string> SugList
        {
            get { return _suglist; }
            set { SetProperty(ref _suglist, value); }
        }
        ICommand _suglistcmd;
        public ICommand SugListcmd
        {
            get { return _suglistcmd; }
            set { SetProperty(ref _suglistcmd, value); }
        }
        int _suglistheight;
        public int SugListHeight
        {
            get { return _suglistheight; }
            set { SetProperty(ref _suglistheight, value); }
        }
        ICommand _siteddowncmd;
        public ICommand SiteDDownCmd
        {
            get { return _siteddowncmd; }
            set { SetProperty(ref _siteddowncmd, value); }
        }
        ICommand _ddownlistcmd;
        public ICommand DropDownListCmd
        {
            get { return _ddownlistcmd; }
            set { SetProperty(ref _ddownlistcmd, value); }
        }
        ICommand _closeddownlistcmd;
        public ICommand CloseDDownListCmd
        {
            get { return _closeddownlistcmd; }
            set { SetProperty(ref _closeddownlistcmd, value); }
        }
        bool _ddownlistvisible;
        /// <summary>
        /// DDownListVisible and SiteDDownVisible are separate flags. The commands that open and
        /// close the list are supplied from outside and must flip DDownListVisible themselves.
        /// </summary>
        public bool DDownListVisible
        {
            get { return _ddownlistvisible; }
            set { SetProperty(ref _ddownlistvisible, value); }
        }
        ObservableCollection<Sites> _sitedetailslist;
        /// <summary>
        /// SiteDetailsList holds Sites objects that carry both a name and an address, while
        /// SiteList holds bare strings. Nothing here keeps the two in step, so any pairing between
        /// them is up to the code that fills them.
        /// </summary>
        public ObservableCollection<Sites> SiteDetailsList
        {
            get { return _sitedetailslist; }
            set { SetProperty(ref _sitedetailslist, value); }
        }
        ObservableCollection<string> _sitelist;
        public ObservableCollection<string> SiteList
        {
            get { return _sitelist; }
            set { SetProperty(ref _sitelist, value); }
        }
        string _selsite;
        /// <summary>
        /// SelSite and SelSiteLink are set on their own. Choosing a site name does not look up or
        /// update its link here.
        /// </summary>
        public string SelSite
        {
            get { return _selsite; }
            set { SetProperty(ref _selsite, value); }
        }
        string _selsitelink;
        public string SelSiteLink
        {
            get { return _selsitelink; }
            set { SetProperty(ref _selsitelink, value); }
        }
        ICommand _gotolink;
        public ICommand GoToLinkCmd
        {
            get { return _gotolink; }
            set { SetProperty(ref _gotolink, value); }
        }
        #region Use To Enable/Disable Customer/Manufacturer Search Grid
        bool _punchoutvisible;
        /// <summary>
        /// This region's flags (PunchoutVisible, NonCatVisible, CatIconVisible, SiteDDownVisible,
        /// SupOrdEntryVisible and the pickup flags) all start false and are independent. Any page
        /// layout that needs several of them together must set each one.
        /// </summary>
        public bool PunchoutVisible
        {
            get { return _punchoutvisible; }
            set { SetProperty(ref _punchoutvisible, value); }
        }
        bool _noncatvisible;
        public bool NonCatVisible
        {
            get { return _noncatvisible; }
            set { SetProperty(ref _noncatvisible, value); }
        }
        bool _caticonvisible;
        public bool CatIconVisible
        {
            get { return _caticonvisible; }
            set { SetProperty(ref _caticonvisible, value); }
        }
        bool _siteddownvisible;
        public bool SiteDDownVisible
        {
            get { return _siteddownvisible; }
            set { SetProperty(ref _siteddownvisible, value); }
        }

        bool _SupOrdEntryVisible;
        public bool SupOrdEntryVisible
        {
            get { return _SupOrdEntryVisible; }
            set { SetProperty(ref _SupOrdEntryVisible, value); }
        }
        bool _pickupSuppliersOnly;
        /// <summary>
        /// PickupSuppliersOnly, PickupSupplierVisible and PickupSupplier are three distinct flags,
        /// all false at start. Setting one leaves the other two unchanged.
        /// </summary>
        public bool PickupSuppliersOnly
        {
            get { return _pickupSuppliersOnly; }
            set { SetProperty(ref _pickupSuppliersOnly, value); }
        }
        bool _PickupSupplierVisible;
        public bool PickupSupplierVisible
        {
            get { return _PickupSupplierVisible; }
            set { SetProperty(ref _PickupSupplierVisible, value); }
        }


        bool _IsPickUpSupplier;
        /// <summary>
        /// The property name PickupSupplier differs from its field _IsPickUpSupplier. Bindings use
        /// the property name.
        /// </summary>
        public bool PickupSupplier
        {
            get { return _IsPickUpSupplier; }
            set { SetProperty(ref _IsPickUpSupplier, value); }
        }

        bool _IsShipto;
        /// <summary>
        /// Nothing here makes IsShipto and PickupSupplier exclusive. Code handling PickUpCmd and
        /// ShiptoCmd must clear the other flag itself.
        /// </summary>
        public bool IsShipto
        {
            get { return _IsShipto; }
            set { SetProperty(ref _IsShipto, value); }
        }

        public ICommand PickUpCmd { get; set; }
        public ICommand ShiptoCmd { get; set; }

        #endregion
        ICommand _passthroughcommand;
        public ICommand PassThroughCommand
        {
            get { return _passthroughcommand; }
            set { SetProperty(ref _passthroughcommand, value);}
        }
        string _selectedctgrytext;
        /// <summary>
        /// SelectedCatText, SelectedSuppText and SelectedManfText are separate strings, null at
        /// start. ClearPreferenceCmd, assigned from outside, does not reset them here.
        /// </summary>
        public string SelectedCatText
        {
            get { return _selectedctgrytext; }
            set { SetProperty(ref _selectedctgrytext, value); }
        }
        string _selectedsuptext;
        public string SelectedSuppText
        {
            get { return _selectedsuptext; }
            set { SetProperty(ref _selectedsuptext, value); }
        }
        string _selectedmanftext;
        public string SelectedManfText
        {
            get { return _selectedmanftext; }
            set { SetProperty(ref _selectedmanftext, value); }
        }
        ICommand _clearpreferences;
        public ICommand ClearPreferenceCmd
        {
            get { return _clearpreferences; }
            set { SetProperty(ref _clearpreferences, value); }
        }
        bool _fromHomePage;
        public bool FromHomePage
        {
            get { return _fromHomePage; }
            set { SetProperty(ref _fromHomePage, value); }
        }
        public ICommand TechHubCmd { get; set; }

        bool _nositeerrvisible;
        /// <summary>
        /// Starts false, so no site error shows until other code sets it.
        /// </summary>
        public bool NoSiteErrVisible
        {
            get { return _nositeerrvisible; }
            set { SetProperty(ref _nositeerrvisible, value); }
        }

        ObservableCollection<HomePageTile> _tilelist;
        /// <summary>
        /// Null until assigned. Bindings to it show nothing until a collection is supplied, and
        /// per-tile changes depend on the HomePageTile type itself.
        /// </summary>
        public ObservableCollection<HomePageTile> TileList
        {
            get { return _tilelist; }
            set { SetProperty(ref _tilelist, value); }
        }
        bool _ShowHistoryBTnVisible;

        /// <summary>
        /// Set independently of the work-order fields. Nothing here hides or shows it when WO
        /// changes.
        /// </summary>
        public bool ShowHistoryBTnVisible
        {
            get { return _ShowHistoryBTnVisible; }
            set { SetProperty(ref _ShowHistoryBTnVisible, value);}
        }
        bool _islistempty;
        /// <summary>
        /// Starts false and is not worked out from any list here, so it can disagree with a list's
        /// real item count unless the caller updates it.
        /// </summary>
        public bool IsListEmpty
        {
            get { return _islistempty; }
            set { SetProperty(ref _islistempty, value); }
        }
        /// <summary>
        /// ClearWOCmd only holds a command. Clearing WO and the related work-order fields depends
        /// on whatever command is assigned.
        /// </summary>
        public ICommand ClearWOCmd { get; set; }

        string _WO;
        /// <summary>
        /// Null at start. It is a separate value from WorkOrderDetails, so setting one does not
        /// fill the other.
        /// </summary>
        public string WO
        {
            get { return _WO; }
            set { SetProperty(ref _WO, value); }
        }

    }

    /// <summary>
    /// Derives from BaseViewModel, so each entry's Site and SiteUrl can change after it is added to
    /// a list and the view follows the change.
    /// </summary>
    public class Sites : BaseViewModel
    {
        string _site;
        public string Site
        {
            get { return _site; }
            set { SetProperty(ref _site, value); }
        }
        string _siteurl;
        public string SiteUrl
        {
            get { return _siteurl; }
            set { SetProperty(ref _siteurl, value); }
        }
    }
}
