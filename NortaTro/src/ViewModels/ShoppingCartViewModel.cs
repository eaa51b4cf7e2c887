/*
 * Drives the shopping cart screen: the view model holds the cart's current order, its line items
 * and the flags the view binds to, and turns taps into commands. The main constructor loads pickup
 * vendors, ship-to rows and the current user from App.Database, sets display defaults and binds
 * commands to handlers, and the handlers depend on that setup. Handlers change CurrentOrderDetails
 * and its line items in place, open detail screens or popups through Shell navigation, and clear
 * stored order data when the work order is reset. Recommended items come from a remote call keyed
 * by the cart's item and supplier IDs. Most handlers catch exceptions and log them through
 * ExceptionHandling, so failures do not reach the UI.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.VisualStudio.Services.Common;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.Views;
using NortaTro.Resources;
using NortaTro.Tables;
using System.Collections.Concurrent;
using NortaTro.PopupScreens;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Extensions;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using System.Linq;
using GARDETRA.Jalvavia.API;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        public bool EnteredZipCode = false;
        public bool OrderHasFormItem = false;
        public bool IsUnavailableItem = false;
        public bool IsValidWorkOrder = false;
        public bool FieldRequired = false;

        public ShoppingCartScreen SCScreen { get; set; }
        private CustomDisplayAlertPopup FavPopup;
        private bool _SupplierNotSame;
        /// <summary>
        /// Unlike the plain bool fields around it, this value goes through SetProperty, so views
        /// bound to it are notified when it changes.
        /// </summary>
        public bool SupplierNotSame { get => _SupplierNotSame; set => SetProperty(ref _SupplierNotSame, value); }
        public bool IsDeliveryOptionSelected = false;
        public OrderLineItemBO selectedLineItem = new OrderLineItemBO();
        public ObservableCollection<StoreList> storeList = new ObservableCollection<StoreList> ();
        Dictionary<string, string> shiptoDt = new Dictionary<string, string>();
        public bool IsFavPage = false;
        public bool IsFavItem = false;
        List<PickupVendorListTable> pickupvendorlist = new List<PickupVendorListTable>();
        public bool IsQuavarixAPISuccess = false;
        public bool CartItemsContains_Lowes = false;
        public bool CartItemsContains_Refrigerant = false;
        public bool ContainsPunchoutItems = false;
        private List<PickupVendors> PickupVendorAddressesList = new List<PickupVendors>();
        public bool SupplierIDNotSame = false;
        public bool SupplierNameNotSame = false;
        private string _ddtap;
        /// <summary>
        /// Acts as a one-shot trigger. A non-null value is passed to DropDownListCmd, then the
        /// backing field goes back to null before the change is raised, so the binding reads null
        /// again and the same entry can fire the setter next time. Assigning null returns early and
        /// raises no change.
        /// </summary>
        public string DDTap
        {
            get => _ddtap;
            set
            {
                _ddtap = value;
                if (_ddtap == null)
                    return;

                DropDownListCmd.Execute(_ddtap);
                _ddtap = null;
                OnPropertyChanged("DDTap");
            }
        }
        public ICommand FavIconCmd { get; set; }
        public AddFavItemScreen AddFavItemObj;
        public ICommand DontRemoveCmd { get; set; }
        public ICommand RemoveCmd { get; set; }
        public OrderLineItemBO OrderLineItemObj;
        public ICommand AddForm { get; set; }
        public ICommand LongPressCommand { get; set; }
        private ObservableCollection<OrderLineItemBO> orderLineItemBOs { get; set; }
        public Command IncrementQtyCmd { get; set; }
        public Command DecrementQtyCmd { get; set; }
        public bool IsCalculatingLocation { get; set; }
        private CatItemDetailsBO CartBO;
        private QuavarixRTAItems QuavarixAPIInputItems = new QuavarixRTAItems();

        private ObservableCollection<string> _empdropdownlist;
        public ObservableCollection<string> EmployeeDropdownList { get => _empdropdownlist; set => SetProperty(ref _empdropdownlist, value); }
        /// <summary>
        /// As a field initializer, this runs for both constructors, so even the parameterless one
        /// queries App.Database for these stores when the object is built.
        /// </summary>
        public List<BentonvilleStoreListTable> bentonvillestorelist = App.Database.GetBentanvilleStores();
        /// <summary>
        /// HALTapped copies this list into a fresh HALDDList each time, so changes made here later
        /// do not reach a dropdown that is already open.
        /// </summary>
        public ObservableCollection<HALStoreList> halstoreList = new ObservableCollection<HALStoreList>();
        public HALockerResponse HALResponse = new HALockerResponse();

        public List<ShipToTable> ShipToTableList;
        public string SupplierName = "";
        public string SupplierID = "";
        public Location CurrentUserLocation = new Location();
        private int noncatCount = 0;
        private string _removeConfirmationText;
        public string RemoveConfirmationText { get => _removeConfirmationText; set => SetProperty(ref _removeConfirmationText, value); }
        public Dictionary<string, string> EmployeeListCollection;
        public Dictionary<string, string> MachineNoCollection;
        public Dictionary<string, string> TypeCollection;
        public Dictionary<string, string> ShipToCollection;

        private bool _shipToErrorVisible;
        private bool _employeeIDErrorVisible;
        private bool _dueDateErrorVisible;
        private bool _workOrderErrorVisible;
        private bool _isShiptoEnabled;
        private bool _rcmdVisible;
        private ObservableCollection<RecommendedItems> _recItems;

        public bool ShipToErrorVisible { get => _shipToErrorVisible; set => SetProperty(ref _shipToErrorVisible, value); }
        public bool EmployeeIDErrorVisible { get => _employeeIDErrorVisible; set => SetProperty(ref _employeeIDErrorVisible, value); }
        public bool DueDateErrorVisible { get => _dueDateErrorVisible; set => SetProperty(ref _dueDateErrorVisible, value); }
        public bool WorkOrderErrorVisible { get => _workOrderErrorVisible; set => SetProperty(ref _workOrderErrorVisible, value); }
        public bool IsShiptoEnabled { get => _isShiptoEnabled; set => SetProperty(ref _isShiptoEnabled, value); }
        public bool RcmdVisible { get => _rcmdVisible; set => SetProperty(ref _rcmdVisible, value); }
        public ObservableCollection<RecommendedItems> RecItems { get => _recItems; set => SetProperty(ref _recItems, value); }

        public UserProfileTable user;
        public string ShiptoDefault = "";
        /// <summary>
        /// Reset to empty together with the work order in ClearWOTapped.
        /// </summary>
        private string store = "";
        string wo_country = "";
        private bool _cartupdate;
        public bool CartUpdated { get => _cartupdate; set => SetProperty(ref _cartupdate, value); }
        string itemimgurl = "https://images.example/catalogImages/DETAIL_PAGE/";
        /// <summary>
        /// One overlay shared by the handlers, which show it before slow work and hide it
        /// afterwards.
        /// </summary>
        readonly ProgressBarView progressBar = new ProgressBarView();

        private string DefaultBranch = "";

        public GroupedOrderLineItem CurrentDeliveryOptionItem { get; set; }
        public ICommand PickerCmd { get; set; }
        public ICommand Country_DropDownCmd { get; set; }
        public ICommand CountryCodeCommand { get; set; }


        /// <summary>
        /// Keeps the screen so handlers can call back into it; ClearWOTapped calls UncheckHal on
        /// it. Pickup vendors, ship-to rows and the user are read once here, so later database
        /// changes are not seen until a new view model is built. If a step throws, the commands
        /// after it stay unset and the exception is only logged.
        /// </summary>
        public ShoppingCartViewModel(ShoppingCartScreen SCScreenObj)
        {
            try
            {
                StorePhoneNumber = " ";
                CartUpdated = false;
                SCScreen = SCScreenObj;
                SupplierNotSame = false;
                IsOrderPlaced = false;
                QuavarixResponse = new QuavarixRTAResponseBO();
                pickupvendorlist = App.Database.GetPickupVendors();
                ShipToTableList = App.Database.GetShiptoTable();
                user = App.Database.GetCurrentUserDetails();
                IsPickupEnabled = true;
                IsPickupChecked = false;
                SelShop = AppResources.Select;
                DeliveryOtpionSelShop = AppResources.Select;
                IsDeliveryOptionVisible = false;
                IsRefrigerantSubmitEnabled = true;
                SupplierCount = "0";
                IsDeliveryOptionSelected = false;
                SelHALShop = AppResources.Select;
                IsDeliveryOptionShipToListVisible = false;
                CountryCodeList = new List<string>();
                CountryCodeListVisible = false;
                ShowHistoryBTnVisible = false;
                DropdownList = new ObservableCollection<string>();
                EmployeeIDCommand = new Command(EmployeeIDCommandClicked);
                RemoveConfirmationText = AppResources.Doyoureallywanttoremove;
                OrderHeaderVisibility = false;
                DropdownVisibility = false;
                DropDownValueCollection = new Dictionary<string, string>();
                GoToItemDetails = new Command<OrderLineItemBO>(OnGoToItemDetailsTapped);
                SubmitOrderCommand = new Command<string>(SubmitOrderCommandClicked);
                CancelOrderCommand = new Command(async () => await CancelOrderCommandClicked("true"));
                ShipToCommand = new Command(ShipToCommandClicked);
                HistoryBtnCmd = new Command(HistoryBtntoCommandClicked);
                CountryCodeCommand = new Command(CountryCommandClicked);
                PickFromFavouritesCommand = new Command(PickFromFavouritesCommandClicked);
                ShowMoreDetailsCommand = new Command(ShowMoreDetailsCommandClicked);
                DeleteItemCommand = new Command(DeleteItemCommandClicked);
                DeliveryOptionSumbitCmd = new Command(async () => await DeliveryOptionSubmitTapped());
                EditDescCommand = new Command(EditDescCommandClicked);
                GroupedOrderList = new ObservableCollection<GroupedOrderLineItem>();
                DropDownListCmd = new Command<string>(DropDownListTapped);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                CountryCodeCloseDDownListCmd = new Command(CountryCodeListTapped);
                FavIconCmd = new Command<OrderLineItemBO>(OnFavIconTapped);
                FavPageCmd = new Command(OnFavPageTapped);
                SelectedCountryCode = string.Empty;
                AddForm = new Command(ShowForm);
                RemoveCmd = new Command(async () => await RemovingItems());
                DontRemoveCmd = new Command(OnDontRemoveTapped);
                LongPressCommand = new Command<string>(APPConstants.longPressHelper.CopyToClipboard);
                PickupShopCommand = new Command(PickupTapped);
                DeliveryOptionPickupShopCommand = new Command(DeliveryOptionPickupTapped);
                PhoneNumberTapped = new Command(OnPhoneNoTapped);
                CopyToClipboardTapped = new Command(OnCopyToClipboardTapped);
                IncrementQtyCmd = new Command<OrderLineItemBO>(IncrementQtyTapped);
                DecrementQtyCmd = new Command<OrderLineItemBO>(DecrementQtyTapped);
                InfoIconCmd = new Command<ObservableCollection<storeHours>>(InfoIconTapped);
                ExpandItems = new Command<OrderLineItemBO>(ItemExpandTapped);
                ChooseDeliveryOptionCmd = new Command(async () => await ChooseDeliveryTapped());
                ClearWOCommand = new Command(ClearWOTapped);
                Shiptolist = new ObservableCollection<string>();
                DeliveryOptionShiptolist = new ObservableCollection<string>();
                HALCommand = new Command(HALTapped);
                // The favourite state is looked up by the screen type's name, and the heart icon
                // name follows from it: "filled_heart" when it is a favourite, "empty_heart"
                // otherwise.
                IsFavPage = App.Database.IsFavPage(typeof(ShoppingCartScreen).Name);
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                NoRecordsError = true;
                NoItemsMsg = false;
                //DeliveryMethod List
                DeliveryMethodList = new ObservableCollection<string>();
                SelectedDeliveryMethod = string.Empty;
                IsDeliveryMethodListVisible = false;
                DeliveryMethodTapCmd = new Command(DeliveryMethodTapped);
                //Delivery Option page methods
                CurrentDeliveryOptionItem = new GroupedOrderLineItem();
                DeliveryOptionExpanderCommand = new Command<GroupedOrderLineItem>(ExpanderDeliveryMethod);
                DeliveryOptionShiptoErrVisible = false;
                DeliveryOptionPikcupErrVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Shows the history popup for the current work order. If CurrentOrderDetails is null, the
        /// NullReferenceException is caught and logged, and no popup appears.
        /// </summary>
        public async void HistoryBtntoCommandClicked()
        {
            try
            {
                await WorkOrderHelper.showhistoryPopup(CurrentOrderDetails.WorkOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        /// <summary>
        /// Resets the work order in two phases. First it blanks the order header fields and resets
        /// pickup, ship-to, HAL and error flags while the overlay is shown. Then it clears the
        /// stored header, work-order parts and the saved Trade and Category entries. The success
        /// toast is shown only if every step completes.
        /// </summary>
        public async void ClearWOTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();
                CurrentOrderDetails.WorkOrder = string.Empty;
                CurrentOrderDetails.MachineNo = string.Empty;
                CurrentOrderDetails.WOPriority = string.Empty;
                CurrentOrderDetails.WOType = string.Empty;
                CurrentOrderDetails.ShipToDisplayName = string.Empty;
                CurrentOrderDetails.ShipTo = string.Empty;
                store = string.Empty;
                NTE = string.Empty;
                ShowHistoryBTnVisible = false;
                IsPickupEnabled = false;
                SelShop = AppResources.Select;
                IsShiptoEnabled = false;
                IsHALEnabled = false;
                IsHALChecked = false;
                SelHALShop = AppResources.Select;
                IsStorePhNumberVisible = false;
                WorkOrderErrorVisible = false;
                IsWorkOrderReadOnly = false;
                // The view's HAL checkbox is unchecked directly, alongside IsHALChecked, and
                // SetPickUpOptions(false) is awaited before the ship-to list is hidden and the
                // overlay closed.
                SCScreen.UncheckHal();
                await SetPickUpOptions(false);
                ShipToListVisible = false;
                await progressBar.HideProgressBar();
                // Stored data is cleared only after the overlay is hidden. If one of these calls
                // throws, the user sees the internal-error alert instead of the success toast.
                App.Database.clearOrderHeaderTable();
                App.Database.DeleteTable<WOPartsTable>();
                App.Database.RemoveUserDictionary("Trade");
                App.Database.RemoveUserDictionary("Category");
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Workordercleared);
            }
            catch (Exception ex)
            {
                // Hiding again covers failures that happen while the overlay is still showing.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        
        //Country DD
        void CountryCommandClicked(object obj)
        {
            // Each tap flips the dropdown's visibility but rebuilds the list either way, from the
            // two-character codes returned by GetHALCountryCode. CountryCodeList receives its own
            // List copy of those codes.
            DropdownValueType = DropDownType.CountryCode;
            CountryCodeDDListVisible = !CountryCodeDDListVisible;
            DropdownList = new ObservableCollection<string>(App.Database.GetHALCountryCode().Select(x => x.COUNTRY_2CHAR));
            CountryCodeList = DropdownList.ToList();
        }

        //Info Tapped
        async void InfoIconTapped(ObservableCollection<storeHours> stores)
        {
            // Fills each store's operationalTime text in place, then opens the StoreHours popup
            // titled with the first store's name.
            try
            {
                ObservableCollection<storeHours> localstores = new ObservableCollection<storeHours>();
                foreach(var x in stores)
                {
                    // When both ends are present, the text is "begins - ends", for example "08:00"
                    // and "17:00" give "08:00 - 17:00". Otherwise the hours type is shown with
                    // underscores turned into spaces, so "OPEN_ALL_DAY" becomes "OPEN ALL DAY".
                    if(x.operationalHours != null && !string.IsNullOrWhiteSpace(x.operationalHours.begins) && !string.IsNullOrWhiteSpace(x.operationalHours.ends))
                    {
                        x.operationalTime = x.operationalHours.begins + " - " + x.operationalHours.ends;
                    }
                    else
                    {
                        // A null operationalHoursType throws here; the exception is caught and
                        // logged, and no popup opens.
                        x.operationalTime = x.operationalHoursType.Replace('_', ' ');
                    }
                }
                localstores = stores;
                // With an empty collection, FirstOrDefault returns null and the ToString call
                // below throws, so the error is logged and the popup is not shown.
                var selectedShipTo = stores.Select(x => x.storeName).FirstOrDefault();
                await Shell.Current.Navigation.ShowPopupAsync(new StoreHours(this, localstores, selectedShipTo.ToString()));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Expands or collapses a whole group of lines at once. Non-catalog lines without a
        /// supplier form one group; any other line groups with every line that has the same
        /// SupplierID. Each line's state is toggled rather than set, so lines that started in
        /// different states stay different.
        /// </summary>
        public void ItemExpandTapped(OrderLineItemBO itemBO)
        {
            try
            {
                // A line with a blank SupplierID that is not a non-catalog item falls to the else
                // branch. There, == matches only lines whose SupplierID is the same string (null
                // matches only null), so blank-but-non-null IDs do not group with null ones.
                if (String.IsNullOrWhiteSpace(itemBO.SupplierID) && itemBO.ItemType == LineItemType.NonCatItem)
                {
                    CurrentOrderDetails.LineItemBOs.ForEach(x =>
                    {
                        if (string.IsNullOrWhiteSpace(x.SupplierID) && x.ItemType == LineItemType.NonCatItem)
                        {
                            x.IsExpanded = !x.IsExpanded;
                        }
                    });
                }
                else
                {
                    CurrentOrderDetails.LineItemBOs.ForEach(x =>
                    {
                        if (x.SupplierID == itemBO.SupplierID)
                        {
                            x.IsExpanded = !x.IsExpanded;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the HAL store dropdown with a copy of halstoreList. It only ever turns visibility
        /// on, and only when there is at least one store; an empty list leaves visibility as it
        /// was.
        /// </summary>
        void HALTapped(object obj)
        {
            try
            {
                DropdownValueType = DropDownType.HAL;
                HALDDList = new ObservableCollection<HALStoreList>();
                foreach (var x in halstoreList)
                    HALDDList.Add(x);
                if (HALDDList.Count > 0)
                    HALDDVisbility = true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Leaves SCScreen, the commands and the collections set up by the other constructor unset;
        /// only field initializers run, including the Bentonville store query.
        /// </summary>
        public ShoppingCartViewModel()
        {
        }

        /// <summary>
        /// Sets each line's total (ExtPrice), its quantity times its unit price, as OrderLineItemBO leaves it to whoever
        /// changes either.
        /// </summary>
        public void UpdateLineTotals()
        {
            // For example, QTY 3 and UnitPrice 2.50 give ExtPrice 7.50. If either the order or its
            // line list is null, nothing happens.
            CurrentOrderDetails?.LineItemBOs?.ForEach(x => x.ExtPrice = x.QTY * x.UnitPrice);
        }

        /// <summary>
        /// Opens catalog details for a cart line and listens for the detail screen's UpdateCart
        /// event to write its quantity back to the cart.
        /// </summary>
        public async void OnGoToItemDetailsTapped(OrderLineItemBO OrderLineItemObj)
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Lines whose ItemID contains "NONCAT" in any letter case, and core-charge lines,
                // have no catalog page. For them, only the overlay is shown and then hidden.
                if (!OrderLineItemObj.ItemID.ToUpper().Contains("NONCAT") && !OrderLineItemObj.IsCoreCharge)
                {
                    CatalogItemDetailsScreen detailsScreen = new CatalogItemDetailsScreen(new CatalogItemDetailsBO
                    {
                        ItemId = OrderLineItemObj.ItemID,
                        Manufacturer = OrderLineItemObj.MfgName,
                        SupplierId = OrderLineItemObj.SupplierID,
                        MFGPartNumber = OrderLineItemObj.MfgPartNo,
                        AttributeValue = OrderLineItemObj.AttributeValue,
                        QTY = Convert.ToInt32(OrderLineItemObj.QTY),
                        IsFromShoppingCart = true
                    });
                    // When the detail screen reports a change, the item is saved to the database
                    // first, then the quantity is copied onto each matching cart line, and finally
                    // the detail screen is popped.
                    detailsScreen.UpdateCart += async (sender, lineitem) =>
                    {
                        App.Database.UpdateCartItem(lineitem);
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            // Items match on part number, manufacturer, supplier and item ID, each
                            // compared case-insensitively with surrounding whitespace trimmed, so
                            // " ABC " and "abc" count as the same. A null value on either side
                            // matches only a null value on the other side.
                            if (x.MfgPartNo?.ToLower().TrimStart().TrimEnd() == lineitem.MfgPartNo?.ToLower().TrimStart().TrimEnd()
                                && x.MfgName?.ToLower().TrimStart().TrimEnd() == lineitem.MfgName?.ToLower().TrimStart().TrimEnd()
                                && x.SupplierID?.ToLower().TrimStart().TrimEnd() == lineitem.SupplierID?.ToLower().TrimStart().TrimEnd()
                                && x.ItemID?.ToLower().TrimStart().TrimEnd() == lineitem.ItemID?.ToLower().TrimStart().TrimEnd())
                            {
                                x.QTY = lineitem.Quantity;
                            }
                        });
                        await Shell.Current.Navigation.PopAsync();
                    };
                    // Set before navigating, so it is true whenever a detail screen is opened,
                    // whether or not the quantity is later changed.
                    CartUpdated = true;
                    await Shell.Current.Navigation.PushAsync(detailsScreen);
                }
                // Runs after PushAsync returns, while the detail screen is on top.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fetches recommendations for the items in the cart and stores them in RecItems. It
        /// returns "success" or "Error" as plain strings. RcmdVisible stays false only while the
        /// call is running and ends up true on every path, including errors.
        /// </summary>
        private async Task<string> PopulateRecommendedItems()
        {
            try
            {
                RcmdVisible = false;
                // Keyed by ItemID, so it holds one entry per distinct item ID.
                Dictionary<string, string> itemidlist = new Dictionary<string, string>();
                foreach (var item in CurrentOrderDetails.LineItemBOs)
                {
                    try
                    {
                        // A repeated ItemID throws, and the first supplier seen for it is kept. A
                        // null ItemID throws ArgumentNullException, which the same catch skips.
                        itemidlist.Add(item.ItemID, item.SupplierID);
                    }
                    catch (Exception)
                    {
                        //already present in cart
                        continue;
                    }

                }
                // The request sends the item-to-supplier map with the true flag set. An exception
                // from the call goes to the outer catch and yields "Error".
                var result = await APIHelper.CallAPIAsync(moduleNames.Searchpage, methodNames.GetRecommendedItems, itemidlist, APIType.GARDETRASecure, true);
                RcmdVisible = true;
                // The response is decoded twice: first as a JSON string token, whose text is then
                // parsed as the item list. A response that is not a string token makes this cast
                // throw, which leads to the "Error" path.
                string jsonResult = (string)JsonConvert.DeserializeObject(result);

                if (String.IsNullOrWhiteSpace(jsonResult))
                {
                    RcmdVisible = true;
                    return "Error";
                }
                // A JSON null here leaves RecItems null; the null-conditional check below then
                // skips the loop and "success" is still returned.
                RecItems = JsonConvert.DeserializeObject<ObservableCollection<RecommendedItems>>(jsonResult);
                if (RecItems?.Count > 0)
                {
                    foreach (var x in RecItems)
                    {
                        // Items with no image URL fall back to the local "zenrilin_default" image.
                        if (String.IsNullOrWhiteSpace(x.ImgURL))
                            x.ImgURL = "zenrilin_default";
                        FavItemListBO favItemObj = new FavItemListBO();
                        favItemObj.ItemID = x.ItemID;
                        favItemObj.SupplierID = x.VendorID;
                        favItemObj.MFGPartNum = x.MfgPartNum;
                        favItemObj.Manufacturer = x.MfgName;
                        favItemObj.ImageUrl = x.ImgURL;
                        favItemObj.IsCheckBoxEnabled = true;
                        // Each recommended item gets its own command that opens its catalog detail
                        // page, built from the item passed in by the view rather than from the
                        // loop variable.
                        x.GoToCatItemViewCmd = new Command<RecommendedItems>(async (RecommendedItems ItemObj) =>
                        {
                            CatalogItemDetailsBO details = new CatalogItemDetailsBO
                            {
                                ItemId = ItemObj.ItemID,
                                Manufacturer = ItemObj.MfgName,
                                SupplierId = ItemObj?.VendorID,
                                MFGPartNumber = ItemObj.MfgPartNum
                            };
                            await Shell.Current.Navigation.PushAsync(new CatalogItemDetailsScreen(details));
                        });
                    }
                }
                // Reached even when the list is empty, so an empty recommendation set still counts
                // as "success".
                RcmdVisible = true;
                return "success";
            }
            catch (Exception ex)
            {
                RcmdVisible = true;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return "Error";
            }
        }                               


    }
}
