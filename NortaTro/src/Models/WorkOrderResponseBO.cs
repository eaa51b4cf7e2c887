/*
 * Pairs a collection of OrderStatusBO entries with a ship-to address string, both stored through
 * SetProperty.
 */
using System;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class WorkOrderResponseBO : BaseViewModel
    {
        private System.Collections.ObjectModel.ObservableCollection<OrderStatusBO> _orderlist;
        private String _shiptoaddress;

        /// <summary>
        /// Assigning a new collection goes through SetProperty, while adding to the existing
        /// ObservableCollection raises only its own change events.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OrderStatusBO> OrderList
        {
            get
            {
                return _orderlist;
            }
            set
            {
                SetProperty(ref _orderlist, value);
            }
        }
        public String ShipToAddress { get { return _shiptoaddress; } set { SetProperty(ref _shiptoaddress, value); } }
    }
}
