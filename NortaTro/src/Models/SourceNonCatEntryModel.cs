using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    /// <summary>
    /// Bindable state of the sourced non-catalog entry screen (SourceNonCatEntryScreen): the
    /// entry form, its error flags, the work order and ship-to fields, the server-side cart lines
    /// and the drop-down lists. SourceNonCatEntryViewModel sets the commands and fills the rest.
    /// </summary>
    public class SourceNonCatEntryModel : BaseViewModel
    {
        public ICommand AttachFileCmd { get; set; }
        public ICommand BackButtonCommand { get; set; }
        public ICommand CancelOrderCommand { get; set; }
        public ICommand ClearCmd { get; set; }
        public ICommand ClearWOCommand { get; set; }
        public ICommand CloseDDownListCmd { get; set; }
        public ICommand CloseListCmd { get; set; }
        public ICommand DDListSelectedCmd { get; set; }
        public ICommand DecrementQtyCmd { get; set; }
        public ICommand DeleteItemCommand { get; set; }
        public ICommand DontRemoveCmd { get; set; }
        public ICommand DropDownListCmd { get; set; }
        public ICommand HistoryBtnCmd { get; set; }
        public ICommand IncrementQtyCmd { get; set; }
        public ICommand ItemPriortiyCmd { get; set; }
        public ICommand LongPressCommand { get; set; }
        public ICommand OrderPriortiyCmd { get; set; }
        public ICommand RemoveCmd { get; set; }
        public ICommand SaveCmd { get; set; }
        public ICommand ShipToCommand { get; set; }
        public ICommand SubmitOrderCommand { get; set; }
        public ICommand UOMDDTappedCmd { get; set; }

        bool _attachFileVisible;
        public bool AttachFileVisible
        {
            get => _attachFileVisible;
            set => SetProperty(ref _attachFileVisible, value);
        }

        bool _descError;
        public bool DescError
        {
            get => _descError;
            set => SetProperty(ref _descError, value);
        }

        bool _dropdownVisibility;
        public bool DropdownVisibility
        {
            get => _dropdownVisibility;
            set => SetProperty(ref _dropdownVisibility, value);
        }

        bool _invalidVendorError;
        public bool InvalidVendorError
        {
            get => _invalidVendorError;
            set => SetProperty(ref _invalidVendorError, value);
        }

        bool _isFileAttached;
        public bool IsFileAttached
        {
            get => _isFileAttached;
            set => SetProperty(ref _isFileAttached, value);
        }

        bool _isWorkOrderReadOnly;
        public bool IsWorkOrderReadOnly
        {
            get => _isWorkOrderReadOnly;
            set => SetProperty(ref _isWorkOrderReadOnly, value);
        }

        bool _mFGNameError;
        public bool MFGNameError
        {
            get => _mFGNameError;
            set => SetProperty(ref _mFGNameError, value);
        }

        bool _mFGNumError;
        public bool MFGNumError
        {
            get => _mFGNumError;
            set => SetProperty(ref _mFGNumError, value);
        }

        bool _orderPriority;
        public bool OrderPriority
        {
            get => _orderPriority;
            set => SetProperty(ref _orderPriority, value);
        }

        bool _orderStackVisible;
        public bool OrderStackVisible
        {
            get => _orderStackVisible;
            set => SetProperty(ref _orderStackVisible, value);
        }

        bool _priceEmptyError;
        public bool PriceEmptyError
        {
            get => _priceEmptyError;
            set => SetProperty(ref _priceEmptyError, value);
        }

        bool _priceError;
        public bool PriceError
        {
            get => _priceError;
            set => SetProperty(ref _priceError, value);
        }

        bool _qtyError;
        public bool QtyError
        {
            get => _qtyError;
            set => SetProperty(ref _qtyError, value);
        }

        bool _shipToListVisible;
        public bool ShipToListVisible
        {
            get => _shipToListVisible;
            set => SetProperty(ref _shipToListVisible, value);
        }

        bool _showHistoryBTnVisible;
        public bool ShowHistoryBTnVisible
        {
            get => _showHistoryBTnVisible;
            set => SetProperty(ref _showHistoryBTnVisible, value);
        }

        bool _supplierPartNoError;
        public bool SupplierPartNoError
        {
            get => _supplierPartNoError;
            set => SetProperty(ref _supplierPartNoError, value);
        }

        bool _uOMDDVisible;
        public bool UOMDDVisible
        {
            get => _uOMDDVisible;
            set => SetProperty(ref _uOMDDVisible, value);
        }

        bool _uOMInfoTextVisible;
        public bool UOMInfoTextVisible
        {
            get => _uOMInfoTextVisible;
            set => SetProperty(ref _uOMInfoTextVisible, value);
        }

        bool _vendorError;
        public bool VendorError
        {
            get => _vendorError;
            set => SetProperty(ref _vendorError, value);
        }

        bool _workOrderErrFieldVisible;
        public bool WorkOrderErrFieldVisible
        {
            get => _workOrderErrFieldVisible;
            set => SetProperty(ref _workOrderErrFieldVisible, value);
        }

        bool _workOrderErrorVisible;
        public bool WorkOrderErrorVisible
        {
            get => _workOrderErrorVisible;
            set => SetProperty(ref _workOrderErrorVisible, value);
        }

        string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        string _mFGName;
        public string MFGName
        {
            get => _mFGName;
            set => SetProperty(ref _mFGName, value);
        }

        string _mFGNumber;
        public string MFGNumber
        {
            get => _mFGNumber;
            set => SetProperty(ref _mFGNumber, value);
        }

        string _nTE;
        public string NTE
        {
            get => _nTE;
            set => SetProperty(ref _nTE, value);
        }

        string _order_notes;
        public string Order_notes
        {
            get => _order_notes;
            set => SetProperty(ref _order_notes, value);
        }

        string _quantity;
        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        string _rcmdSupplier;
        public string RcmdSupplier
        {
            get => _rcmdSupplier;
            set => SetProperty(ref _rcmdSupplier, value);
        }

        string _supplierPartNumber;
        public string SupplierPartNumber
        {
            get => _supplierPartNumber;
            set => SetProperty(ref _supplierPartNumber, value);
        }

        string _uOM;
        public string UOM
        {
            get => _uOM;
            set => SetProperty(ref _uOM, value);
        }

        string _uOMWarningText;
        public string UOMWarningText
        {
            get => _uOMWarningText;
            set => SetProperty(ref _uOMWarningText, value);
        }

        int _shipToListHeight;
        public int ShipToListHeight
        {
            get => _shipToListHeight;
            set => SetProperty(ref _shipToListHeight, value);
        }

        OrderDetailsBO _currentOrderDetails;
        public OrderDetailsBO CurrentOrderDetails
        {
            get => _currentOrderDetails;
            set => SetProperty(ref _currentOrderDetails, value);
        }

        ObservableCollection<WalOrderLineItemsTable> _showCartItems;
        public ObservableCollection<WalOrderLineItemsTable> ShowCartItems
        {
            get => _showCartItems;
            set => SetProperty(ref _showCartItems, value);
        }

        ObservableCollection<string> _dropdownList;
        public ObservableCollection<string> DropdownList
        {
            get => _dropdownList;
            set => SetProperty(ref _dropdownList, value);
        }

        DropDownType _dropdownValueType;
        public DropDownType DropdownValueType
        {
            get => _dropdownValueType;
            set => SetProperty(ref _dropdownValueType, value);
        }

        ObservableCollection<FileNameListBO> _fileNameList;
        public ObservableCollection<FileNameListBO> FileNameList
        {
            get => _fileNameList;
            set => SetProperty(ref _fileNameList, value);
        }

        ObservableCollection<UOMData> _uOMList;
        public ObservableCollection<UOMData> UOMList
        {
            get => _uOMList;
            set => SetProperty(ref _uOMList, value);
        }
    }
}
