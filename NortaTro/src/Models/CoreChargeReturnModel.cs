/*
 * Holds bindable state for a form: package and service choices, a weight entry with a maximum and
 * error text, a ship date, two pickup-choice flags, several error flags and the commands its
 * buttons invoke. Each property stores into a private field through SetProperty, inherited from
 * BaseViewModel. Most backing fields are declared at the top or just above their property, and
 * three are declared at the very end, which C# allows. Typed source lists (ServiceDT,
 * PackageTypeDT) and string lists for display are separate properties. Nothing here derives one
 * from the other or checks Weight against MaxWeight, so any such work happens outside this class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Models
{
    /// <summary>
    /// There is no constructor, so lists, commands and strings start null, the flags start false
    /// and MaxWeight starts at 0.
    /// </summary>
    public class CoreChargeReturnModel : BaseViewModel
    {

        /// <summary>
        /// These are backing fields for properties declared further down; the fields for
        /// PackageTitle, WeightErrorMsg and MaxWeight sit at the end of the class.
        /// </summary>
        private ICommand _ClosebtnCmd;
        private string _packageType;
        private ICommand _submitCommand;
        private ObservableCollection<PackageTypeBO> _packageList;
        /// <summary>
        /// Inside this class, List&lt;ServiceType&gt; and List&lt;PackageType&gt; name types rather
        /// than the string properties ServiceType and PackageType, because lookup of a type name
        /// does not consider properties.
        /// </summary>
        private List<ServiceType> _ServiceDT;
        private List<PackageType> _PackageTypeDT;

        /// <summary>
        /// Reads and writes _PkgTitle, which is declared at the bottom of the class.
        /// </summary>
        public string PackageTitle
        {
            get { return _PkgTitle; }
            set
            {
                SetProperty(ref _PkgTitle, value);
            }
        }
        /// <summary>
        /// The message is stored independently of WeightError, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public string WeightErrorMsg
        {
            get { return _weightErrorMsh; }
            set
            {
                SetProperty(ref _weightErrorMsh, value);
            }
        }

        /// <summary>
        /// MaxWeight is a double while Weight is a string, so comparing them requires parsing
        /// Weight first; the value stays 0 until it is assigned.
        /// </summary>
        public double MaxWeight
        {
            get { return _maxWeight; }
            set
            {
                SetProperty(ref _maxWeight, value);
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        private string _pickupType;
        public string PickupType
        {
            get { return _pickupType; }
            set
            {
                SetProperty(ref _pickupType, value);
            }
        }

        /// <summary>
        /// SelectedPackageType and PackageType are two separate string fields; setting one does not
        /// update the other.
        /// </summary>
        private string _selectedPackageType;
        public string SelectedPackageType
        {
            get { return _selectedPackageType; }
            set
            {
                SetProperty(ref _selectedPackageType, value);
            }
        }

        /// <summary>
        /// FilteredPackageTypeList and PackageTypeList are List&lt;string&gt;, which raises no
        /// collection events, so items added in place are not announced; only assigning a new list
        /// goes through SetProperty.
        /// </summary>
        private List<string> _filteredPackageTypeList;
        public List<string> FilteredPackageTypeList
        {
            get { return _filteredPackageTypeList; }
            set
            {
                SetProperty(ref _filteredPackageTypeList, value);
            }
        }

        private bool _isPackagePickerEnabled;
        public bool IsPackagePickerEnabled
        {
            get { return _isPackagePickerEnabled; }
            set
            {
                SetProperty(ref _isPackagePickerEnabled, value);
            }
        }

        /// <summary>
        /// SelectedServiceType is a separate field from ServiceType further down; neither setter
        /// touches the other.
        /// </summary>
        private string _selectedServiceType;
        public string SelectedServiceType
        {
            get { return _selectedServiceType; }
            set
            {
                SetProperty(ref _selectedServiceType, value);
            }
        }

        /// <summary>
        /// PackageTypeDT holds PackageType objects; this class does not use it to fill the string
        /// lists.
        /// </summary>
        public List<PackageType> PackageTypeDT
        {
            get { return _PackageTypeDT; }
            set
            {
                SetProperty(ref _PackageTypeDT, value);
            }
        }


        public List<ServiceType> ServiceDT
        {
            get { return _ServiceDT; }
            set
            {
                SetProperty(ref _ServiceDT, value);
            }
        }

        /// <summary>
        /// DateError, PackageTypeError, WeightError and ServiceTypeError are independent flags that
        /// start false, and no setter here changes another.
        /// </summary>
        private bool _dateError;
        public bool DateError
        {
            get { return _dateError; }
            set
            {
                SetProperty(ref _dateError, value);
            }
        }

        private bool _packageTypeError;
        public bool PackageTypeError
        {
            get { return _packageTypeError; }
            set
            {
                SetProperty(ref _packageTypeError, value);
            }
        }

        private bool _weightError;
        public bool WeightError
        {
            get { return _weightError; }
            set
            {
                SetProperty(ref _weightError, value);
            }
        }

        /// <summary>
        /// The weight is kept as typed, so it may be null, empty or non-numeric until outside code
        /// parses it.
        /// </summary>
        private string _weight;
        public string Weight
        {
            get { return _weight; }
            set
            {
                SetProperty(ref _weight, value);
            }
        }

        private bool _serviceTypeError;
        public bool ServiceTypeError
        {
            get { return _serviceTypeError; }
            set
            {
                SetProperty(ref _serviceTypeError, value);
            }
        }

        private string _serviceType;
        public string ServiceType
        {
            get { return _serviceType; }
            set
            {
                SetProperty(ref _serviceType, value);
            }
        }

        private List<string> _ServiceTypeList;
        public List<string> ServiceTypeList
        {
            get { return _ServiceTypeList; }
            set
            {
                SetProperty(ref _ServiceTypeList, value);
            }
        }

        private List<string> _PackageTypeList;
        public List<string> PackageTypeList
        {
            get { return _PackageTypeList; }
            set
            {
                SetProperty(ref _PackageTypeList, value);
            }
        }
        /// <summary>
        /// SchdChkd and DropoffFdxChecked are separate bools; setting one does not clear the other,
        /// so both can be true at once.
        /// </summary>
        private bool _SchdChkd;
        public bool SchdChkd
        {
            get { return _SchdChkd; }
            set
            {
                SetProperty(ref _SchdChkd, value);
            }
        }


        private bool _dropoffFdxChecked;
        public bool DropoffFdxChecked
        {
            get { return _dropoffFdxChecked; }
            set
            {

                SetProperty(ref _dropoffFdxChecked, value);
            }
        }

        /// <summary>
        /// DropoffAtFdxCmd and SchedulePickupCmd are null until assigned; they do not toggle the
        /// two flags above by themselves.
        /// </summary>
        private ICommand _dropoffAtFdxCmd;

        public ICommand DropoffAtFdxCmd
        {
            get { return _dropoffAtFdxCmd; }
            set
            {
                SetProperty(ref _dropoffAtFdxCmd, value);
            }
        }

        private ICommand _SchedulePickupCmd;

        public ICommand SchedulePickupCmd
        {
            get { return _SchedulePickupCmd; }
            set
            {
                SetProperty(ref _SchedulePickupCmd, value);
            }
        }

        /// <summary>
        /// PackageList is an ObservableCollection of PackageTypeBO items, kept apart from
        /// PackageTypeDT and the string lists.
        /// </summary>
        public ObservableCollection<PackageTypeBO> PackageList
        {
            get
            {
                return _packageList;
            }
            set
            {
                SetProperty(ref _packageList, value);
            }
        }


        public ICommand SubmitCommand
        {
            get { return _submitCommand; }
            set
            {
                SetProperty(ref _submitCommand, value);
            }
        }

        public ICommand ClosebtnCmd
        {
            get { return _ClosebtnCmd; }
            set
            {
                SetProperty(ref _ClosebtnCmd, value);
            }
        }

        public string PackageType
        {
            get { return _packageType; }
            set
            {
                SetProperty(ref _packageType, value);
            }
        }

        /// <summary>
        /// The ship date is a string, with no parsing or format enforced here.
        /// </summary>
        private string _shipDate;
        public string ShipDate
        {
            get
            {
                return _shipDate;
            }
            set
            {
                SetProperty(ref _shipDate, value);
            }
        }

        private double _maxWeight; // ✅ Track max weight
        private string _weightErrorMsh; // ✅ Custom error message
        /// <summary>
        /// This field backs PackageTitle.
        /// </summary>
        private string _PkgTitle;
    }
}
