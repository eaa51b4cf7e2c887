/*
 * Bindable state for an order status screen. It holds two OrderStatusResponseBO results, several
 * order lists and a line-level list, ASN results and a cancel-status array. It also holds search
 * text, favourite-page state and the commands the owner wires up. Every property setter goes
 * through SetProperty. However, the lists are plain List<T>, so adding or removing items does not
 * notify the view. To refresh, the owner must assign a new list instance to the property.
 * SelectionMode and the visibility flags are simple booleans that the owner keeps in step with the
 * list data.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class OrderStatusModel : BaseViewModel
    {
        OrderStatusResponseBO _orderstatusobj;
        OrderStatusResponseBO _odrstatusresponseobj;
        /// <summary>
        /// Backing fields for every command property below, grouped in one declaration. Each is
        /// assigned only through its notifying property.
        /// </summary>
        ICommand _selectitemcmd, _itemtapcmd, _filtertapcmd, _filterdatetapcmd, _buycheckitemscmd, _itemspickedcmd, _returnCorecmd, _reprintCorecmd, _chkditmpickedcmd, _buyagaincmd, _gotopickup, _incidentcmd, _trackingnumcmd;
        bool _IsAllItemsPickedup;
        ICommand _searchordcmd;
        bool _longpress, _notfoundvisible;
        string _favpageicon;
        ICommand _addfavpagecmd;
        ICommand _ordertapcmd;
        /// <summary>
        /// OdrList, OrderList and OrderList1 are separate list slots of the same element type. The
        /// owner decides which one holds the full result and which holds a filtered or searched
        /// view.
        /// </summary>
        List<NewOrderStatusBO> _odrlist, _orderlist , _orderlist1;
        List<OrderStatusBO> _linelevellist;
        List<AsnResultBO> _asnResultBOs;
        /// <summary>
        /// An array, so replacing its elements in place raises no notification. Assign a new array
        /// to refresh the view.
        /// </summary>
        string[] _cancelstatlist;
        bool _IsBuyCheckedVisible;
        string _searchtxt;
        List<NewOrderStatusBO> _Custo_merCollection;


        public string[] CancelStatList { get { return _cancelstatlist; } set { SetProperty(ref _cancelstatlist, value); } }
        public List<AsnResultBO> asnResultBOs { get { return _asnResultBOs; } set { SetProperty(ref _asnResultBOs, value); } }


        /// <summary>
        /// Because these are List&lt;T&gt;, the view only re-reads them when the whole property is
        /// reassigned.
        /// </summary>
        public List<NewOrderStatusBO> OdrList { get { return _odrlist; } set { SetProperty(ref _odrlist, value); } }
        public List<NewOrderStatusBO> OrderList1 { get { return _orderlist1; } set { SetProperty(ref _orderlist1, value); } }

        public OrderStatusResponseBO OrderStatusObj { get { return _orderstatusobj; } set { SetProperty(ref _orderstatusobj, value); } }
        public OrderStatusResponseBO OdrStatusResponseBO { get { return _odrstatusresponseobj; } set { SetProperty(ref _odrstatusresponseobj, value); } }
        public List<NewOrderStatusBO> OrderList { get { return _orderlist; } set { SetProperty(ref _orderlist, value); } }
        /// <summary>
        /// Exposes the _linelevellist field under a different name. Both names refer to the same
        /// OrderStatusBO list.
        /// </summary>
        public List<OrderStatusBO> ItemLevelList { get { return _linelevellist; } set { SetProperty(ref _linelevellist, value); } }
        public ICommand SelectItemCmd { get { return _selectitemcmd; } set { SetProperty(ref _selectitemcmd, value); } }
        public ICommand CheckedItemPickupCmd { get { return _chkditmpickedcmd; } set { SetProperty(ref _chkditmpickedcmd, value); } }
        public ICommand ItemsPickedCommand { get { return _itemspickedcmd; } set { SetProperty(ref _itemspickedcmd, value); } }
        public ICommand ReturnCoreCmd { get { return _returnCorecmd; } set { SetProperty(ref _returnCorecmd, value); } }
        public ICommand ReprintCoreCmd { get { return _reprintCorecmd; } set { SetProperty(ref _reprintCorecmd, value); } }
        public ICommand ItemTapCmd { get { return _itemtapcmd; } set { SetProperty(ref _itemtapcmd, value); } }
        public ICommand OrderTapCmd { get { return _ordertapcmd; } set { SetProperty(ref _ordertapcmd, value); } }
        public ICommand FilterTapCmd { get { return _filtertapcmd; } set { SetProperty(ref _filtertapcmd, value); } }
        public ICommand FilterDateCmd { get { return _filterdatetapcmd; } set { SetProperty(ref _filterdatetapcmd, value); } }
        public ICommand BuyCheckItemsCmd { get { return _buycheckitemscmd; } set { SetProperty(ref _buycheckitemscmd, value); } }
        public ICommand BuyAgainCmd { get { return _buyagaincmd; } set { SetProperty(ref _buyagaincmd, value); } }
        public ICommand GotoPickupCmd { get { return _gotopickup; } set { SetProperty(ref _gotopickup, value); } }
        public ICommand IncidentOrderCmd { get { return _incidentcmd; } set { SetProperty(ref _incidentcmd, value); } }
        public bool IsBuyCheckedVisible { get { return _IsBuyCheckedVisible; } set { SetProperty(ref _IsBuyCheckedVisible, value); } }
        /// <summary>
        /// Backed by the _longpress field. The property name and field name describe the same
        /// single flag.
        /// </summary>
        public bool SelectionMode { get { return _longpress; } set { SetProperty(ref _longpress, value); } }
        public bool IsAllItemsPickedup { get { return _IsAllItemsPickedup; } set { SetProperty(ref _IsAllItemsPickedup, value); } }
        /// <summary>
        /// Visibility flag for the empty-result message. The owner sets it after filling or
        /// filtering the lists.
        /// </summary>
        public bool NotFoundVisible { get { return _notfoundvisible; } set { SetProperty(ref _notfoundvisible, value); } }
        /// <summary>
        /// Holds the icon name for the favourite-page toggle that AddFavPageCmd is expected to
        /// update.
        /// </summary>
        public string HeartIcon { get { return _favpageicon; } set { SetProperty(ref _favpageicon, value); } }
        public ICommand AddFavPageCmd { get { return _addfavpagecmd; } set { SetProperty(ref _addfavpagecmd, value); } }
        public ICommand TrackingNumCommand { get { return _trackingnumcmd; } set { SetProperty(ref _trackingnumcmd, value); } }
        public ICommand SearchOrderCmd { get { return _searchordcmd; } set { SetProperty(ref _searchordcmd, value); } }
        public string SearchTxt { get { return _searchtxt; } set { SetProperty(ref _searchtxt, value); } }
    }
}
