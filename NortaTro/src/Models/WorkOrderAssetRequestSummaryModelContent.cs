/*
 * Holds the editable state of a supplier order entry form for data binding: request, customer,
 * asset, work-order and technician details, vendor and ship-to data, pickup and URI flags,
 * dropdown and address-list state, attached file names, and the commands a view can trigger.
 * Nearly every property reads a private field and writes it through SetProperty from
 * BaseViewModel; FilePath and HistoryBtnCmd are auto-properties that skip that call. The class
 * contains no logic, so the caller decides which commands are attached, which items fill each list
 * and how the flags relate. FullAddressList is a separate plain pair of public fields, an address
 * and a distance.
 */
#region Namespaces
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.ViewModels;
#endregion


namespace NortaTro.Models
{
    #region SupplierOrderEntryModel
    /// <summary>
    /// No constructor runs any setup, so every collection and command starts null and every flag
    /// false until assigned; code that enumerates a list or executes a command before then must
    /// allow for null.
    /// </summary>
    public class SupplierOrderEntryModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// Field names do not always match property names: _MAKE backs Make, _CloseDDownListCmd
        /// backs CloseDropDownCmd, _DropdownlistSelcmd backs DropDownListSelCmd, _Submitcmd backs
        /// SubmitCmd and _addrresslistcmd backs AddressListCmd.
        /// </summary>
        private string _BU;
        /// <summary>
        /// _REQUEST_ID and _CustomerID are long, so they start at 0 rather than null; the value
        /// alone cannot tell an unset id from a real 0.
        /// </summary>
        private long _REQUEST_ID;
        private string _userID;
        private string _SHIPTO;
        private string _ASSETID;
        private string _VENDORID;
        private string _WOCOMMENTS;
        private string _USERCOMMENTS;
        private string _WORKORDER;
        private string _MAKE;
        private string _MODEL;
        private string _SERIALNO;
        /// <summary>
        /// _VendorList, _addressList and _ddList are separate lists; nothing here copies between
        /// them, so filling one leaves the others as they were.
        /// </summary>
        private ObservableCollection<string> _VendorList;
        private ObservableCollection<string> _addressList;
        private ObservableCollection<string> _ddList;
        private ICommand _DropDownCmd;
        private ICommand _CloseDDownListCmd;
        private ICommand _DropdownlistSelcmd;
        private ICommand _Submitcmd;
        private ICommand _phoneNumberTapped;
        private ICommand _copyToClipboardTapped;
        private bool _DDownVisible;
        private bool _isassetedit;
        private string _vendorphone;
        private string _vendoraddr;
        private string _ADDR_FIELD3;
        /// <summary>
        /// _isPickupChecked and _PICKUPFLAG, like _isURIChecked and _URIFLAG, are independent
        /// fields; setting IsPickupChecked does not change PICKUPFLAG, so a caller that needs them
        /// equal sets both.
        /// </summary>
        private bool _isPickupChecked;
        private bool _isURIChecked;
        private bool _PICKUPFLAG;
        private bool _URIFLAG;
        private long _CustomerID;
        private string _TechName;
        private string _TechPhNo;
        private string _TechEmailId;
        private string _Assetname;
        /// <summary>
        /// _addresslistheight and _shipToListHeight are plain ints starting at 0; the class never
        /// computes them from the number of list items.
        /// </summary>
        private int _addresslistheight;
        private bool _addresslistvisible;
        private ICommand _addrresslistcmd;
        private string _address1;
        private string _suppliername;
        private int _shipToListHeight;
        private string _woStore;
        private ObservableCollection<FileNameListBO> _fileNameList;
        private bool _ShowHistoryBTnVisible;
        private string _empname;
        private string _wotype;
        private bool _ispageload;
        private bool _PhoneNumberStack;
        #endregion
        #region Public Properties
        /// <summary>
        /// FilePath and HistoryBtnCmd are auto-properties, so assigning them does not go through
        /// SetProperty, unlike every other property in this class.
        /// </summary>
        public string FilePath { get; set; }
        public ICommand HistoryBtnCmd { get; set; }
        public string Emp_Name
        {
            get => _empname; set
            {
                SetProperty(ref _empname, value);
            }
        }
        public string WO_TYPE
        {
            get => _wotype; set
            {
                SetProperty(ref _wotype, value);
            }
        }
        public bool ShowHistoryBTnVisible
        {
            get => _ShowHistoryBTnVisible; set
            {
                SetProperty(ref _ShowHistoryBTnVisible, value);
            }
        }
        /// <summary>
        /// Assigning FileNameList replaces the whole collection through SetProperty, while adding
        /// or removing items on the existing ObservableCollection raises that collection's own
        /// change events instead.
        /// </summary>
        public ObservableCollection<FileNameListBO> FileNameList
        {
            get => _fileNameList; set
            {
                SetProperty(ref _fileNameList, value);
            }
        }
        public string WOStore
        {
            get => _woStore; set
            {
                SetProperty(ref _woStore, value);
            }
        }
        public bool IsPageLoad
        {
            get => _ispageload; set
            {
                SetProperty(ref _ispageload, value);
            }
        }
        public int ShipToListHeight
        {
            get => _shipToListHeight; set
            {
                SetProperty(ref _shipToListHeight, value);
            }
        }
        /// <summary>
        /// DDList and DDownVisible are set separately; replacing the list does not change
        /// DDownVisible, and hiding the dropdown does not clear the list.
        /// </summary>
        public ObservableCollection<string> DDList
        {
            get => _ddList;
            set
            {
                SetProperty(ref _ddList, value);
            }
        }
        public ObservableCollection<string> AddressList
        {
            get => _addressList;
            set
            {
                SetProperty(ref _addressList, value);
            }
        }

