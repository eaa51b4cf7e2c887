/*
 * Holds the form state for a request-entry screen, together with the small types that screen
 * exchanges: field text, error and visibility flags, dropdown lists, attached files, and the
 * commands that drive them. NonCatReqModel keeps every entry as a string, including Quantity,
 * UnitPrice and Deliverydate, so any parsing or checking happens in whatever code sets its error
 * flags. UOMData and FileNameListBO are the item types of its UOMList and FileNameList
 * collections. The classes in the request and response region are plain property bags with no
 * logic.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FFImageLoading.Forms;
using NortaTro.ViewModels;
using NortaTro.Tables;

namespace NortaTro.Models
{
    /// <summary>
    /// Field-backed properties pass their backing field by ref to SetProperty from BaseViewModel.
    /// The commands declared first are auto-properties and do not.
    /// </summary>
    public class NonCatReqModel : BaseViewModel
    {
        /// <summary>
        /// These are sixteen commands, each a plain auto-property that does not call SetProperty.
        /// UOMInfoTapped lacks the Cmd suffix but is a command like the rest, and bindings must use
        /// its name as spelled.
        /// </summary>
        public ICommand CheckQuickItemCmd { get; set; }
        public ICommand CheckCatalogCmd { get; set; }
        public ICommand SaveCmd { get; set; }
        public ICommand ResetCmd { get; set; }
        public ICommand AttachFileCmd { get; set; }
        /// <summary>
        /// Each FileNameListBO row also has a DelFileCmd. The two are separate properties, and
        /// nothing in this file links them.
        /// </summary>
        public ICommand DelFileCmd { get; set; }
        public ICommand UOMDDTappedCmd { get; set; }
        public ICommand SuppDDTappedCmd { get; set; }
        public ICommand SupplistDDTappedCmd { get; set; }
        public ICommand DDListSelectedCmd { get; set; }
        public ICommand DDSuppListSelectedCmd { get; set; }
        public ICommand CancelCmd { get; set; }
        public ICommand UOMInfoTapped { get; set; }
        public ICommand CloseListCmd { get; set; }
        public ICommand FavPageCmd { get; set; }
        public ICommand txtChangedCmd { get; set; }

        /// <summary>
        /// _orderheader backs Orderheader and _orderheaderbo backs CurrentorderDetails. Both hold
        /// an OrderDetailsTable but are independent, so setting one leaves the other unchanged.
        /// </summary>
        private OrderDetailsTable _orderheader;
        private OrderDetailsTable _orderheaderbo;
        public OrderDetailsTable Orderheader
        {
            get => _orderheader;
            set
            {
                SetProperty(ref _orderheader, value);
            }
        }
        public OrderDetailsTable CurrentorderDetails
        {
            get => _orderheaderbo;
            set
            {
                SetProperty(ref _orderheaderbo, value);
            }
        }

        /// <summary>
        /// MaingridVisible and SkeletonVisibility are separate flags that both start false. Nothing
        /// here keeps them opposite, so callers switch both.
        /// </summary>
        bool _maingrid;

        public bool MaingridVisible
        {
            get => _maingrid;
            set
            {
                SetProperty(ref _maingrid, value);
            }
        }

        bool _skeltonvisiblity;

        public bool SkeletonVisibility
        {
            get => _skeltonvisiblity;
            set
            {
                SetProperty(ref _skeltonvisiblity, value);
            }
        }

        string _heartIcon;

        public string HeartIcon
        {
            get => _heartIcon;
            set
            {
                SetProperty(ref _heartIcon, value);
            }
        }

        string _mfgName;

        public string MFGName
        {
            get => _mfgName;
            set
            {
                SetProperty(ref _mfgName, value);
            }
        }

        /// <summary>
        /// The delivery date is kept as text. Nothing in this class sets DelDateErrorVisible from
        /// it.
        /// </summary>
        string _Deliverydate;

        public string Deliverydate
        {
            get => _Deliverydate;
            set
            {
                SetProperty(ref _Deliverydate, value);
            }
        }

        string _mfgNumber;

        public string MFGNumber
        {
            get => _mfgNumber;
            set
            {
                SetProperty(ref _mfgNumber, value);
            }
        }

        bool _IsSourcedNoncatalog;

        public bool IsSourcedNoncatalog
        {
            get => _IsSourcedNoncatalog;
            set
            {
                SetProperty(ref _IsSourcedNoncatalog, value);
            }
        }

        /// <summary>
        /// Held as a string so any typed text can be stored. PriceError and PriceEmptyError are
        /// separate flags, and this class never derives either from the text.
        /// </summary>
        string _unitPrice;

        public string UnitPrice
        {
            get => _unitPrice;
            set
            {
                SetProperty(ref _unitPrice, value);
            }
        }
        string _rcmdSupplier;

        public string RcmdSupplier
        {
            get => _rcmdSupplier;
            set
            {
                SetProperty(ref _rcmdSupplier, value);
            }
        }

        string _supplierPartNumber;

        public string SupplierPartNumber
        {
            get => _supplierPartNumber;
            set
            {
                SetProperty(ref _supplierPartNumber, value);
            }
        }

        string _supplier;

        public string Supplier
        {
            get => _supplier;
            set
            {
                SetProperty(ref _supplier, value);
            }
        }

        string _description;

        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
            }
        }

        /// <summary>
        /// Kept as a string like the other entries. QtyError is not computed from it here.
        /// </summary>
        string _quantity;

        public string Quantity
        {
            get => _quantity;
            set
            {
                SetProperty(ref _quantity, value);
            }
        }

        string _uom;

        public string UOM
        {
            get => _uom;
            set
            {
                SetProperty(ref _uom, value);
            }
        }

        string _uomWarningText;

        public string UOMWarningText
        {
            get => _uomWarningText;
            set
            {
                SetProperty(ref _uomWarningText, value);
            }
        }

        string _quickItemID;

        public string QuickItemID
        {
            get => _quickItemID;
            set
            {
                SetProperty(ref _quickItemID, value);
            }
        }

        /// <summary>
        /// Adding items to or removing them from an ObservableCollection raises that collection's
        /// own change events. Assigning a whole new collection goes through SetProperty instead.
        /// </summary>
        ObservableCollection<UOMData> _uomList;

        public ObservableCollection<UOMData> UOMList
        {
            get => _uomList;
            set
            {
                SetProperty(ref _uomList, value);
            }
        }

        /// <summary>
        /// SupplierList holds SupplierTable rows, while SuppliernameList holds plain strings. They
        /// are separate collections, so code that changes one must update the other itself if the
        /// two are meant to stay in step.
        /// </summary>
        ObservableCollection<SupplierTable> _suppList;

        public ObservableCollection<SupplierTable> SupplierList
        {
            get => _suppList;
            set
            {
                SetProperty(ref _suppList, value);
            }
        }

        ObservableCollection<string> _SuppliernameList;

        public ObservableCollection<string> SuppliernameList
        {
            get => _SuppliernameList;
            set
            {
                SetProperty(ref _SuppliernameList, value);
            }
        }

        ObservableCollection<FileNameListBO> _fileNameList;

        public ObservableCollection<FileNameListBO> FileNameList
        {
            get => _fileNameList;
            set
            {
                SetProperty(ref _fileNameList, value);
            }
        }

        /// <summary>
        /// Each error flag is a standalone bool that starts false. None is computed from the field
        /// it names, so the validating code must both set and clear them.
        /// </summary>
        bool _mfgNumError;

        public bool MFGNumError
        {
            get => _mfgNumError;
            set
            {
                SetProperty(ref _mfgNumError, value);
            }
        }

        bool _mfgNameError;

        public bool MFGNameError
        {
            get => _mfgNameError;
            set
            {
                SetProperty(ref _mfgNameError, value);
            }
        }

        /// <summary>
        /// VendorError and InvalidVendorError are distinct flags and can both be true at once;
        /// nothing here makes them exclusive.
        /// </summary>
        bool _VendorError;

        public bool VendorError
        {
            get => _VendorError;
            set
            {
                SetProperty(ref _VendorError, value);
            }
        }

        bool _InvalidVendorError;

        public bool InvalidVendorError
        {
            get => _InvalidVendorError;
            set
            {
                SetProperty(ref _InvalidVendorError, value);
            }
        }

        bool _SupplierPartNoError;

        public bool SupplierPartNoError
        {
            get => _SupplierPartNoError;
            set
            {
                SetProperty(ref _SupplierPartNoError, value);
            }
        }

        bool _PriceError;

        public bool PriceError
        {
            get => _PriceError;
            set
            {
                SetProperty(ref _PriceError, value);
            }
        }

        bool _PriceEmptyError;

        public bool PriceEmptyError
        {
            get => _PriceEmptyError;
            set
            {
                SetProperty(ref _PriceEmptyError, value);
            }
        }

        bool _DelDateErrorVisible;

        public bool DelDateErrorVisible
        {
            get => _DelDateErrorVisible;
            set
            {
                SetProperty(ref _DelDateErrorVisible, value);
            }
        }

        bool _descError;

        public bool DescError
        {
            get => _descError;
            set
            {
                SetProperty(ref _descError, value);
            }
        }

        bool _qtyError;

        public bool QtyError
        {
            get => _qtyError;
            set
            {
                SetProperty(ref _qtyError, value);
            }
        }

        /// <summary>
        /// The UOM and supplier dropdown flags below are each set on their own, so showing one list
        /// does not hide the others.
        /// </summary>
        bool _uomDDVisible;

        public bool UOMDDVisible
        {
            get => _uomDDVisible;
            set
            {
                SetProperty(ref _uomDDVisible, value);
            }
        }

        bool _SupplierDDVisible;

        public bool SupplierDDVisible
        {
            get => _SupplierDDVisible;
            set
            {
                SetProperty(ref _SupplierDDVisible, value);
            }
        }


        bool _SupplierDDorListVisible;

        public bool SupplierDDorListVisible
        {
            get => _SupplierDDorListVisible;
            set
            {
                SetProperty(ref _SupplierDDorListVisible, value);
            }
        }

        bool _SupplierlistDDVisible;
        public bool SupplierlistDDVisible
        {
            get => _SupplierlistDDVisible;
            set
            {
                SetProperty(ref _SupplierlistDDVisible, value);
            }
        }

        /// <summary>
        /// A plain int that is 0 until set; this class attaches no unit or limit to it.
        /// </summary>
        int _SupplierHeight;

        public int SupplierHeight
        {
            get => _SupplierHeight;
            set
            {
                SetProperty(ref _SupplierHeight, value);
            }
        }

        /// <summary>
        /// UOMInfoVisible and UOMInfoTextVisible are two separate flags with no link between them
        /// here.
        /// </summary>
        bool _uomInfoVisible;

        public bool UOMInfoVisible
        {
            get => _uomInfoVisible;
            set
            {
                SetProperty(ref _uomInfoVisible, value);
            }
        }

        bool _uomInfoTextVisible;

        public bool UOMInfoTextVisible
        {
            get => _uomInfoTextVisible;
            set
            {
                SetProperty(ref _uomInfoTextVisible, value);
            }
        }
    }

    /// <summary>
    /// Holds two strings per item of UOMList. Either may be null, since nothing sets a default.
    /// </summary>
    public class UOMData
    {
        public string UOMString { get; set; }
        public string Desc { get; set; }
    }

    /// <summary>
    /// Describes one attached file: its name, its path, its raw bytes and its own DelFileCmd, so
    /// each row can carry its own delete action. The bytes property is independent of FilePath, and
    /// nothing here keeps the two in step.
    /// </summary>
    public class FileNameListBO
    {
        public ICommand DelFileCmd { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] bytes { get; set; }
    }

    #region REQUEST AND RESPONSE OBJECTS

    /// <summary>
    /// The only internal type in this file, so it cannot be used outside its assembly. All six
    /// values are strings.
    /// </summary>
    internal class NonCatReqIBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string Session_USERNAME { get; set; }
        public string Session_SDIEMP { get; set; }
    }

    /// <summary>
    /// islblInfo1Visible is a string, not a bool, so readers must compare or parse its text rather
    /// than test it directly.
    /// </summary>
    public class FlagData
    {
        public string islblInfo1Visible { get; set; }
    }

    /// <summary>
    /// Holds two strings per entry of NonCatResponseBO.Data. If a name-based serializer reads it,
    /// these upper-case names must match the incoming keys exactly.
    /// </summary>
    public class Datum
    {
        public string UNIT_OF_MEASURE { get; set; } 
        public string DESCR { get; set; } 
    }

    /// <summary>
    /// Both lists default to null, so code reading a response should check each one before
    /// iterating. A missing list and an empty list are different states.
    /// </summary>
    public class NonCatResponseBO
    {
        public IList<FlagData> FlagData { get; set; }
        public IList<Datum> Data { get; set; }
    }

    /// <summary>
    /// Three strings with no defaults; any left unset stays null.
    /// </summary>
    public class CheckCatalogIBO
    {
        public string Session_CplusDbSQL { get; set; }
        public string txtMfgName { get; set; }
        public string txtMfgPartNum { get; set; }
    }

    public class QuickItemIBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string txtItemID { get; set; }
        public string Session_CplusDbSQL { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public string Session_ITEMMODE { get; set; }
    }

    /// <summary>
    /// isSucess is spelled as shown, and a name-based serializer fills it only from a key with that
    /// exact spelling.
    /// </summary>
    public class QuickItemResponseBO
    {
        public string strCplusitemid { get; set; }
        public string txtItemID { get; set; }
        public bool isSucess { get; set; }
    }


    /// <summary>
    /// Every value is typed as string, including flag-like ones such as Session_ShowPrice and the
    /// Session_SEARCH entries, so true or false values are held as text.
    /// </summary>
    public class GetQuickItemDataIBO
    {
        public string Session_BUSUNIT { get; set; }
        public string Session_USERID { get; set; }
        public string Session_AGENTUSERID { get; set; }
        public string Session_AGENTUSERBU { get; set; }
        public string SESSION_SITE_CURRENCY { get; set; }
        public string itemid { get; set; }
        public string Session_CplusDB { get; set; }
        public string Session_SITEPREFIX { get; set; }
        public string Session_ITEMMODE { get; set; }
        public string cpitemid { get; set; }
        public string Session_USESOLRSEARCH { get; set; }
        public string Session_SDICAT { get; set; }
        public string Session_SEARCH3M { get; set; }
        public string Session_SEARCHORONASCO { get; set; }
        public string Session_SEARCHCAPP { get; set; }
        public string Session_SEARCHMSC { get; set; }
        public string Session_SEARCHIMP { get; set; }
        public string Session_SEARCHSTAUFFER { get; set; }
        public string Session_CplusDbSQL { get; set; }      
        public string Session_ShowPrice { get; set; }
    }

    #endregion REQUEST AND RESPONSE OBJECTS
}
