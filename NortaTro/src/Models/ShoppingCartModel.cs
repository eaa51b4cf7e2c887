/*
 * Holds the bindable state of a shopping-cart screen in Xamarin.Forms. The state is made of pairs
 * of private backing fields and public properties for flags, texts, sizes, lists and commands,
 * plus a few public fields and auto-properties. There is no constructor and no method, so every
 * member starts at its type default (false, 0 or null) until outside code assigns it. No getter or
 * setter reads any member other than its own backing field, so the class imposes no call order and
 * no link between values. Every full property writes through SetProperty inherited from
 * BaseViewModel, while auto-properties and public fields store values without calling it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.ViewModels;
namespace NortaTro.Models
{
    /// <summary>
    /// Derives from BaseViewModel even though it sits in the Models namespace; that base class is
    /// what supplies the SetProperty used by every full property below. The class adds storage
    /// only: no validation, no defaults and no derived values.
    /// </summary>
    public class ShoppingCartModel : BaseViewModel
    {


        /// <summary>
        /// Public Xamarin.Forms Picker field, null until something assigns it. As a field rather
        /// than a property, writes to it never pass through SetProperty, and a Xamarin.Forms
        /// binding path resolves properties, not fields, so a view cannot bind to it by name.
        /// </summary>
        public Picker _pickerObj = null;
        private OrderLineItemBO _OrderLineitemDetails;
        private OrderDetailsBO _CurrentOrderDetails;
        /// <summary>
        /// Public field with no wrapping property, so assignments skip SetProperty. Nothing here
        /// derives QuavarixDDVisbility or DeliveryOptionQuavarixDDVisbility from it; those flags
        /// must be set separately.
        /// </summary>
        public QuavarixRTAResponseBO QuavarixResponse;
        private bool _isPickupChecked;
        /// <summary>
        /// Public, and also the backing field of HALResponse. Assigning this field directly changes
        /// what HALResponse returns without running its setter, so only writes made through
        /// HALResponse go through SetProperty.
        /// </summary>
        public HALockerResponse _HALResponse;
        private bool _DropdownVisibility;
        private bool _QuavarixDDVisibility;
        private bool _DeliveryOptionQuavarixDDVisibility;
        private bool _NoRecordsError;
        private bool _IsMachineNoDropdown;
        private bool _IsWorkOrderReadOnly;
        private bool _TypeDropdownVisibility;
        private bool _isPickupEnabled;
        private bool _isHALChecked;
        /// <summary>
        /// Three backing fields in one declaration: _HALDDVisibility backs HALDDVisbility,
        /// _isHALEnabled backs IsHALEnabled and _isHALVisible backs IsHallVisible, so the public
        /// names differ from the field names.
        /// </summary>
        private bool _HALDDVisibility, _isHALEnabled, _isHALVisible;
        private bool _isSameSupplier;
        private bool _IsStorePhNumberVisible;
        private bool _halerrorvisible;
        private bool _IsUsingZipCode;
        /// <summary>
        /// Holds a color as plain text; no parsing or format check happens here, so whatever string
        /// is assigned reaches the bound view unchanged.
        /// </summary>
        private string _infoiconcolor;
        private ICommand _infoiconcmd;
        private ICommand _halCommand;
        private ObservableCollection<HALStoreList> _halDDList;
        private ObservableCollection<storeHours> _storehoursList;
        private string _fedexresult;
        /// <summary>
        /// Typed as the concrete Xamarin.Forms Command rather than ICommand, so holders can call
        /// ChangeCanExecute on it. As an auto-property its setter does not call SetProperty, unlike
        /// the full properties. Bindings must use the name exactly as spelled here.
        /// </summary>
        public Command DeliveryOptionSumbitCmd { get; set; }
        public ICommand HistoryBtnCmd { get; set; }

        private bool _ShowHistoryBTnVisible;
        public bool ShowHistoryBTnVisible
        {
            get { return _ShowHistoryBTnVisible; }
            set { SetProperty(ref _ShowHistoryBTnVisible, value); }
        }

        private string _NTE;
        public string NTE
        {
            get { return _NTE; }
            set
            {
                SetProperty(ref _NTE, value);
            }
        }
        /// <summary>
        /// Public name and backing field differ (_fedexresult); bindings must use Fedxresult.
        /// </summary>
        public string Fedxresult
        {
            get { return _fedexresult; }
            set
            {
                SetProperty(ref _fedexresult, value);
            }
        }
        /// <summary>
        /// Within this class _EmpErrMsg is read and written only by CountryErrMsg, so the two names
        /// refer to one and the same flag.
        /// </summary>
        private bool _EmpErrMsg;
        public bool CountryErrMsg
        {
            get { return _EmpErrMsg; }
            set
            {
                SetProperty(ref _EmpErrMsg, value);
            }
        }
        /// <summary>
        /// Concrete Command auto-property; it starts null, and setting it skips SetProperty.
        /// </summary>
        public Command ExpandItems { get; set; }

        private string _SupplierCount;
        public string SupplierCount
        {
            get { return _SupplierCount; }
            set { SetProperty(ref _SupplierCount, value); }
        }

        private bool isOrderPlaced;
        public bool IsOrderPlaced
        {
            get { return isOrderPlaced; }
            set { SetProperty(ref isOrderPlaced, value); }
        }
        private bool _CountryCodeDDownVisible;
        public bool CountryCodeDDownVisible
        {
            get { return _CountryCodeDDownVisible; }
            set { SetProperty(ref _CountryCodeDDownVisible, value); }
        }

        /// <summary>
        /// Auto-property like the other command slots; null until assigned, and reassignment does
        /// not call SetProperty.
        /// </summary>
        public ICommand GoToItemDetails { get; set; }

        /// <summary>
        /// Nothing here checks that the value appears in CountryCodeList; any string, including
        /// null, is accepted.
        /// </summary>
        private string _SelectedCountryCode;
        public string SelectedCountryCode
        {
            get { return _SelectedCountryCode; }
            set
            {
                SetProperty(ref _SelectedCountryCode, value);
            }
        }
        private List<string> _countryCodeList;
        /// <summary>
        /// A List&lt;string&gt; raises no collection-change events, so adding or removing entries
        /// in place goes unseen by collection-aware bindings; assigning a new list through this
        /// setter is the only route that passes SetProperty.
        /// </summary>
        public List<string> CountryCodeList
        {
            get { return _countryCodeList; }
            set
            {
                SetProperty(ref _countryCodeList, value);
            }
        }

        private bool _NoItemsMsg;
        public bool NoItemsMsg
        {
            get { return _NoItemsMsg; }
            set { SetProperty(ref _NoItemsMsg, value); }
        }
        /// <summary>
        /// Independent of PhoneVisible and DeliveryOptionIsStorePhNumberVisible; each phone-related
        /// flag has its own field and none sets another.
        /// </summary>
        public bool IsStorePhNumberVisible
        {
            get { return _IsStorePhNumberVisible; }
            set { SetProperty(ref _IsStorePhNumberVisible, value); }
        }

        /// <summary>
        /// Backed by _isHALVisible; bindings must use the name IsHallVisible with the double L.
        /// </summary>
        public bool IsHallVisible
        {
            get { return _isHALVisible; }
            set { SetProperty(ref _isHALVisible, value); }
        }
        /// <summary>
        /// Independent of IsPickupChecked; nothing in this class keeps the two mutually exclusive,
        /// so both can be true at once.
        /// </summary>
        public bool IsHALChecked
        {
            get { return _isHALChecked; }
            set
            {
                SetProperty(ref _isHALChecked, value);
            }
        }
        /// <summary>
        /// Bindings must use this spelling; the backing field is _isSameSupplier.
        /// </summary>
        public bool IsSameSuplier
        {
            get { return _isSameSupplier; }
            set { SetProperty(ref _isSameSupplier, value); }
        }
        public bool IsUsingZipCode
        {
            get { return _IsUsingZipCode; }
            set { SetProperty(ref _IsUsingZipCode, value); }
        }
        /// <summary>
        /// Returns the public field _HALResponse, so it reflects direct field writes as well as
        /// writes through this setter.
        /// </summary>
        public HALockerResponse HALResponse
        {
            get { return _HALResponse; }
            set
            {
                SetProperty(ref _HALResponse, value);
            }
        }
        /// <summary>
        /// Declared before its backing field _OrderCategory, which appears further down; member
        /// order has no effect in C#.
        /// </summary>
        public string OrderCategory
        {
            get { return _OrderCategory; }
            set { SetProperty(ref _OrderCategory, value); }
        }
        public bool IsHALEnabled
        {
            get { return _isHALEnabled; }
            set { SetProperty(ref _isHALEnabled, value); }
        }
        /// <summary>
        /// ObservableCollection raises CollectionChanged on Add, Remove and Clear, so in-place
        /// edits reach bound lists; replacing the whole collection goes through SetProperty.
        /// Elements are HALStoreList, a different type from the StoreList items in PickupDDList, so
        /// the two lists are not interchangeable.
        /// </summary>
        public ObservableCollection<HALStoreList> HALDDList
        {
            get { return _halDDList; }
            set
            {
                SetProperty(ref _halDDList, value);
            }
        }
        /// <summary>
        /// Same pattern as HALDDList: in-place edits raise CollectionChanged, while replacement
        /// passes SetProperty.
        /// </summary>
        public ObservableCollection<storeHours> StoreHoursList
        {
            get { return _storehoursList; }
            set
            {
                SetProperty(ref _storehoursList, value);
            }
        }
        public string InfoIconColor
        {
            get { return _infoiconcolor; }
            set { SetProperty(ref _infoiconcolor, value); }
        }
        private string _OrderDescription;
        public string OrderDescription
        {
            get { return _OrderDescription; }
            set
            {
                SetProperty(ref _OrderDescription, value);
            }
        }
        /// <summary>
        /// Full property, unlike the command auto-properties, so replacing the command passes
        /// through SetProperty.
        /// </summary>
        public ICommand InfoIconCmd
        {
            get { return _infoiconcmd; }
            set { SetProperty(ref _infoiconcmd, value); }
        }

        public ICommand HALCommand
        {
            get { return _halCommand; }
            set { SetProperty(ref _halCommand, value); }
        }
        public bool HALDDVisbility
        {
            get { return _HALDDVisibility; }
            set { SetProperty(ref _HALDDVisibility, value); }
        }
        public bool HALErrorVisible
        {
            get { return _halerrorvisible; }
            set { SetProperty(ref _halerrorvisible, value); }
        }

        /// <summary>
        /// Backs DropdownValueType; starts at the default value of DropDownType until assigned.
        /// </summary>
        private DropDownType _DropdownValueType;
        /// <summary>
        /// Backs DrpdownLineIndex; starts at 0 and has no bounds check.
        /// </summary>
        private int _DrpdownLineIndex;
        /// <summary>
        /// Backs DropDownValueCollection. Dictionary has no change notification, so edits to its
        /// entries are not seen through SetProperty. Add throws on a duplicate key, while the
        /// indexer overwrites the existing value.
        /// </summary>
        private Dictionary<string, string> _DropDownValueCollection;
        private ICommand _EmployeeIDCommand;
        private ICommand _TypeCommand;
        private ICommand _ShipToCommand;
        private ICommand _MachineNoCommand;
        private ICommand _DrpDwnValueSelectedCommand;
        private ICommand _CancelOrderCommand;
        private ICommand _SubmitOrderCommand;
        /// <summary>
        /// Height fields start at 0 until assigned; no minimum or maximum is enforced by their
        /// properties.
        /// </summary>
        private int _ShipToListHeight;
        private int _DeliveryOptionshipToListHeight;
        private int _CountryCodeListHeight;
        private bool _ShipToListVisible;
        private bool _CountryCodeListVisible;
        private bool _CountryCodeDDListVisible;
        private int _EmployeeIDHeight;
        private bool _EmployeeIDListVisible;
        private string _selshop;
        private string _SelHALShop;
        private ICommand _pickupCommand;
        /// <summary>
        /// Explicitly set to false, which is already the default for bool; the same holds for
        /// _pickupvisible on the next line.
        /// </summary>
        private bool _pickupshopperrvisible=false;
        private bool _pickupvisible=false;
        private ICommand _dropdownlistcmd;
        private ICommand _closeddownlistcmd;
        private ObservableCollection<string> _dropdownList;
        private ObservableCollection<StoreList> _pickupDDList;
        private ICommand _countrycloseddownlistcmd;
        private string _storePhoneNumber;
        private bool _phoneVisible;
        private bool _ordtitleerrvisible;
        private bool _isbentonstorewarehouse;
        private string _OrderCategory;
        /// <summary>
        /// Fully qualified, although NortaTro.BOs is already imported by a using directive.
        /// </summary>
        private NortaTro.BOs.Shopping_Cart_PageLoad_ResponseBO _shopping_Cart_PageLoad_ResponseBO;
        /// <summary>
        /// Backs PickFromFavouritesCommand; this and the command fields below stay null until their
        /// properties are assigned.
        /// </summary>
        private ICommand _PickFromFavouritesCommand;
        private ICommand _ShowMoreDetailsCommand;
        private ICommand _ShowOrderHeaderCommand;
        private ICommand _DeleteItemCommand;
        private ICommand _EditDescCommand;
        private bool _OrderHeaderVisibility;
        /// <summary>
        /// Backs GroupedOrderList; null until assigned, so bound lists see nothing until a
        /// collection is set.
        /// </summary>
        private ObservableCollection<GroupedOrderLineItem> _groupedorderlist;
        private ObservableCollection<string> _shiptolist;
        private ObservableCollection<string> _DeliveryOptionshiptolist;
        private ObservableCollection<string> _DeliveryMethodList;
        private string _SelectedDeliveryMethod;
        /// <summary>
        /// Two fields in one declaration: _IsDeliveryMethodListVisible backs
        /// IsDeliveryMethodListVisible and _isRefrigerantSubmitEnabled backs
        /// IsRefrigerantSubmitEnabled.
        /// </summary>
        private bool _IsDeliveryMethodListVisible, _isRefrigerantSubmitEnabled;
        
        private string _DeliveryOtpionSelShop;
        private string _DeliveryOtpionSelShopLoc;
        private string _DeliveryOptionPhoneNumber;
        private bool _DeliveryOptionIsStorePhNumberVisible;
        private bool _IsDeliveryOptionVisible;
        /// <summary>
        /// Three fields in one declaration backing IsDeliveryOptionShipToListVisible,
        /// DeliveryOptionShiptoErrVisible and DeliveryOptionPikcupErrVisible; the first public name
        /// adds an Is prefix the field lacks.
        /// </summary>
        private bool _DeliveryOptionShipToListVisible, _DeliveryOptionShiptoErrVisible, _DeliveryOptionPikcupErrVisible;
        private string _countrysearchtext;

        private bool _FullnameDDVis;

        private string _countrypicker;
        /// <summary>
        /// Command auto-property; null until assigned and set without SetProperty.
        /// </summary>
        public ICommand FavPageCmd { get; set; }
        private bool _popupsuglistvisible;
        /// <summary>
        /// Accepts any int, including 0 and negatives, since the setter only forwards the value to
        /// SetProperty.
        /// </summary>
        public int ShipToListHeight
        {
            get { return _ShipToListHeight; }
            set { SetProperty(ref _ShipToListHeight, value); }
        }
        public int DeliveryOptionShipToListHeight
        {
            get { return _DeliveryOptionshipToListHeight; }
            set { SetProperty(ref _DeliveryOptionshipToListHeight, value); }
        }
        public int CountryCodeListHeight
        {
            get { return _CountryCodeListHeight; }
            set { SetProperty(ref _CountryCodeListHeight, value); }
        }
        /// <summary>
        /// Separate from CountryCodeDDListVisible and CountryCodeDDownVisible; each has its own
        /// field and setting one leaves the others unchanged.
        /// </summary>
        public bool CountryCodeListVisible
        {
            get { return _CountryCodeListVisible; }
            set { SetProperty(ref _CountryCodeListVisible, value); }
        }

        public bool ShipToListVisible
        {
            get { return _ShipToListVisible; }
            set { SetProperty(ref _ShipToListVisible, value); }
        }

        public bool NoRecordsError
        {
            get { return _NoRecordsError; }
            set { SetProperty(ref _NoRecordsError, value); }
        }

        /// <summary>
        /// Holds plain strings, while DropDownValueCollection holds key-value pairs; nothing here
        /// keeps the two in step.
        /// </summary>
        public ObservableCollection<string> DropdownList
        {
            get { return _dropdownList; }
            set
            {
                SetProperty(ref _dropdownList, value);
            }
        }
       
        /// <summary>
        /// Elements are StoreList; in-place edits raise CollectionChanged, while replacing the
        /// collection goes through SetProperty.
        /// </summary>
        public ObservableCollection<StoreList> PickupDDList
        {
            get { return _pickupDDList; }
            set
            {
                SetProperty(ref _pickupDDList, value);
            }
        }
        public ICommand DropDownListCmd
        {
            get { return _dropdownlistcmd; }
            set { SetProperty(ref _dropdownlistcmd, value); }
        }
        /// <summary>
        /// CloseDDownListCmd and CountryCodeCloseDDownListCmd are separate slots; assigning one
        /// does not fill the other.
        /// </summary>
        public ICommand CloseDDownListCmd
        {
            get { return _closeddownlistcmd; }
            set
            {
                SetProperty(ref _closeddownlistcmd, value);
            }

        }
        public ICommand CountryCodeCloseDDownListCmd
        {
            get { return _countrycloseddownlistcmd; }
            set
            {
                SetProperty(ref _countrycloseddownlistcmd, value);
            }

        }
        /// <summary>
        /// Uses the fully qualified type name, as its backing field does; the type is the same one
        /// the NortaTro.BOs using directive already brings in.
        /// </summary>
        public NortaTro.BOs.Shopping_Cart_PageLoad_ResponseBO Shopping_Cart_PageLoad_ResponseBOData
        {
            get { return _shopping_Cart_PageLoad_ResponseBO; }
            set
            {
                SetProperty(ref _shopping_Cart_PageLoad_ResponseBO, value);
            }
        }
        /// <summary>
        /// EditDescCommand, DeleteItemCommand, ShowMoreDetailsCommand and ShowOrderHeaderCommand
        /// are full properties, so replacing any of them passes SetProperty, unlike the command
        /// auto-properties.
        /// </summary>
        public ICommand EditDescCommand
        {
            get { return _EditDescCommand; }
            set
            {
                SetProperty(ref _EditDescCommand, value);
            }
        }
   
        public ICommand DeleteItemCommand
        {
            get { return _DeleteItemCommand; }
            set
            {
                SetProperty(ref _DeleteItemCommand, value);
            }
        }
        public ICommand ShowMoreDetailsCommand
        {
            get { return _ShowMoreDetailsCommand; }
            set
            {
                SetProperty(ref _ShowMoreDetailsCommand, value);
            }
        }
        public ICommand ShowOrderHeaderCommand
        {
            get { return _ShowOrderHeaderCommand; }
            set
            {
                SetProperty(ref _ShowOrderHeaderCommand, value);
            }
        }

        public ICommand PickFromFavouritesCommand
        {
            get { return _PickFromFavouritesCommand; }
            set { SetProperty(ref _PickFromFavouritesCommand, value); }
        }

        /// <summary>
        /// A plain flag; ShowOrderHeaderCommand does not change it within this class, so whatever
        /// runs that command must set it.
        /// </summary>
        public bool OrderHeaderVisibility
        {
            get { return _OrderHeaderVisibility; }
            set
            {
                SetProperty(ref _OrderHeaderVisibility, value);
            }
        }
        /// <summary>
        /// Null until assigned; bindings that reach into its members get nothing until then.
        /// </summary>
        public OrderDetailsBO CurrentOrderDetails
        {
            get { return _CurrentOrderDetails; }
            set
            {
                SetProperty(ref _CurrentOrderDetails, value);
            }
        }
        public bool DropdownVisibility
        {
            get { return _DropdownVisibility; }
            set
            {
                SetProperty(ref _DropdownVisibility, value);
            }
        }
        /// <summary>
        /// The spelling differs from the backing field _QuavarixDDVisibility; bindings must match
        /// this name.
        /// </summary>
        public bool QuavarixDDVisbility
        {
            get { return _QuavarixDDVisibility; }
            set
            {
                SetProperty(ref _QuavarixDDVisibility, value);
            }
        }
        /// <summary>
        /// Bindings must use this spelling. It is independent of QuavarixDDVisbility: each has its
        /// own backing field.
        /// </summary>
        public bool DeliveryOptionQuavarixDDVisbility
        {
            get { return _DeliveryOptionQuavarixDDVisibility; }
            set
            {
                SetProperty(ref _DeliveryOptionQuavarixDDVisibility, value);
            }
        }
        /// <summary>
        /// Third country-code visibility flag alongside CountryCodeListVisible and
        /// CountryCodeDDownVisible; all three change only through their own setters.
        /// </summary>
        public bool CountryCodeDDListVisible
        {
            get { return _CountryCodeDDListVisible; }
            set { SetProperty(ref _CountryCodeDDListVisible, value); }
        }
        public bool IsMachineNoDropdown
        {
            get { return _IsMachineNoDropdown; }
            set
            {
                SetProperty(ref _IsMachineNoDropdown, value);
            }
        }
        public bool IsWorkOrderReadOnly
        {
            get { return _IsWorkOrderReadOnly; }
            set
            {
                SetProperty(ref _IsWorkOrderReadOnly, value);
            }
        }
        public bool TypeDropdownVisibility
        {
            get { return _TypeDropdownVisibility; }
            set
            {
                SetProperty(ref _TypeDropdownVisibility, value);
            }
        }
        public DropDownType DropdownValueType
        {
            get { return _DropdownValueType; }
            set
            {
                SetProperty(ref _DropdownValueType, value);
            }
        }
        /// <summary>
        /// No check ties the value to any list length; it starts at 0 and accepts negative numbers.
        /// </summary>
        public int DrpdownLineIndex
        {
            get { return _DrpdownLineIndex; }
            set
            {
                SetProperty(ref _DrpdownLineIndex, value);
            }
        }
        /// <summary>
        /// Returns the live Dictionary instance, so edits made through the getter change the stored
        /// dictionary without calling SetProperty.
        /// </summary>
        public Dictionary<string, string> DropDownValueCollection
        {
            get { return _DropDownValueCollection; }
            set
            {
                SetProperty(ref _DropDownValueCollection, value);
            }
        }
        public bool EmployeeIDListVisible
        {
            get { return _EmployeeIDListVisible; }
            set
            {
                SetProperty(ref _EmployeeIDListVisible, value);
            }
        }
        /// <summary>
        /// Same storage rules as the other heights: starts at 0, with no range enforced.
        /// </summary>
        public int EmployeeIDHeight
        {
            get { return _EmployeeIDHeight; }
            set
            {
                SetProperty(ref _EmployeeIDHeight, value);
            }
        }
        public ICommand EmployeeIDCommand
        {
            get { return _EmployeeIDCommand; }
            set
            {
                SetProperty(ref _EmployeeIDCommand, value);
            }
        }
        public ICommand TypeCommand
        {
            get { return _TypeCommand; }
            set
            {
                SetProperty(ref _TypeCommand, value);
            }
        }
        public ICommand ShipToCommand
        {
            get { return _ShipToCommand; }
            set
            {
                SetProperty(ref _ShipToCommand, value);
            }
        }
        public ICommand MachineNoCommand
        {
            get { return _MachineNoCommand; }
            set
            {
                SetProperty(ref _MachineNoCommand, value);
            }
        }
        public ICommand DrpDwnValueSelectedCommand
        {
            get { return _DrpDwnValueSelectedCommand; }
            set
            {
                SetProperty(ref _DrpDwnValueSelectedCommand, value);
            }
        }
        public ICommand CancelOrderCommand
        {
            get { return _CancelOrderCommand; }
            set
            {
                SetProperty(ref _CancelOrderCommand, value);
            }
        }
        public ICommand SubmitOrderCommand
        {
            get { return _SubmitOrderCommand; }
            set
            {
                SetProperty(ref _SubmitOrderCommand, value);
            }
        }

        /// <summary>
        /// SelShop, SelHALShop and DeliveryOtpionSelShop are three separate selection strings;
        /// setting one does not copy into the others.
        /// </summary>
        public string SelShop
        {
            get => _selshop;
            set
            {
                SetProperty(ref _selshop, value);
            }
        }
        public string SelHALShop
        {
            get => _SelHALShop;
            set
            {
                SetProperty(ref _SelHALShop, value);
            }
        }
        /// <summary>
        /// Backed by _pickupCommand, a name that differs from the property's;
        /// DeliveryOptionPickupShopCommand below is a separate auto-property that does not call
        /// SetProperty.
        /// </summary>
        public ICommand PickupShopCommand
        {
            get { return _pickupCommand; }
            set { SetProperty(ref _pickupCommand, value); }
        }
        public ICommand DeliveryOptionPickupShopCommand { get; set; }
        public bool PickupShopErrorVisible
        {
            get { return _pickupshopperrvisible; }
            set { SetProperty(ref _pickupshopperrvisible, value); }
        }
        public bool PickupVisible
        {
            get => _pickupvisible;
            set
            {
                SetProperty(ref _pickupvisible, value);
            }
        }
        #region Category and Description
        /// <summary>
        /// The only member inside this region.
        /// </summary>
        public bool OrdTitleErrVisible
        {
            get { return _ordtitleerrvisible; }
            set { SetProperty(ref _ordtitleerrvisible, value); }
        }
        #endregion
        public bool IsBentonStoreWarehouse
        {
            get { return _isbentonstorewarehouse; }
            set
            {
                SetProperty(ref _isbentonstorewarehouse, value);
            }
        }


        public ICommand ChooseDeliveryOptionCmd { get; set; }

        /// <summary>
        /// Element type GroupedOrderLineItem; in-place edits raise CollectionChanged, while
        /// replacing the collection passes SetProperty.
        /// </summary>
        public ObservableCollection<GroupedOrderLineItem> GroupedOrderList
        {
            get { return _groupedorderlist; }
            set
            {
                SetProperty(ref _groupedorderlist, value);
            }
        }


        /// <summary>
        /// Separate from DeliveryOptionShiptolist; the two collections share no instance unless
        /// outside code assigns the same one to both.
        /// </summary>
        public ObservableCollection<string> Shiptolist
        {
            get { return _shiptolist; }
            set
            {
                SetProperty(ref _shiptolist, value);
            }
        }

        public ObservableCollection<string> DeliveryOptionShiptolist
        {
            get { return _DeliveryOptionshiptolist; }
            set
            {
                SetProperty(ref _DeliveryOptionshiptolist, value);
            }
        }

        public ObservableCollection<string> DeliveryMethodList
        {
            get { return _DeliveryMethodList; }
            set
            {
                SetProperty(ref _DeliveryMethodList, value);
            }
        }

        /// <summary>
        /// Concrete Command auto-property; holders can call ChangeCanExecute on it, but assigning
        /// it skips SetProperty.
        /// </summary>
        public Command DeliveryMethodTapCmd { get; set; }
        /// <summary>
        /// Not checked against DeliveryMethodList; any string, including null, is stored.
        /// </summary>
        public string SelectedDeliveryMethod
        {
            get { return _SelectedDeliveryMethod; }
            set
            {
                SetProperty(ref _SelectedDeliveryMethod, value);
            }
        }

        public bool IsDeliveryMethodListVisible
        {
            get { return _IsDeliveryMethodListVisible; }
            set { SetProperty(ref _IsDeliveryMethodListVisible, value); }
        }

        public bool IsRefrigerantSubmitEnabled
        {
            get { return _isRefrigerantSubmitEnabled; }
            set { SetProperty(ref _isRefrigerantSubmitEnabled, value); }
        }
        
        /// <summary>
        /// Bindings must use this spelling; the same applies to DeliveryOtpionSelShopLoc.
        /// </summary>
        public string DeliveryOtpionSelShop 
        {
            get { return _DeliveryOtpionSelShop; }
            set
            {
                SetProperty(ref _DeliveryOtpionSelShop, value);
            }
        }
        public string DeliveryOtpionSelShopLoc
        {
            get { return _DeliveryOtpionSelShopLoc; }
            set
            {
                SetProperty(ref _DeliveryOtpionSelShopLoc, value);
            }
        }
        /// <summary>
        /// Independent of StorePhoneNumber; the two phone strings have separate backing fields.
        /// </summary>
        public string DeliveryOptionPhoneNumber
        {
            get { return _DeliveryOptionPhoneNumber; }
            set
            {
                SetProperty(ref _DeliveryOptionPhoneNumber, value);
            }
        }
        
        public bool DeliveryOptionIsStorePhNumberVisible
        {
            get { return _DeliveryOptionIsStorePhNumberVisible; }
            set
            {
                SetProperty(ref _DeliveryOptionIsStorePhNumberVisible, value);
            }
        }
        /// <summary>
        /// Command auto-property; it does not change IsDeliveryOptionVisible within this class.
        /// </summary>
        public ICommand DeliveryOptionExpanderCommand { get; set; }
        public bool IsDeliveryOptionVisible
        {
            get { return _IsDeliveryOptionVisible; }
            set
            {
                SetProperty(ref _IsDeliveryOptionVisible, value);
            }
        }
        public bool IsDeliveryOptionShipToListVisible
        {
            get { return _DeliveryOptionShipToListVisible; }
            set { SetProperty(ref _DeliveryOptionShipToListVisible, value); }
        }

        public bool DeliveryOptionShiptoErrVisible
        {
            get { return _DeliveryOptionShiptoErrVisible; }
            set { SetProperty(ref _DeliveryOptionShiptoErrVisible, value); }
        }
        /// <summary>
        /// Bindings must use this spelling.
        /// </summary>
        public bool DeliveryOptionPikcupErrVisible
        {
            get { return _DeliveryOptionPikcupErrVisible; }
            set { SetProperty(ref _DeliveryOptionPikcupErrVisible, value); }
        }
        /// <summary>
        /// PhoneNumberTapped, CopyToClipboardTapped and ClearWOCommand are auto-properties: null
        /// until assigned and set without SetProperty.
        /// </summary>
        public ICommand PhoneNumberTapped { get; set; }

        public ICommand CopyToClipboardTapped { get; set; }
        public ICommand ClearWOCommand { get; set; }
        /// <summary>
        /// Backing field declared next to its use further down rather than with the other fields;
        /// it starts null.
        /// </summary>
        private string _heartIcon;
        /// <summary>
        /// Independent of IsPickupEnabled and IsHALChecked; setting it does not change either.
        /// </summary>
        public bool IsPickupChecked
        {
            get { return _isPickupChecked; }
            set
            {
                SetProperty(ref _isPickupChecked, value);
            }
        }
        public string StorePhoneNumber
        {
            get { return _storePhoneNumber; }
            set
            {
                SetProperty(ref _storePhoneNumber, value);
            }
        }
        public bool PhoneVisible
        {
            get { return _phoneVisible; }
            set
            {
                SetProperty(ref _phoneVisible, value);
            }
        }
        public bool IsPickupEnabled
        {
            get { return _isPickupEnabled; }
            set
            {
                SetProperty(ref _isPickupEnabled, value);
            }
        }
        /// <summary>
        /// Stores an icon as plain text; the value is not checked here and reaches bindings as
        /// given.
        /// </summary>
        public string HeartIcon
        {
            get { return _heartIcon; }
            set
            {
                SetProperty(ref _heartIcon, value);
            }
        }

        /// <summary>
        /// Fully qualified even though the NortaTro.BOs namespace is imported. It refers to the
        /// same type as the field _OrderLineitemDetails.
        /// </summary>
        public NortaTro.BOs.OrderLineItemBO OrderLineitemDetails
        {
            // Returns null until a value is first assigned through the setter.
            get { return _OrderLineitemDetails; }
            set
            {
                SetProperty(ref _OrderLineitemDetails, value);
            }
        }
    }
}
