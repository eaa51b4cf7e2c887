/*
 * Bindable state for the detail view of one order status line. It holds the OrderStatusBO being
 * shown, an HTML string for rendering, visibility flags for the pickup and core-related actions,
 * and the commands the owner wires up. Every property setter goes through SetProperty, so
 * replacing any value can update the view.
 */
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class OrderStatItemDetModel : BaseViewModel
    {
        OrderStatusBO _itemdetails;
        OrderStatusLineBO _linedetails;
        ICommand _shipdoccmd, _backcmd, _podetailscmd, _buyagaincmd, _CheckedItemPickupCmd , _returnCorecmd, _reprintCorecmd;
        string _htmlstring;
        /// <summary>
        /// These three flags are set separately, so the owner decides which action buttons appear
        /// for the current item.
        /// </summary>
        bool _IsItemPickedupVisible , _isReturnCoreVisible , _isReprintCoreVisible;

        public bool IsReprintCoreVisible { get { return _isReprintCoreVisible; } set { SetProperty(ref _isReprintCoreVisible, value); } }
        public bool IsReturnCoreVisible { get { return _isReturnCoreVisible; } set { SetProperty(ref _isReturnCoreVisible, value); } }
        public bool IsItemPickedupVisible { get { return _IsItemPickedupVisible; } set { SetProperty(ref _IsItemPickedupVisible, value); } }
        public ICommand ReturnCoreCmd { get { return _returnCorecmd; } set { SetProperty(ref _returnCorecmd, value); } }
        public ICommand ReprintCoreCmd { get { return _reprintCorecmd; } set { SetProperty(ref _reprintCorecmd, value); } }

        public ICommand ItemPickupCmd { get { return _CheckedItemPickupCmd; } set { SetProperty(ref _CheckedItemPickupCmd, value); } }
       
        public OrderStatusBO ItemDetails { get { return _itemdetails; } set { SetProperty(ref _itemdetails, value); } }
        public ICommand ShipDocCmd { get { return _shipdoccmd; } set { SetProperty(ref _shipdoccmd, value); } }
        public ICommand BackCmd { get { return _backcmd; } set { SetProperty(ref _backcmd, value); } }
        /// <summary>
        /// Holds markup that is ready to render. This class does not build or check it.
        /// </summary>
        public string HTMLString { get { return _htmlstring; } set { SetProperty(ref _htmlstring, value); } }
        public ICommand PODetailsCmd { get { return _podetailscmd; } set { SetProperty(ref _podetailscmd, value); } }
        public ICommand BuyAgainCmd { get { return _buyagaincmd; } set { SetProperty(ref _buyagaincmd, value); } }
    }
}
