/*
 * Holds the bindable state of a navigation menu: the user's display name and app version, one
 * command per menu entry, a visibility flag per entry, and a submenu made of a title plus a
 * string-to-string dictionary. Each field-backed property routes its writes through SetProperty
 * from BaseViewModel. ContactUsCmd and RefreshCmd are auto-properties and do not. The class only
 * stores values; which entries appear and what a tap does depend on whoever sets the flags and
 * assigns the commands.
 */
using NortaTro.ViewModels;
using System.Windows.Input;
using System.Collections.Generic;

namespace NortaTro.Models
{
    public class MenuScreenModel : BaseViewModel
    {
        string _userdisplayname;
        string _appVersion;
        /// <summary>
        /// Each of these fields backs one menu command, but the names do not always match their
        /// properties: for example, _referencesitepagetappedcommand backs
        /// ReferenceSiteTappedCommand and _supordenttappedcommand backs SupOrdEntTappedCommand.
        /// </summary>
        ICommand _hometappedcommand, _orderstatustappedcommand,
            _noncatrequesttappedcommand, _approveordertappedcommand, _requestorapprovaltappedcommand, _myaccounttappedcommand,
            _favouriteordertappedcommand, _favouriteitemtappedcommand, _favouritepagetappedcommand, _referencesitepagetappedcommand,
            _logouttappedcommand, _supordenttappedcommand;
        /// <summary>
        /// All of these flags start false and stay false until some code sets them. The property
        /// names mix the spellings Visiblity and Visibility, and bindings must use each property's
        /// spelling exactly.
        /// </summary>
        bool _referencesitevisibility, _orderstatusvisiblity, _approveordervisiblity, _requestorapprovalvisibility, _requestororderstatusvisiblity,
            _mainmenuvisibility, _NonCatItemVisiblity, _SupplierOrderEntryVisiblity, _refreshButtonVisible;

        string _submenutitle;
        /// <summary>
        /// Starts null, so a view bound to SubMenuItemCollection has no entries until a dictionary
        /// is assigned.
        /// </summary>
        Dictionary<string, string> _submenuitemcollection;

        ICommand _submenutappedcommand, _gobacktappedcommand;

        /// <summary>
        /// ContactUsCmd and RefreshCmd are auto-properties, so setting them skips SetProperty,
        /// unlike the other commands in this class.
        /// </summary>
        public ICommand ContactUsCmd { get; set; }

        public ICommand RefreshCmd { get; set; }

        /// <summary>
        /// Pairs with RefreshCmd, but only this flag passes through SetProperty; the command is an
        /// auto-property.
        /// </summary>
        public bool RefreshButtonVisible
        {
            get => _refreshButtonVisible;
            set => SetProperty(ref _refreshButtonVisible, value);
        }

        public string AppVersion
        {
            get => _appVersion;
            set => SetProperty(ref _appVersion, value);
        }

        public bool NonCatItemVisiblity
        {
            get => _NonCatItemVisiblity;
            set => SetProperty(ref _NonCatItemVisiblity, value);
        }
        public bool SupplierOrderEntryVisiblity
        {
            get => _SupplierOrderEntryVisiblity;
            set => SetProperty(ref _SupplierOrderEntryVisiblity, value);
        }

        public string UserDisplayName
        {
            get => _userdisplayname;
            set => SetProperty(ref _userdisplayname, value);
        }

        public ICommand HomeTappedCommand
        {
            get => _hometappedcommand;
            set => SetProperty(ref _hometappedcommand, value);
        }

        public ICommand OrderStatusTappedCommand
        {
            get => _orderstatustappedcommand;
            set => SetProperty(ref _orderstatustappedcommand, value);
        }

        public ICommand NonCatRequestTappedCommand
        {
            get => _noncatrequesttappedcommand;
            set => SetProperty(ref _noncatrequesttappedcommand, value);
        }

        public ICommand ApproveOrderTappedCommand
        {
            get => _approveordertappedcommand;
            set => SetProperty(ref _approveordertappedcommand, value);
        }

        public ICommand RequestorApprovalTappedCommand
        {
            get => _requestorapprovaltappedcommand;
            set => SetProperty(ref _requestorapprovaltappedcommand, value);
        }

        public ICommand MyAccountTappedCommand
        {
            get => _myaccounttappedcommand;
            set => SetProperty(ref _myaccounttappedcommand, value);
        }

        public ICommand FavouriteOrderTappedCommand
        {
            get => _favouriteordertappedcommand;
            set => SetProperty(ref _favouriteordertappedcommand, value);
        }

        public ICommand FavouriteItemTappedCommand
        {
            get => _favouriteitemtappedcommand;
            set => SetProperty(ref _favouriteitemtappedcommand, value);
        }

        public ICommand FavouritePageTappedCommand
        {
            get => _favouritepagetappedcommand;
            set => SetProperty(ref _favouritepagetappedcommand, value);
        }

        public ICommand ReferenceSiteTappedCommand
        {
            get => _referencesitepagetappedcommand;
            set => SetProperty(ref _referencesitepagetappedcommand, value);
        }

        public ICommand LogoutTappedCommand
        {
            get => _logouttappedcommand;
            set => SetProperty(ref _logouttappedcommand, value);
        }

        public bool OrderStatusVisiblity
        {
            get => _orderstatusvisiblity;
            set => SetProperty(ref _orderstatusvisiblity, value);
        }

        public bool ReferenceSiteVisiblity
        {
            get => _referencesitevisibility;
            set => SetProperty(ref _referencesitevisibility, value);
        }

        public bool ApproveOrderVisibility
        {
            get => _approveordervisiblity;
            set => SetProperty(ref _approveordervisiblity, value);
        }

        public bool RequestorOrderStatusVisibility
        {
            get => _requestororderstatusvisiblity;
            set => SetProperty(ref _requestororderstatusvisiblity, value);
        }
        public bool RequestorApprovalVisibility
        {
            get => _requestorapprovalvisibility;
            set => SetProperty(ref _requestorapprovalvisibility, value);
        }

        /// <summary>
        /// Independent of SubMenuTitle and SubMenuItemCollection. Nothing here switches it when the
        /// submenu changes, so callers set both.
        /// </summary>
        public bool MainMenuVisibility
        {
            get => _mainmenuvisibility;
            set => SetProperty(ref _mainmenuvisibility, value);
        }

        public string SubMenuTitle
        {
            get => _submenutitle;
            set => SetProperty(ref _submenutitle, value);
        }

        /// <summary>
        /// Assigning a new dictionary goes through SetProperty, but adding to or removing from the
        /// current one does not, because Dictionary raises no change events of its own. Assign a
        /// whole new dictionary when the submenu contents change.
        /// </summary>
        public Dictionary<string, string> SubMenuItemCollection
        {
            get => _submenuitemcollection;
            set => SetProperty(ref _submenuitemcollection, value);
        }

        public ICommand SubMenuTappedCommand
        {
            get => _submenutappedcommand;
            set => SetProperty(ref _submenutappedcommand, value);
        }

        public ICommand GoBackTappedCommand
        {
            get => _gobacktappedcommand;
            set => SetProperty(ref _gobacktappedcommand, value);
        }

        public ICommand SupOrdEntTappedCommand
        {
            get => _supordenttappedcommand;
            set => SetProperty(ref _supordenttappedcommand, value);
        }
    }
}
