/*
 * Bindable state for an order list screen that supports search, filtering, select-all,
 * multi-select, delete and approve/decline actions. Nearly every property setter goes through
 * SetProperty from BaseViewModel, so the view can react when a value is replaced. The owning view
 * model assigns the ICommand properties, and the view invokes them. OrderList is an
 * ObservableCollection, so the view sees items added to or removed from the same instance.
 * Assigning a new collection instead raises a change for OrderList itself. The visibility flags
 * are plain booleans that the owner keeps consistent with the list contents and the selection
 * mode.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class OrderListModel : BaseViewModel
    {
        private ObservableCollection<OrderDetailsBO> _orderList;
        /// <summary>
        /// All backing fields for the list's commands are declared together, and each one is
        /// exposed through its own notifying property below.
        /// </summary>
        private ICommand _filterCmd, _selectAllCmd, _orderTapCmd, _orderLongTapCmd, _ApproveCmd, _DeclineCmd, _ApproveToCmd, _DeclineToCmd ;
        private bool _isAllOrderSelected;
        private ICommand _OrderDeleteCmd;
        private string _titlePage;
        private ICommand _doneCmd;
        private ICommand _CancelCmd;
        private bool _multiSelectMode;
        private bool _NoRecordsError;
        private bool _DeleteVisiblity;
        private bool _FilterVisiblity;
        private OrderApprovalResponseBO _orderApprovalResponseBO;
        private ICommand _searchordcmd;
        private string _searchtxt;
        private bool _IsSearchBarVisible;
        private string _heartIcon;
        /// <summary>
        /// Typed as object, so it can hold whatever item a picker or list hands back. Consumers
        /// must cast it to the type they expect.
        /// </summary>
        private object _declineReason;
        private string _declineComments;
        private bool _PAStatus_ADBtnVisible;
        private bool _SelectAllVisiblity;
        public bool IsSearchBarVisible { get { return _IsSearchBarVisible; } set { SetProperty(ref _IsSearchBarVisible, value); } }
        public ICommand SearchOrderCmd { get { return _searchordcmd; } set { SetProperty(ref _searchordcmd, value); } }
        public string SearchTxt { get { return _searchtxt; } set { SetProperty(ref _searchtxt, value); } }
        public OrderApprovalResponseBO OrderApprovalResponse { get { return _orderApprovalResponseBO; } set { SetProperty(ref _orderApprovalResponseBO, value); } }
        public bool FilterVisiblity { get { return _FilterVisiblity; } set { SetProperty(ref _FilterVisiblity, value); } }
        /// <summary>
        /// Unlike the other commands, this auto-property raises no change notification. It must
        /// therefore be assigned before the view binds to it, or the view keeps the old value.
        /// </summary>
        public ICommand FavPageCmd { get; set; }
        public string HeartIcon { get { return _heartIcon; } set { SetProperty(ref _heartIcon, value); } }
        /// <summary>
        /// DeclineReason and DeclineComments are held together here as input for a decline action.
        /// </summary>
        public object DeclineReason { get { return _declineReason; } set { SetProperty(ref _declineReason, value); } }
        public string DeclineComments { get { return _declineComments; } set { SetProperty(ref _declineComments, value); } }
        public bool DeleteVisiblity { get { return _DeleteVisiblity; } set { SetProperty(ref _DeleteVisiblity, value); } }
        public bool NoRecordsError { get { return _NoRecordsError; } set { SetProperty(ref _NoRecordsError, value); } }
        public bool MultiSelectMode { get { return _multiSelectMode; } set { SetProperty(ref _multiSelectMode, value); } }
        public bool SelectAllVisiblity { get { return _SelectAllVisiblity; } set { SetProperty(ref _SelectAllVisiblity, value); } }
        public bool PAStatus_ADBtnVisible { get { return _PAStatus_ADBtnVisible; } set { SetProperty(ref _PAStatus_ADBtnVisible, value); } }
        /// <summary>
        /// Changes inside the collection reach the view through the collection's own events.
        /// Replacing the collection goes through SetProperty.
        /// </summary>
        public ObservableCollection<OrderDetailsBO> OrderList { get { return _orderList; } set { SetProperty(ref _orderList, value); } }
       
        public ICommand CancelCmd { get { return _CancelCmd; } set { SetProperty(ref _CancelCmd, value); } }
        public ICommand DoneCmd { get { return _doneCmd; } set { SetProperty(ref _doneCmd, value); } }
        public string TitlePage { get { return _titlePage; } set { SetProperty(ref _titlePage, value); } }     
        
        public ICommand ApproveCmd { get { return _ApproveCmd; } set { SetProperty(ref _ApproveCmd, value); } }
        public ICommand DeclineCmd { get { return _DeclineCmd; } set { SetProperty(ref _DeclineCmd, value); } }
        public ICommand ApproveToCommand { get { return _ApproveToCmd; } set { SetProperty(ref _ApproveToCmd, value); } }
        public ICommand DeclineToCommand { get { return _DeclineToCmd; } set { SetProperty(ref _DeclineToCmd, value); } }
        

        /// <summary>
        /// IsAllOrderSelected is a flag only. Marking the individual OrderDetailsBO items as
        /// selected is left to whoever handles SelectAllCmd.
        /// </summary>
        public bool IsAllOrderSelected { get { return _isAllOrderSelected; } set { SetProperty(ref _isAllOrderSelected, value); } }
        public ICommand FilterCmd { get { return _filterCmd;} set { SetProperty(ref _filterCmd, value); } }
        public ICommand OrderDeleteCmd { get { return _OrderDeleteCmd; } set { SetProperty(ref _OrderDeleteCmd, value); } }
        public ICommand SelectAllCmd { get { return _selectAllCmd; } set { SetProperty(ref _selectAllCmd, value); } }
        public ICommand OrderTapCmd { get { return _orderTapCmd; } set { SetProperty(ref _orderTapCmd, value); } }
        public ICommand OrderLongTapCmd { get { return _orderLongTapCmd; } set { SetProperty(ref _orderLongTapCmd, value); } }
    }
}
