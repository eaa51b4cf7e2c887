using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NortaTro.BOs;

namespace NortaTro.Models
{
    /// <summary>
    /// The cart lines of one supplier on the delivery-option screen, with the delivery method and
    /// pickup store chosen for them.
    /// </summary>
    public class GroupedOrderLineItem : List<OrderLineItemBO>, INotifyPropertyChanged
    {
        bool _isVisible, _isExpanded;
        string _selectedDeliveryMethod;

        public GroupedOrderLineItem()
        {
        }

        public GroupedOrderLineItem(List<OrderLineItemBO> items) : base(items)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string SupplierID { get; set; }
        public string SupplierName { get; set; }
        public int ItemCount { get; set; }
        public bool IsRefrigernatItemSupplier { get; set; }

        /// <summary>
        /// The pickup store's location, or " " for shipping.
        /// </summary>
        public string Vendor_Loc { get; set; }

        /// <summary>
        /// The pickup store chosen for the group.
        /// </summary>
        public string Pickup_SelShop { get; set; }

        public ObservableCollection<StoreList> StoreList { get; set; }

        public bool IsVisible
        {
            get => _isVisible;
            set => Set(ref _isVisible, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(ref _isExpanded, value);
        }

        public string SelectedDeliveryMethod
        {
            get => _selectedDeliveryMethod;
            set => Set(ref _selectedDeliveryMethod, value);
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