        public string TechEmailId
        {
            get => _TechEmailId;
            set
            {
                SetProperty(ref _TechEmailId, value);
            }
        }
        /// <summary>
        /// IsPickupChecked and ISURIChecked are two separate flags; the class does not make them
        /// exclusive, so both can be true at once.
        /// </summary>
        public bool IsPickupChecked
        {
            get => _isPickupChecked; set
            {
                SetProperty(ref _isPickupChecked, value);
            }
        }
        public bool ISURIChecked
        {
            get => _isURIChecked; set
            {
                SetProperty(ref _isURIChecked, value);
            }
        }
        public string ADDR_FIELD3
        {
            get => _ADDR_FIELD3; set
            {
                SetProperty(ref _ADDR_FIELD3, value);
            }
        }

        public string TechName
        {
            get => _TechName;
            set
            {
                SetProperty(ref _TechName, value);
            }
        }
        public string TechPhNo
        {
            get => _TechPhNo;
            set
            {
                SetProperty(ref _TechPhNo, value);
            }
        }
        public string BU
        {
            get => _BU;
            set
            {
                SetProperty(ref _BU, value);
            }
        }
        public long REQUEST_ID
        {
            get => _REQUEST_ID; set
            {
                SetProperty(ref _REQUEST_ID, value);
            }
        }
        public long CustomerID
        {
            get => _CustomerID; set
            {
                SetProperty(ref _CustomerID, value);
            }
        }

        public string Assetname
        {
            get => _Assetname;
            set
            {
                SetProperty(ref _Assetname, value);
            }
        }

        public string userID
        {
            get => _userID;
            set
            {
                SetProperty(ref _userID, value);
            }
        }
        public string SHIPTO
        {
            get => _SHIPTO;
            set
            {
                SetProperty(ref _SHIPTO, value);
            }
        }

