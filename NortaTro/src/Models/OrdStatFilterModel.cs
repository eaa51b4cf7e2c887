/*
 * Holds the state of an order-status filter screen as bindable properties. It keeps the chosen
 * filter values as strings, the option lists they are picked from, visibility and enable flags,
 * and command slots. Each property setter hands its backing field to the inherited SetProperty,
 * and no property here does anything more. Filtering, validation and loading belong to whoever
 * assigns the commands and fills the collections. Employee and OrdStatStoreList are the row types
 * held in the option lists, each with its own IsSelected flag. OrderStatStoreListComparer decides
 * whether two store rows are equal by StoreName alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    // Represents the filter model for order status retrieval.

    public class OrdStatFilterModel : BaseViewModel
    {
        /// <summary>
        /// The constructor sets nothing, so every collection and command starts null and every flag
        /// starts false until a caller assigns them; a consumer reading a list before it is set
        /// gets null, not an empty collection.
        /// </summary>
        public OrdStatFilterModel()
        {

        }

        private OrderStatusResponseBO _orderStatusResponse;
        /// <summary>
        /// Only assigning a whole new response object passes through SetProperty; changing members
        /// inside the current object does not touch this setter.
        /// </summary>
        public NortaTro.BOs.OrderStatusResponseBO OrderStatusResponseObj
        {
            get { return _orderStatusResponse; }
            set { SetProperty(ref _orderStatusResponse, value); }
        }

        private string _report;
        /// <summary>
        /// Report, OrderType, ReportType and the other selection strings are free text: nothing in
        /// this class limits them to the entries of the option lists below, so a value that is not
        /// listed, or a null, is stored as given.
        /// </summary>
        public string Report
        {
            get { return _report; }
            set { SetProperty(ref _report, value); }
        }

        private string _ordertype;
        public string OrderType
        {
            get { return _ordertype; }
            set { SetProperty(ref _ordertype, value); }
        }

        private string _reportype;
        public string ReportType
        {
            get { return _reportype; }
            set { SetProperty(ref _reportype, value); }
        }

        private string _sitebu;
        public string SiteBU
        {
            get { return _sitebu; }
            set { SetProperty(ref _sitebu, value); }
        }

        private string _empoloyeeid;
        public string EmployeeId
        {
            get { return _empoloyeeid; }
            set { SetProperty(ref _empoloyeeid, value); }
        }

        private string _employeename;
        public string EmployeeName
        {
            get { return _employeename; }
            set { SetProperty(ref _employeename, value); }
        }

        private string _orderedtype;
        /// <summary>
        /// OrderedType is a separate field from OrderType and from OrderedTypeList, and assigning
        /// one of them leaves the others unchanged.
        /// </summary>
        public string OrderedType
        {
            get { return _orderedtype; }
            set { SetProperty(ref _orderedtype, value); }
        }

        private ObservableCollection<string> _ddownlist;
        /// <summary>
        /// DDownList holds plain strings, so unlike the store lists below it carries no per-entry
        /// selection state.
        /// </summary>
        public ObservableCollection<string> DDownList
        {
            get { return _ddownlist; }
            set { SetProperty(ref _ddownlist, value); }
        }

        private ObservableCollection<OrdStatStoreList> _installstorelist;
        /// <summary>
        /// InstallStoreList, OrderedTypeList, DeliveryStoreList and StoreDDownList all hold
        /// OrdStatStoreList rows, and each row has its own IsSelected, so several rows can be
        /// marked at once. The single InstallStore and DeliveryStore strings further down are
        /// stored separately, and nothing here keeps them in step with the rows.
        /// </summary>
        public ObservableCollection<OrdStatStoreList> InstallStoreList
        {
            get { return _installstorelist; }
            set { SetProperty(ref _installstorelist, value); }
        }
        private ObservableCollection<OrdStatStoreList> _orderedtypelist;
        public ObservableCollection<OrdStatStoreList> OrderedTypeList
        {
            get { return _orderedtypelist; }
            set { SetProperty(ref _orderedtypelist, value); }
        }
        private ObservableCollection<OrdStatStoreList> _deliverystorelist;
        public ObservableCollection<OrdStatStoreList> DeliveryStoreList
        {
            get { return _deliverystorelist; }
            set { SetProperty(ref _deliverystorelist, value); }
        }
        private ObservableCollection<OrdStatStoreList> _storeddownlist;
        public ObservableCollection<OrdStatStoreList> StoreDDownList
        {
            get { return _storeddownlist; }
            set { SetProperty(ref _storeddownlist, value); }
        }

        private System.Windows.Input.ICommand _clearcmd;
        /// <summary>
        /// Each command property only holds a command; the action it runs comes from the caller,
        /// and an unassigned command stays null.
        /// </summary>
        public System.Windows.Input.ICommand ClearCmd
        {
            get { return _clearcmd; }
            set { SetProperty(ref _clearcmd, value); }
        }

        private System.Windows.Input.ICommand _resetcmd;
        public System.Windows.Input.ICommand ResetCmd
        {
            get { return _resetcmd; }
            set { SetProperty(ref _resetcmd, value); }
        }

        private System.Windows.Input.ICommand _applyfiltercmd;
        public System.Windows.Input.ICommand ApplyFilterCmd
        {
            get { return _applyfiltercmd; }
            set { SetProperty(ref _applyfiltercmd, value); }
        }

        private System.Windows.Input.ICommand _savepreferencecmd;
        public System.Windows.Input.ICommand SavePreferenceCmd
        {
            get { return _savepreferencecmd; }
            set { SetProperty(ref _savepreferencecmd, value); }
        }

        private System.Windows.Input.ICommand _dropdowncmd;
        public System.Windows.Input.ICommand DropDownCmd
        {
            get { return _dropdowncmd; }
            set { SetProperty(ref _dropdowncmd, value); }
        }

        private System.Windows.Input.ICommand _dropdownlistcmd;
        public System.Windows.Input.ICommand DropDownListCmd
        {
            get { return _dropdownlistcmd; }
            set { SetProperty(ref _dropdownlistcmd, value); }
        }

        private System.Windows.Input.ICommand _closeddownlistcmd;
        public System.Windows.Input.ICommand CloseDDownListCmd
        {
            get { return _closeddownlistcmd; }
            set { SetProperty(ref _closeddownlistcmd, value); }
        }

        private System.Windows.Input.ICommand _refreshcmd;
        public System.Windows.Input.ICommand RefreshCmd
        {
            get { return _refreshcmd; }
            set { SetProperty(ref _refreshcmd, value); }
        }

        private bool _ddownvisible;
        /// <summary>
        /// DDownVisible and EmpIdDDownVisible are independent flags: setting one true does not
        /// clear the other, so a caller that wants only one dropdown open must set both.
        /// </summary>
        public bool DDownVisible
        {
            get { return _ddownvisible; }
            set { SetProperty(ref _ddownvisible, value); }
        }

        private bool _empidddownvisible;
        public bool EmpIdDDownVisible
        {
            get { return _empidddownvisible; }
            set { SetProperty(ref _empidddownvisible, value); }
        }

        private System.Windows.Input.ICommand _backcmd;
        public System.Windows.Input.ICommand BackCmd
        {
            get { return _backcmd; }
            set { SetProperty(ref _backcmd, value); }
        }

        private bool _OrderListFilterVisiblity;
        /// <summary>
        /// The property name is spelled OrderListFilterVisiblity, and bindings must use that exact
        /// spelling.
        /// </summary>
        public bool OrderListFilterVisiblity
        {
            get { return _OrderListFilterVisiblity; }
            set { SetProperty(ref _OrderListFilterVisiblity, value); }
        }

        private ObservableCollection<Employee> _employeelist;
        /// <summary>
        /// The chosen employees are read from each row's IsSelected. The EmployeeId and
        /// EmployeeName strings above are separate, and nothing here updates them when rows change.
        /// </summary>
        public ObservableCollection<Employee> EmployeeList
        {
            get { return _employeelist; }
            set
            {
                SetProperty(ref _employeelist, value);
            }
        }
        private bool _clearEmployeeVisible;
        /// <summary>
        /// ClearEmployeeVisible is not derived from EmployeeId or from the selected rows, so it has
        /// to be set whenever those change.
        /// </summary>
        public bool ClearEmployeeVisible
        {
            get { return _clearEmployeeVisible; }
            set
            {
                SetProperty(ref _clearEmployeeVisible, value);
            }
        }
        private System.Windows.Input.ICommand _clearEmployeeCmd;
        public System.Windows.Input.ICommand ClearEmployeeCmd
        {
            get { return _clearEmployeeCmd; }
            set { SetProperty(ref _clearEmployeeCmd, value); }
        }
        /// <summary>
        /// Unlike the other commands, EmployeeDDDoneCmd is an auto-property, so assigning it does
        /// not go through SetProperty.
        /// </summary>
        public System.Windows.Input.ICommand EmployeeDDDoneCmd { get; set; }

        private string _nfromdate;
        /// <summary>
        /// The dates come in From/To pairs kept as strings: NFromDate/NToDate, OFromDate/OToDate,
        /// PostOFromDate/PostOToDate and RFromDate/RToDate. The model neither parses them nor
        /// checks that a From value comes before its To value, so format and ordering are up to the
        /// caller.
        /// </summary>
        public string NFromDate
        {
            get { return _nfromdate; }
            set
            {
                SetProperty(ref _nfromdate, value);
            }
        }

        private string _ntodate;
        public string NToDate
        {
            get { return _ntodate; }
            set
            {
                SetProperty(ref _ntodate, value);
            }
        }

        private string _ofromdate;
        public string OFromDate
        {
            get { return _ofromdate; }
            set
            {
                SetProperty(ref _ofromdate, value);
            }
        }

        private string _otodate;
        public string OToDate
        {
            get { return _otodate; }
            set
            {
                SetProperty(ref _otodate, value);
            }
        }
        private string _postofromdate;
        public string PostOFromDate
        {
            get { return _postofromdate; }
            set
            {
                SetProperty(ref _postofromdate, value);
            }
        }
        private string _postotodate;
        public string PostOToDate
        {
            get { return _postotodate; }
            set
            {
                SetProperty(ref _postotodate, value);
            }
        }
        private string _rfromdate;
        public string RFromDate
        {
            get { return _rfromdate; }
            set
            {
                SetProperty(ref _rfromdate, value);
            }
        }

        private string _rtodate;
        public string RToDate
        {
            get { return _rtodate; }
            set
            {
                SetProperty(ref _rtodate, value);
            }
        }

        private string _installstore;
        /// <summary>
        /// InstallStore holds one store name as a string, separate from the selection flags in
        /// InstallStoreList.
        /// </summary>
        public string InstallStore
        {
            get { return _installstore; }
            set
            {
                SetProperty(ref _installstore, value);
            }
        }

        private string _deliverstore;
        public string DeliveryStore
        {
            get { return _deliverstore; }
            set
            {
                SetProperty(ref _deliverstore, value);
            }
        }

        private string _employeesearchtext;
        /// <summary>
        /// EmployeeSearchText and SearchTxt are separate strings, and no filtering of EmployeeList
        /// or SearchList happens in this class when either changes.
        /// </summary>
        public string EmployeeSearchText
        {
            get { return _employeesearchtext; }
            set { SetProperty(ref _employeesearchtext, value); }
        }

        private string _orderstatus;
        public string OrderStatus
        {
            get { return _orderstatus; }
            set
            {
                SetProperty(ref _orderstatus, value);
            }
        }

        private string _searchtxt;
        public string SearchTxt
        {
            get { return _searchtxt; }
            set { SetProperty(ref _searchtxt, value); }
        }

        private string _ordercategory;
        public string OrderCategory
        {
            get { return _ordercategory; }
            set
            {
                SetProperty(ref _ordercategory, value);
            }
        }

        private bool _recavailable;
        /// <summary>
        /// RecAvailable is a flag the caller sets; it is not computed from the size of any list
        /// here.
        /// </summary>
        public bool RecAvailable
        {
            get { return _recavailable; }
            set
            {
                SetProperty(ref _recavailable, value);
            }
        }

        private ObservableCollection<string> _orderstatuslist;
        /// <summary>
        /// OrderStatusList holds the options, while OrderStatus holds one chosen string that is not
        /// checked against them.
        /// </summary>
        public ObservableCollection<string> OrderStatusList
        {
            get { return _orderstatuslist; }
            set
            {
                SetProperty(ref _orderstatuslist, value);
            }
        }

        private bool _isrefresh;
        public bool IsRefresh
        {
            get { return _isrefresh; }
            set
            {
                SetProperty(ref _isrefresh, value);
            }
        }

        ObservableCollection<OrdStatStoreList> searchlist;
        /// <summary>
        /// The searchlist field has no access modifier, so it is private by default like the other
        /// backing fields.
        /// </summary>
        public ObservableCollection<OrdStatStoreList> SearchList
        {
            get { return searchlist; }
            set { SetProperty(ref searchlist, value); }
        }
        private bool _placeholdervisibility;

        public bool Placeholdervisibility
        {
            get { return _placeholdervisibility; }
            set
            {
                SetProperty(ref _placeholdervisibility, value);
            }
        }

        private bool _isorderstatus;

        public bool IsOrderStatus
        {
            get { return _isorderstatus; }
            set
            {
                SetProperty(ref _isorderstatus, value);
            }
        }


        private bool _ReportDropdownEnabled;
        /// <summary>
        /// ReportDropdownEnabled and AllowUserToPickCustomDate are plain flags. Setting
        /// AllowUserToPickCustomDate to false does not clear any date already stored above.
        /// </summary>
        public bool ReportDropdownEnabled
        {
            get { return _ReportDropdownEnabled; }
            set { SetProperty(ref _ReportDropdownEnabled, value); }
        }

        private bool _AllowUserToPickCustomDate;
        public bool AllowUserToPickCustomDate
        {
            get { return _AllowUserToPickCustomDate; }
            set { SetProperty(ref _AllowUserToPickCustomDate, value); }
        }
    }

    /// <summary>
    /// One selectable employee row. EmpName and EmpId are stored independently, so a row can carry
    /// one without the other.
    /// </summary>
    public class Employee : BaseViewModel

    {
        public Employee()
        {

        }
        private string _empname;
        public string EmpName
        {
            get { return _empname; }
            set
            {
                SetProperty(ref _empname, value);
            }
        }

        private string _empid;
        public string EmpId
        {
            get { return _empid; }
            set
            {
                SetProperty(ref _empid, value);
            }
        }

        private bool _isselected;
        /// <summary>
        /// Setting this flag on one row does not clear it on other rows, so several employees can
        /// be selected at once.
        /// </summary>
        public bool IsSelected
        {
            get { return _isselected; }
            set
            {
                SetProperty(ref _isselected, value);
            }
        }
    }

    /// <summary>
    /// One selectable store row: a StoreName plus an IsSelected flag that is set by the caller.
    /// </summary>
    public class OrdStatStoreList : BaseViewModel
    {
        public OrdStatStoreList()
        {

        }

        private string _storename;
        public string StoreName
        {
            get { return _storename; }
            set
            {
                SetProperty(ref _storename, value);
            }
        }

        private bool _isselected;
        public bool IsSelected
        {
            get { return _isselected; }
            set
            {
                SetProperty(ref _isselected, value);
            }
        }

    }

    // Represents a comparer for OrdStatStoreList objects.
    public class OrderStatStoreListComparer : IEqualityComparer<OrdStatStoreList>
    {
        /// <summary>
        /// Two rows are equal when their StoreName strings match under ordinal, case-sensitive
        /// string equality, whatever their IsSelected values. For example, a selected "Store 7" and
        /// an unselected "Store 7" compare equal, while "Store 7" and "store 7" do not. Two rows
        /// whose StoreName is null also compare equal.
        /// </summary>
        public bool Equals(OrdStatStoreList x, OrdStatStoreList y)
        {
            return x.StoreName == y.StoreName;
        }

        /// <summary>
        /// Rows that Equals treats as equal share a StoreName and so get the same hash code. A null
        /// row returns 0 instead of reading StoreName.
        /// </summary>
        public int GetHashCode(OrdStatStoreList obj)
        {
            if (Object.ReferenceEquals(obj, null)) return 0;
            return obj.StoreName.GetHashCode();
        }
    }
}