        public string ASSETID
        {
            get => _ASSETID;
            set
            {
                SetProperty(ref _ASSETID, value);
            }
        }
        public string VENDORID
        {
            get => _VENDORID;
            set
            {
                SetProperty(ref _VENDORID, value);
            }
        }
        public bool PICKUPFLAG
        {
            get => _PICKUPFLAG; set
            {
                SetProperty(ref _PICKUPFLAG, value);
            }
        }
        public bool URIFLAG
        {
            get => _URIFLAG; set
            {
                SetProperty(ref _URIFLAG, value);
            }
        }
        public string WOCOMMENTS
        {
            get => _WOCOMMENTS;
            set
            {
                SetProperty(ref _WOCOMMENTS, value);
            }
        }
        public string USERCOMMENTS
        {
            get => _USERCOMMENTS;
            set
            {
                SetProperty(ref _USERCOMMENTS, value);
            }
        }
        public string WORKORDER
        {
            get => _WORKORDER;
            set
            {
                SetProperty(ref _WORKORDER, value);
            }
        }
        /// <summary>
        /// Make is the one asset property in mixed case, though its field _MAKE is upper case like
        /// _MODEL and _SERIALNO, so code must refer to Make, not MAKE.
        /// </summary>
        public string Make
        {
            get => _MAKE;
            set
            {
                SetProperty(ref _MAKE, value);
            }
        }
        public string MODEL
        {
            get => _MODEL;
            set
            {
                SetProperty(ref _MODEL, value);
            }
        }
        public string SERIALNO
        {
            get => _SERIALNO;
            set
            {
                SetProperty(ref _SERIALNO, value);
            }
        }
        public ObservableCollection<string> VendorList
        {
            get => _VendorList;
            set
            {
                SetProperty(ref _VendorList, value);
            }
        }
        /// <summary>
        /// DropDownCmd, CloseDropDownCmd and DropDownListSelCmd only hold commands; what each does
        /// comes from whoever assigns it, and each stays null until assigned.
        /// </summary>
        public ICommand DropDownCmd
        {
            get => _DropDownCmd;
            set
            {
                SetProperty(ref _DropDownCmd, value);
            }
        }
        public ICommand CloseDropDownCmd
        {
            get => _CloseDDownListCmd;
            set
            {
                SetProperty(ref _CloseDDownListCmd, value);
            }
        }
        public ICommand DropDownListSelCmd
        {
            get => _DropdownlistSelcmd;
            set
            {
                SetProperty(ref _DropdownlistSelcmd, value);
            }
        }
        public bool DDownVisible
        {
            get => _DDownVisible;
            set
            {
                SetProperty(ref _DDownVisible, value);
            }
        }
        public ICommand SubmitCmd
        {
            get => _Submitcmd;
            set
            {
                SetProperty(ref _Submitcmd, value);
            }
        }
        public bool IsAssetEdit
        {
            get => _isassetedit;
            set
            {
                SetProperty(ref _isassetedit, value);
            }
        }
        public string VendorPhone
        {
            get => _vendorphone;
            set
            {
                SetProperty(ref _vendorphone, value);
            }
        }
        public string VendorAddr
        {
            get => _vendoraddr;
            set
            {
                SetProperty(ref _vendoraddr, value);
            }
        }
        /// <summary>
        /// PhoneNumberStack further down is its own bool and does not follow from whether
        /// VendorPhone is set or PhoneNumberTapped is assigned.
        /// </summary>
        public ICommand PhoneNumberTapped
        {
            get => _phoneNumberTapped;
            set
            {
                SetProperty(ref _phoneNumberTapped, value);
            }
        }
        public ICommand CopyToClipboardTapped
        {
            get => _copyToClipboardTapped;
            set
            {
                SetProperty(ref _copyToClipboardTapped, value);
            }
        }
        /// <summary>
        /// AddressListHeight and AddressListVisible do not change when AddressList is replaced, so
        /// a caller that resizes or shows the list sets them itself.
        /// </summary>
        public int AddressListHeight
        {
            get => _addresslistheight; set
            {
                SetProperty(ref _addresslistheight, value);
            }
        }
        public bool AddressListVisible
        {
            get => _addresslistvisible; set
            {
                SetProperty(ref _addresslistvisible, value);
            }
        }
        public ICommand AddressListCmd
        {
            get => _addrresslistcmd;
            set
            {
                SetProperty(ref _addrresslistcmd, value);
            }
        }
        public string Address1
        {
            get => _address1; set
            {
                SetProperty(ref _address1, value);
            }
        }
        public string Suppliername
        {
            get => _suppliername; set
            {
                SetProperty(ref _suppliername, value);
            }
        }
        public bool PhoneNumberStack
        {
            get => _PhoneNumberStack; set
            {
                SetProperty(ref _PhoneNumberStack, value);
            }
        }
        #endregion
    }
    #endregion

    #region Class : FullAddressList
    /// <summary>
    /// Each instance holds one Address string and one Distance double as public fields; Distance
    /// starts at 0 and Address at null, and no range or format is checked.
    /// </summary>
    public class FullAddressList
    {
        #region Public Variables
        public double Distance;
        public string Address;
        #endregion
    }
    #endregion
}
