/*
 * Runs a non-catalog parts entry screen tied to one work order, keeping form inputs, a server-side
 * cart, file attachments and a ship-to choice in one view model. The constructor wires the UI
 * commands. PageLoad then fetches the cart and unit list. SaveTapped validates the form, and
 * storeinDB uploads any attachments, posts the entry and rebuilds the cart from the reply.
 * ValidateWO and BindData read the stored work order header, set country, NTE and machine number,
 * and call BindShipto, which fills ShipToCollection, the ordered shiptoDt list and a default
 * ship-to. CheckAndPlaceOrder needs a validated work order and a ship-to still present in that
 * collection before PlaceOrder submits with a GUID kept in application properties. Attachments
 * pass through two collections: uploadFileList holds MD5 hashes for duplicate checks, and
 * FileNameList is what the screen shows. SaveFilePath keeps the two in step, guarded by a combined
 * path-length check.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;
using Microsoft.VisualStudio.Services.Common;
using moduleNames = GARDETRA.Jalvavia.API.constants.moduleNames;
using methodNames = GARDETRA.Jalvavia.API.constants.methodNames;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// View model for the non-catalog parts screen. It holds the form inputs, the server-side cart,
    /// attachments, ship-to choice and order submission for one work order.
    /// </summary>
    public class SourceNonCatEntryViewModel : SourceNonCatEntryModel
    {
        /// <summary>
        /// The screen passed to the constructor. BindShipto calls its updateSearchList after
        /// rebuilding the ship-to choices, so the view model assumes this reference is set before
        /// any ship-to binding runs.
        /// </summary>
        public SourceNonCatEntryScreen SCScreen { get; set; }

        /// <summary>
        /// One progress bar instance serves every server call in this class. Many catch blocks hide
        /// it as well, so an exception after ShowProgressBar does not leave the overlay on screen.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();

        /// <summary>
        /// Holds the display value found for the header's ship-to key in GetShipToRecords. BindData
        /// and ValidateWO both set it, and it stays empty until one of them runs with a header that
        /// has a ship-to.
        /// </summary>
        string store = "";
        /// <summary>
        /// Country used to filter the stores that BindShipto lists and passed to GetShipToRecords
        /// in its default-ship-to branch. BindData and ValidateWO set it from the header, or to
        /// "USA", before calling BindShipto. Binding before that lists only stores whose COUNTRY
        /// equals the empty string.
        /// </summary>
        string wo_country = "";
        /// <summary>
        /// Set by Validate when the quantity parses as an int but is zero or negative. SaveTapped
        /// checks it only after IsDecimal, so a quantity that fails parsing is reported as a format
        /// problem rather than a range problem.
        /// </summary>
        public bool ZeroOrLesser { get; private set; }
        /// <summary>
        /// Ordered CUSTID-to-display-text map behind the ship-to dropdown. BindShipto fills it with
        /// the user's default store first, and ShipToCommandClicked builds DropdownList from its
        /// values. Until binding runs it is empty and the dropdown shows nothing.
        /// </summary>
        Dictionary<string, string> shiptoDt = new Dictionary<string, string>();
        /// <summary>
        /// Raised by Validate when all four required fields are present but the quantity fails int
        /// parsing. SaveTapped then picks between the numeric and the decimal message.
        /// </summary>
        public bool IsDecimal = false;
        private UserProfileTable UserObj;
        public UserProfileTable user;
        public WalOrderLineItemsTable CartItemobj;
        /// <summary>
        /// Maps CUSTID to "name ~ distance Miles" text for stores in wo_country. It is null until
        /// BindShipto assigns it, which is why CheckAndPlaceOrder falls back to an empty
        /// dictionary. DropDownListTapped reverses the map by looking up the key whose value equals
        /// the tapped text.
        /// </summary>
        public Dictionary<string, string> ShipToCollection;
        /// <summary>
        /// Reloaded from the local ship-to table on every CheckDistance call, so it reflects the
        /// database at the moment a store is tapped.
        /// </summary>
        public List<ShipToTable> ShipToTableList;
        public Dictionary<string, string> TypeCollection;
        public Dictionary<string, string> EmployeeListCollection;
        /// <summary>
        /// Together with SupplierNameNotSame, this is combined with AND into SupplierNotSame in
        /// BindData and ValidateWO. Both default to false.
        /// </summary>
        private bool SupplierIDNotSame;
        private bool SupplierNameNotSame;
        public string SupplierName = "";
        public string SupplierID = "";
        /// <summary>
        /// The user's stored ShiptoVal. BindShipto compares it with the display text (the
        /// dictionary values), not with the CUSTID keys, so it matches only when it equals the full
        /// "name ~ distance Miles" string.
        /// </summary>
        public string ShiptoDefault = "";

        /// <summary>
        /// Resets every form field and error flag, reads WO from the stored header, and creates the
        /// commands the view binds to. The work is wrapped in one try block, so a failure part-way
        /// leaves every later command unassigned and only logs the exception.
        /// </summary>
        public SourceNonCatEntryViewModel(SourceNonCatEntryScreen newNonCat)
        {
            try
            {
                MFGName = "";
                MFGNumber = "";
                Description = "";
                Quantity = "";
                ShowCartItems = null;
                Tabbarvisible = true;
                // When no header is stored, WO keeps its default value until ValidateWO assigns a
                // typed work order.
                OrderDetailsTable workorder = App.Database.GetOrderHeader();
                if (workorder != null)
                {
                    WO = workorder.WorkOrder;
                }
                OrderStackVisible = false;
                MFGNameError = false;
                MFGNumError = false;
                DescError = false;
                QtyError = false;
                OrderPriority = false;
                WorkOrderErrFieldVisible = false;
                SCScreen = newNonCat;
                Order_notes = "";
                IsFileAttached = false;
                QtyError = false;
                AttachFileVisible = false;
                DropdownVisibility = false;
                UOMInfoTextVisible = false;
                UOMDDVisible = false;
                // This must be created before the view can set SelectedUOMItem, because that
                // setter executes it directly.
                DDListSelectedCmd = new Command<UOMData>(OnDDListSelected);
                UOMDDTappedCmd = new Command(OnUOMDDTapped);
                UOMWarningText = AppResources.Warning + "! " + AppResources.UOMError;
                CloseListCmd = new Command(OnCloselistTapped);
                ShipToListHeight = 0;
                // Long-pressing a bound label passes its text to the shared helper, which copies
                // it to the clipboard.
                LongPressCommand = new Command<string>(APPConstants.longPressHelper.CopyToClipboard);
                UOMList = new ObservableCollection<UOMData>();
                FileNameList = new ObservableCollection<FileNameListBO>();
                DeleteItemCommand = new Command(DeleteItemCommandClicked);
                ShowHistoryBTnVisible = false;
                WorkOrderErrorVisible = false;
                DropdownVisibility = false;
                // This second assignment replaces the false set just above, so the history button
                // starts visible. ClearWOTapped hides it again.
                ShowHistoryBTnVisible = true;
                // The work order starts read-only. ClearWOTapped makes it editable. BindShipto
                // copies this flag into IsShiptoEnabled, so ship-to can be changed only while the
                // work order counts as validated.
                IsWorkOrderReadOnly = true;
                ShipToListVisible = false;
                // This cached user is the object PlaceOrder sends and changes, blanking a
                // third-party id of "0". The other methods read a fresh copy from the database
                // instead.
                user = App.Database.GetCurrentUserDetails();
                AttachFileCmd = new Command(OnAttachFileTapped);
                ShipToCommand = new Command(ShipToCommandClicked);
                IncrementQtyCmd = new Command<WalOrderLineItemsTable>(IncrementQtyTapped);
                DecrementQtyCmd = new Command<WalOrderLineItemsTable>(DecrementQtyTapped);
                ItemPriortiyCmd = new Command<WalOrderLineItemsTable>(ItemPriortyTapped);
                OrderPriortiyCmd = new Command(OrderPriorityTapped);
                CloseDDownListCmd = new Command(CloseDDownListTapped);
                SubmitOrderCommand = new Command(SubmitOrderCommandClicked);
                HistoryBtnCmd = new Command(HistoryBtntoCommandClicked);
                RemoveConfirmationText = AppResources.Doyoureallywanttoremove;
                SaveCmd = new Command(SaveTapped);
                // The lambda awaits RemovingItems so that exceptions reach its own catch and not
                // the command infrastructure.
                RemoveCmd = new Command(async () => await RemovingItems());
                DontRemoveCmd = new Command(OnDontRemoveTapped);
                DropDownListCmd = new Command<string>(DropDownListTapped);
                ClearCmd = new Command(ClearTapped);
                ClearWOCommand = new Command(ClearWOTapped);
                CancelOrderCommand = new Command(async () => await CancelOrderCommandClicked());
                FileNameList = new ObservableCollection<FileNameListBO>();
                BackButtonCommand = new Command(BackButtonTapped);
            }
            catch (Exception ex)
            {
                // The view model is still created after a logged failure, with whatever state had
                // been set before the exception.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// PageLoad sets this to true. Only BindData sets it back to false, and only on its success
        /// path.
        /// </summary>
        public bool IsPageLoad { get; set; }
        #region UOM DDL methods

        private UOMData _selectedUOMItem;
        /// <summary>
        /// The selection is forwarded and then reset to null, so picking the same unit again still
        /// fires the setter.
        /// </summary>
        public UOMData SelectedUOMItem
        {
            get
            {
                return _selectedUOMItem;
            }
            set
            {
                _selectedUOMItem = value;
                // The null test keeps the reset from looping. Raising PropertyChanged lets the
                // binding read back null, and a null write does nothing here.
                if (_selectedUOMItem != null)
                {
                    DDListSelectedCmd.Execute(_selectedUOMItem);
                    _selectedUOMItem = null;
                    OnPropertyChanged(nameof(SelectedUOMItem));
                }
            }
        }
        /// <summary>
        /// Each tap flips the unit list open or closed. The soft keyboard is hidden so it does not
        /// cover the list.
        /// </summary>
        public void OnUOMDDTapped()
        {
            UOMDDVisible = !UOMDDVisible;
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }
        public void OnCloselistTapped()
        {
            UOMDDVisible = false;
            UOMInfoTextVisible = false;
        }
        /// <summary>
        /// UOM holds the description shown on screen, and SelectedUOMCode holds the code that
        /// storeinDB sends as DropUOM. Both must change together, as they do here and in PageLoad
        /// and ClearTapped.
        /// </summary>
        public void OnDDListSelected(UOMData param)
        {
            UOM = param.Desc;
            SelectedUOMCode = param.UOMString;
            UOMDDVisible = false;
        }
        /// <summary>
        /// Returns false after closing an open unit list or info text, and true when nothing was
        /// open.
        /// </summary>
        public bool IsUOMOrDDClosed()
        {
            if (UOMDDVisible == true || UOMInfoTextVisible == true)
            {
                OnCloselistTapped();
                return false;
            }
            return true;
        }
        #endregion
        private string _removeConfirmationText;
        public string RemoveConfirmationText
        {
            get { return _removeConfirmationText; }
            set { SetProperty(ref _removeConfirmationText, value); }
        }
        private bool _tabbarvisible;
        public bool Tabbarvisible
        {
            get
            {
                return _tabbarvisible;
            }
            set
            {
                SetProperty(ref _tabbarvisible, value);
            }
        }
        private bool _shipToErrorVisible;
        public bool ShipToErrorVisible
        {
            get { return _shipToErrorVisible; }
            set { SetProperty(ref _shipToErrorVisible, value); }
        }
        private bool _SupplierNotSame;
        public bool SupplierNotSame
        {
            get { return _SupplierNotSame; }
            set { SetProperty(ref _SupplierNotSame, value); }
        }
        /// <summary>
        /// Rebuilds machine number, country, NTE and ship-to from the locally stored work order.
        /// Ship-to binding runs only when the header has a ship-to.
        /// </summary>
        public async void BindData()
        {
            try
            {
                // The header, ship-to table and asset details are all read from the local
                // database, which ValidateWO's work order check has filled.
                OrderDetailsTable orderheader = App.Database.GetOrderHeader();
                var tableshipto = App.Database.GetShiptoTable();
                AssetDetailsTable assetheader = App.Database.GetAssetDetails();
                // A fresh order object drops any type, priority or ship-to chosen earlier.
                // BindShipto later replaces it again and carries over only MachineNo.
                CurrentOrderDetails = new OrderDetailsBO();
                // The asset id takes precedence over the header's machine number, the same order
                // PlaceOrder uses at submit time.
                if (assetheader != null && !string.IsNullOrEmpty(assetheader.AssetID))
                {
                    CurrentOrderDetails.MachineNo = assetheader.AssetID;
                }
                else
                {
                    // orderheader is dereferenced here without a null check, unlike the ship-to
                    // test below.
                    if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                    {
                        CurrentOrderDetails.MachineNo = orderheader.MachineNo;
                    }
                }
                // This returns a key/value map of ship-to records. The header's ship-to key is
                // looked up in it below.
                var shipToStore = App.Database.GetShipToRecords("");
                if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo))
                {
                    // FirstOrDefault on a dictionary yields a default pair when no key matches, so
                    // store becomes null instead of throwing.
                    store = shipToStore.FirstOrDefault(x => x.Key == orderheader.ShipTo).Value;
                    IsWorkOrderReadOnly = true;
                    if (string.IsNullOrWhiteSpace(orderheader.Wo_Country))
                    {
                        // "USA" must equal the COUNTRY text in the ship-to table for any store to
                        // be listed when the header has no country.
                        wo_country = "USA";
                    }
                    else
                    {
                        wo_country = orderheader.Wo_Country;
                    }
                    // A blank NTE is shown as a single space.
                    NTE = !string.IsNullOrWhiteSpace(orderheader.NTE) ? orderheader.NTE : " ";
                    SupplierNotSame = SupplierIDNotSame && SupplierNameNotSame;
                    WorkOrderErrorVisible = false;
                    // BindShipto runs only after wo_country is set, because it filters the stores
                    // by that value.
                    BindShipto();
                    WorkOrderErrorVisible = false;
                    WorkOrderErrFieldVisible = false;
                    ShowHistoryBTnVisible = true;
                    IsWorkOrderReadOnly = true;
                }

                // Only the success path clears the page-load flag. The catch below hides the
                // progress bar but leaves IsPageLoad as it was.
                IsPageLoad = false;
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Returns attachment content as base64, choosing by extension and, for listed types, by
        /// file size and platform. The extension is the text after the last '.'. A path with no '.'
        /// gives LastIndexOf -1 and compares the whole path, which then takes the ConvertImgToJpg
        /// branch.
        /// </summary>
        public string ConvertImageFileToBase64(string filepath)
        {
            string ImgBase64data = string.Empty;
            try
            {
                byte[] img_content;
                // Only jpg, png, jpeg and pdf extensions, compared without case, go through the
                // size and compress path. Any other extension is handed to ConvertImgToJpg, which
                // returns the base64 text itself.
                if (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "jpg" || filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "png" || filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "jpeg" || filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() == "pdf")
                {
                    // Android and the other platforms share the same size bands but use different
                    // quality values for CompressImage.
                    if (Device.RuntimePlatform == "Android")
                    {
                        // Size is measured in whole megabytes by integer division. 2,999,999 bytes
                        // gives 2 and is sent unchanged. 11,000,000 bytes gives 11 and takes the
                        // "> 10" branch. Anything from 3 to 10 takes the last branch.
                        if ((System.IO.File.ReadAllBytes(filepath)).Length / 1000000 <= 2)
                        {
                            img_content = System.IO.File.ReadAllBytes(filepath);
                        }
                        else if ((System.IO.File.ReadAllBytes(filepath)).Length / 1000000 > 10)
                        {
                            // On Android the largest files (over 10 MB) get quality value 80, and
                            // files of 3–10 MB get 60.
                            img_content = DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 80);
                        }
                        else
                        {
                            img_content = DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 60);
                        }
                    }
                    else
                    {
                        if ((System.IO.File.ReadAllBytes(filepath)).Length / 1000000 <= 2)
                        {
                            img_content = System.IO.File.ReadAllBytes(filepath);
                        }
                        else if ((System.IO.File.ReadAllBytes(filepath)).Length / 1000000 > 10)
                        {
                            // On other platforms files over 10 MB get 30, and files of 3–10 MB get
                            // 40.
                            img_content = DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 30);
                        }
                        else
                        {
                            img_content = DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 40);
                        }
                    }
                    // Base64 is taken from either the original bytes (2 MB or less) or the
                    // compressed bytes.
                    ImgBase64data = Convert.ToBase64String(img_content);
                }
                else
                {
                    img_content = System.IO.File.ReadAllBytes(filepath);
                    // For an unlisted extension the platform converter returns the base64 text
                    // directly, so no Convert.ToBase64String step follows.
                    ImgBase64data = DependencyService.Get<IConvertImage>().ConvertImgToJpg(img_content);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            // Any read or convert failure is logged and an empty string is returned, not an
            // exception.
            return ImgBase64data;
        }
        #region Delete clicked
        /// <summary>
        /// The tapped cart row is kept in CartItemobj before the confirmation popup opens, because
        /// the popup's remove action runs RemovingItems, which reads that field. The popup receives
        /// this view model so it can reach RemoveCmd and DontRemoveCmd.
        /// </summary>
        private async void DeleteItemCommandClicked(object obj)
        {
            try
            {
                CartItemobj = (WalOrderLineItemsTable)obj;
                await PopupNavigation.Instance.PushAsync(new RemoveItemPopup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public async Task RemovingItems()
        {
            try
            {
                // A row with a blank ItemID makes no server call, and this method does not close
                // the popup.
                if (!string.IsNullOrWhiteSpace(CartItemobj.ItemID))
                {
                    await OnRemoveItemTapped();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while removing line item from cart: {0}", ex), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalexceptionoccured);
            }
        }
        #endregion

        #region OnDontRemoveTapped
        /// <summary>
        /// Closes the confirmation popup without touching the cart or CartItemobj.
        /// </summary>
        public async void OnDontRemoveTapped()
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while popping popup from stack: {0}", ex), false);
            }
        }
        #endregion

        /// <summary>
        /// CheckAndPlaceOrder has no catch of its own, so this wrapper hides the progress bar that
        /// it or PlaceOrder may have shown and logs the failure.
        /// </summary>
        public async void SubmitOrderCommandClicked()
        {
            try
            {
                await CheckAndPlaceOrder();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Returns to the home screen using an absolute shell route, which replaces the current
        /// navigation stack instead of pushing onto it.
        /// </summary>
        public async void BackButtonTapped()
        {
            try
            {

                // On Android the shell navigates home first, waits two seconds, and only then
                // clears the page stack behind a progress bar. Other platforms only navigate.
                if (Device.RuntimePlatform == "Android")
                {
                    await Shell.Current.GoToAsync($"///{nameof(HomePageScreen)}");
                    await progressBar.ShowProgressBar();
                    await Task.Delay(2000);
                    // The page stack is cleared only after the home route and the two-second wait.
                    AppShell.ClearPages();
                    await progressBar.HideProgressBar();
                }
                else
                {
                    await Shell.Current.GoToAsync($"///{nameof(HomePageScreen)}");
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Submission requires a validated work order and a ship-to present in the current
        /// collection. Otherwise the matching error flags are raised.
        /// </summary>
        public async Task CheckAndPlaceOrder()
        {
            // PageLoad and ValidateWO set IsValidWorkOrder to true. ClearWOTapped sets it to
            // false, and only ValidateWO then restores it before a retry.
            if (IsValidWorkOrder)
            {
                // The chosen display name is compared after trimming against the ship-to values. A
                // name no longer in the collection is blanked, which then triggers the
                // required-field error below.
                var ST = (ShipToCollection ?? new Dictionary<string, string>()).Where(x => x.Value == CurrentOrderDetails.ShipToDisplayName.TrimStart().TrimEnd());
                if (ST.Count() == 0)
                {
                    CurrentOrderDetails.ShipToDisplayName = "";
                }
                else
                {
                    // When several stores share the same display text, the first in dictionary
                    // order supplies the key.
                    CurrentOrderDetails.ShipTo = ST.First().Key;
                }
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipTo) || string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipToDisplayName))
                {
                    ShipToErrorVisible = true;
                    DependencyService.Get<IMessage>().ShortAlert("Please fill all required field");
                    return;
                }
                else
                {
                    ShipToErrorVisible = false;
                    // The order GUID lives in application properties. It is created only when
                    // missing or blank, so a failed submit that is retried keeps the same GUID.
                    if (!Application.Current.Properties.ContainsKey("WalNoncatUniqueGuid") || Application.Current.Properties.ContainsKey("WalNoncatUniqueGuid") && string.IsNullOrWhiteSpace(Application.Current.Properties["WalNoncatUniqueGuid"].ToString()))
                    {
                        Application.Current.Properties["WalNoncatUniqueGuid"] = Guid.NewGuid().ToString();
                        CurrentOrderDetails.UniqueGuid = Application.Current.Properties["WalNoncatUniqueGuid"].ToString();
                    }
                    // The progress bar is shown here and again at the start of PlaceOrder.
                    // PlaceOrder's success, failure and catch paths each hide it.
                    await progressBar.ShowProgressBar();
                    var tempguid = Application.Current.Properties["WalNoncatUniqueGuid"].ToString();
                    // This fills the order's GUID from the stored value when the property already
                    // existed and the branch above was skipped.
                    if (string.IsNullOrWhiteSpace(CurrentOrderDetails.UniqueGuid) || string.IsNullOrEmpty(CurrentOrderDetails.UniqueGuid))
                    {
                        CurrentOrderDetails.UniqueGuid = tempguid;
                    }

                    await PlaceOrder();
                }
            }
            else
            {
                // An invalid or cleared work order blocks the submit. The work order field error
                // is shown, and the ship-to error is raised as well if ship-to is still empty.
                WorkOrderErrFieldVisible = true;
                if (string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipTo) || string.IsNullOrWhiteSpace(CurrentOrderDetails.ShipToDisplayName))
                {
                    ShipToErrorVisible = true;
                    DependencyService.Get<IMessage>().ShortAlert("Please fill all required field");
                    return;
                }
                else
                {
                    ShipToErrorVisible = false;
                }
            }
        }
        public async Task PlaceOrder()
        {
            try
            {
                // Every submit attempt first normalises the cached user and fills order fields
                // from local storage, so the payload reflects the database at this moment.
                await progressBar.ShowProgressBar();
                // A third-party company id of "0" is sent as empty.
                if (user.Session_THIRDPARTY_COMP_ID == "0")
                {
                    user.Session_THIRDPARTY_COMP_ID = string.Empty;
                }
                // Trade and Category come from the user dictionary that ClearWOTapped and a
                // successful submit both remove. After either, they are sent as a single space.
                var trade = App.Database.GetUserDictionary("Trade");
                if (trade != null && !string.IsNullOrWhiteSpace(trade.Value))
                {
                    CurrentOrderDetails.Trade = trade.Value;
                }
                else
                {
                    CurrentOrderDetails.Trade = " ";
                }
                var WO_Category = App.Database.GetUserDictionary("Category");
                if (WO_Category != null && !string.IsNullOrWhiteSpace(WO_Category.Value))
                {
                    CurrentOrderDetails.WOCategory = WO_Category.Value;
                }
                else
                {
                    CurrentOrderDetails.WOCategory = " ";
                }
                // The work order number sent is the WO property, which ValidateWO sets from what
                // the user typed.
                CurrentOrderDetails.WorkOrder = WO;
                // The order and due dates are always sent as this fixed text. No date is taken
                // from the device.
                CurrentOrderDetails.OrderDate = "01-01-0001";
                CurrentOrderDetails.DueDate = "01-01-0001";
                // Fields with no value are sent as a single space rather than empty, matching the
                // Trade, WOCategory and CustomerNotes defaults above.
                CurrentOrderDetails.Session_ID = Application.Current.Properties.ContainsKey("SESSION_ID") ? Application.Current.Properties["SESSION_ID"].ToString() : " ";
                CurrentOrderDetails.Source = APPConstants.Source;
                CurrentOrderDetails.CustomerNotes = string.IsNullOrWhiteSpace(Order_notes) ? " " : Order_notes;
                // The order goes out with an empty line-item collection. Nothing from
                // ShowCartItems is copied into it here.
                CurrentOrderDetails.LineItemBOs = new ObservableCollection<OrderLineItemBO>();
                // Asset details and header are re-read at submit time instead of reusing the
                // values from BindData or ValidateWO.
                var AssetDetails = App.Database.GetAssetDetails();
                var orderheader = App.Database.GetOrderHeader();
                // Machine number precedence: asset id first, then the work order header, otherwise
                // empty.
                if (AssetDetails != null && !string.IsNullOrWhiteSpace(AssetDetails.AssetID))
                {
                    CurrentOrderDetails.MachineNo = AssetDetails.AssetID;
                }
                else if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.MachineNo))
                {
                    CurrentOrderDetails.MachineNo = orderheader.MachineNo;
                }
                else
                {
                    CurrentOrderDetails.MachineNo = "";
                }
                string apiresponse = "";
                // On iOS the submit goes through the platform background-call service. Other
                // platforms call APIHelper directly. Both send the same { CurrentOrderDetails,
                // user } payload.
                if (Device.RuntimePlatform == "iOS")
                {
                    apiresponse = await DependencyService.Get<IBackgroundThreadAPICall>().BackgroundAPICall(moduleNames.Mobile, methodNames.JalvaviaNonCatalog_submitOrder, new { CurrentOrderDetails, user }, APIType.GARDETRAMobileSecure);
                }
                else
                {
                    apiresponse = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.JalvaviaNonCatalog_submitOrder, new { CurrentOrderDetails, user }, APIType.GARDETRAMobileSecure);
                }
                // The submit response is likewise a JSON-encoded string. Success is detected only
                // by the text "order placed" appearing anywhere in it, in any case.
                var responseString = (string)JsonConvert.DeserializeObject(apiresponse);
                if (responseString.ToLower().Contains("order placed"))
                {
                    await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.WalNoncatOrderSub, AppResources.Ok);
                    // The stored GUID is blanked only after a confirmed placement, so the next
                    // order gets a fresh one.
                    Application.Current.Properties["WalNoncatUniqueGuid"] = "";
                    WorkOrderErrorVisible = false;
                    await progressBar.HideProgressBar();
                    // After success the local work order state (header, WO parts, Trade, Category)
                    // is wiped before navigating home, so the next visit starts without a work
                    // order.
                    CurrentOrderDetails = new OrderDetailsBO();
                    orderheader = new OrderDetailsTable();
                    App.Database.clearOrderHeaderTable();
                    App.Database.DeleteTable<WOPartsTable>();
                    App.Database.RemoveUserDictionary("Trade");
                    App.Database.RemoveUserDictionary("Category");
                    await Shell.Current.GoToAsync($"///{nameof(HomePageScreen)}");
                    return;
                }
                else
                {
                    // On a failed placement the stored GUID is kept, so a retry sends the same
                    // GUID.
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #region OnRemoveItemTapped
        /// <summary>
        /// Closes the confirmation popup, asks the server to delete the line in CartItemobj, and
        /// removes the local row only when the server confirms.
        /// </summary>
        public async Task OnRemoveItemTapped()
        {
            try
            {
                // The confirmation popup is closed before the server call, so the progress bar is
                // not hidden behind it.
                if (PopupNavigation.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
                // This local user shadows the cached field, so the delete uses the business unit
                // and user id freshly read from the database.
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                DeleteInLineItemBO DeleteItem = new DeleteInLineItemBO()
                {
                    userBU = user.BusinessUnit,
                    userID = user.UserID,
                    ItemID = CartItemobj.ItemID,
                    DeleteFlag = true,
                    LineNum = CartItemobj.UniqNum,
                };
                await progressBar.ShowProgressBar();
                // Removal uses the secure API type, unlike PageLoad and storeinDB, which call the
                // entry endpoints with SDIAPI.
                var response = await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_removecartItem, DeleteItem, APIType.GARDETRASecure);
                await progressBar.HideProgressBar();
                var res = (string)JsonConvert.DeserializeObject(response);
                // Removal counts as successful when the unwrapped response contains "true" in any
                // case. Only then is the local row dropped.
                if (res.ToLower().Contains("true"))
                {
                    // The row must match both UniqNum and ItemID. If nothing matches, Remove
                    // receives null and the collection is left as it was.
                    ShowCartItems.Remove(ShowCartItems.Where(x => x.UniqNum == CartItemobj.UniqNum && x.ItemID == CartItemobj.ItemID).FirstOrDefault());
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
                }
                // This runs after both outcomes, so the order section hides once the last line is
                // gone and stays as it was after a failed removal.
                OrderStackVisible = ShowCartItems.Count() > 0 ? true : false;
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData($"Exception occured while removing line item from cart: {ex}", false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalexceptionoccured);
            }
        }
        #endregion

        #region CancelOrderCommandClicked
        /// <summary>
        /// Asks for confirmation, then clears the whole server cart. On success it empties the
        /// local cart and navigates home.
        /// </summary>
        public async Task CancelOrderCommandClicked()
        {
            try
            {
                // Cancelling the order uses the same remove endpoint as a single line. It is sent
                // with DeleteFlag false and no ItemID or LineNum.
                if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.AreyouSureToCancel, AppResources.Yes, AppResources.No))
                {
                    await progressBar.ShowProgressBar();
                    // The cancel request carries only the user's business unit and id, so the
                    // endpoint treats it as a whole-cart request.
                    UserProfileTable user = App.Database.GetCurrentUserDetails();
                    DeleteInLineItemBO DeleteItem = new DeleteInLineItemBO()
                    {
                        userBU = user.BusinessUnit,
                        userID = user.UserID,
                        DeleteFlag = false,
                    };
                    var response = await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_removecartItem, DeleteItem, APIType.GARDETRASecure);
                    var removeCartResult = (string)JsonConvert.DeserializeObject(response);
                    await progressBar.HideProgressBar();
                    if (removeCartResult.ToLower().Contains("true"))
                    {
                        // This clears the "NonCatUniqueGuid" property. The submit path reads and
                        // writes a different key, "WalNoncatUniqueGuid", which this method leaves
                        // untouched.
                        Application.Current.Properties["NonCatUniqueGuid"] = "";
                        OrderStackVisible = false;
                        // A new empty collection replaces the cart, so a later return to this
                        // screen rebinds from PageLoad.
                        ShowCartItems = new ObservableCollection<WalOrderLineItemsTable>();
                        await Shell.Current.GoToAsync($"///{nameof(HomePageScreen)}");
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Anexternalerroroccurredpleasetryagainlater);
                    }
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Attachments Selection
        /// <summary>
        /// Copies a captured or picked photo into the app cache under a generated name and puts
        /// that path in FilePath for SaveFilePath to read.
        /// </summary>
        private async Task LoadPhotoAsync(FileResult photo, bool Iscapture = false)
        {
            if (photo == null)
            {
                // A cancelled capture or pick clears FilePath, so SaveFilePath adds nothing.
                FilePath = null;
                return;
            }

            string Ext = photo.FileName.Substring(photo.FileName.LastIndexOf('.'));
            // The running attachment count is part of the name, so two photos taken in the same
            // second still get different file names.
            int index = uploadFileList == null ? 0 : uploadFileList.Count;
            // Captured or picked photos are named IMG_<hhmmss><count><ext>, for example
            // "IMG_0315220.jpg". hh is the 12-hour clock.
            var newFile = Path.Combine(FileSystem.CacheDirectory, "IMG_" + DateTime.Now.ToString("hhmmss") + index.ToString() + Ext);
            // The using statements dispose both streams once the copy completes, so the cache file
            // is closed before SaveFilePath reads it.
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            // FilePath is the hand-off to SaveFilePath, which each caller runs immediately after
            // this method.
            FilePath = newFile;
        }

        #region ShipTo DD
        private string _ddtap;
        /// <summary>
        /// Same pattern as SelectedUOMItem: forward the tapped value, then reset so a repeat tap is
        /// not ignored.
        /// </summary>
        public string DDTap
        {
            get
            {
                return _ddtap;
            }
            set
            {
                _ddtap = value;
                if (_ddtap != null)
                {
                    DropDownListCmd.Execute(_ddtap);
                    _ddtap = null;
                    OnPropertyChanged(nameof(DDTap));
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs when a dropdown entry is tapped. DropdownValueType, set by the command that opened
        /// the list, decides which order field the text goes to.
        /// </summary>
        public async void DropDownListTapped(string obj)
        {
            try
            {
                switch (DropdownValueType)
                {
                    case DropDownType.ShipTo:
                        // The key is found by exact display text. Text that matches no entry gives
                        // a null key, which CheckDistance cannot find.
                        var shiptoid = ShipToCollection.FirstOrDefault(x => x.Value == obj).Key;
                        if (CheckDistance(shiptoid))
                        {
                            CurrentOrderDetails.ShipTo = shiptoid;
                            CurrentOrderDetails.ShipToDisplayName = obj;
                            ShipToListVisible = false;
                            DropdownVisibility = false;
                            ShipToErrorVisible = false;
                        }
                        else
                        {
                            // A store farther than 100 miles is applied only when the user
                            // confirms. Cancelling leaves the previous ship-to and the list open.
                            if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.ShipToStoreAlert + "?", AppResources.Ok, AppResources.Cancel))
                            {
                                CurrentOrderDetails.ShipTo = shiptoid;
                                CurrentOrderDetails.ShipToDisplayName = obj;
                                ShipToListVisible = false;
                                DropdownVisibility = false;
                                ShipToErrorVisible = false;
                            }
                        }
                        break;
                    case DropDownType.Type:
                        CurrentOrderDetails.Type = obj;
                        break;
                    case DropDownType.MachineNo:
                        CurrentOrderDetails.MachineNo = obj;
                        break;
                    default:
                        break;
                }
                // The ship-to list closes only inside its accepted branches. Type and machine
                // number selections always close the list here.
                if (DropdownValueType != DropDownType.ShipTo)
                {
                    DropdownVisibility = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private string _wo;
        public string WO
        {
            get { return _wo; }
            set { SetProperty(ref _wo, value); }
        }
        /// <summary>
        /// Closes the dropdown overlay and leaves the current selection as it is.
        /// </summary>
        public void CloseDDownListTapped(object obj)
        {
            try
            {
                DropdownVisibility = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private bool _isShiptoEnabled;
        public bool IsShiptoEnabled
        {
            get { return _isShiptoEnabled; }
            set { SetProperty(ref _isShiptoEnabled, value); }
        }
        /// <summary>
        /// Opens the shared dropdown in ship-to mode, listing shiptoDt values so the user's default
        /// store is first. The list is empty until BindShipto has run.
        /// </summary>
        private async void ShipToCommandClicked(object obj)
        {
            try
            {
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                DropdownValueType = DropDownType.ShipTo;
                DropdownVisibility = true;
                ShipToListVisible = false;
                IsShiptoEnabled = true;
                DropdownList = new ObservableCollection<string>(shiptoDt.Values.ToList());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Fills the shared dropdown with type names. Different keys in TypeCollection can carry
        /// the same text, so each text is added only once.
        /// </summary>
        private void TypeCommandClicked(object obj)
        {
            try
            {
                DropdownValueType = DropDownType.Type;
                DropdownVisibility = true;
                DropdownList = new ObservableCollection<string>();
                foreach (var item in TypeCollection)
                {
                    if (!DropdownList.Contains(item.Value))
                    {
                        DropdownList.Add(item.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Temporary "|"-joined list of local attachment paths. storeinDB builds it, uploads it and
        /// empties it. ClearTapped also resets it.
        /// </summary>
        public string AllFilePaths = "";
        /// <summary>
        /// Unit code sent with the entry. It is set alongside UOM in OnDDListSelected, PageLoad and
        /// ClearTapped.
        /// </summary>
        public string SelectedUOMCode = "";
        /// <summary>
        /// Offers camera, photo library or file storage, checks permissions, and routes the result
        /// through LoadPhotoAsync and SaveFilePath, or SaveFilePathsAsync for storage picks.
        /// IsFileAttached is recomputed from the displayed list at the end.
        /// </summary>
        public async void OnAttachFileTapped()
        {
            try
            {
                // "UploadImage" is true while a picker is open and is reset to false when the
                // method ends normally.
                Application.Current.Properties["UploadImage"] = true;
                // At most five attachments in total. Both lists are checked, and a null
                // uploadFileList skips the limit.
                if (uploadFileList == null || (uploadFileList.Count < 5 && FileNameList.Count < 5))
                {
                    string action = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);

                    // The same options object serves both the capture and the pick calls, each
                    // setting its own title.
                    MediaPickerOptions MPickerOptions = new MediaPickerOptions();
                    if (action == AppResources.CapturefromCamera)
                    {
                        // Camera capture needs both camera and photo permission. When both are
                        // missing, only the camera prompt is shown.
                        var CameraPermission = await Permissions.CheckStatusAsync<Permissions.Camera>();
                        var PhotoPermission = await Permissions.CheckStatusAsync<Permissions.Photos>();
                        if (CameraPermission == PermissionStatus.Granted && PhotoPermission == PermissionStatus.Granted)
                        {
                            if (MediaPicker.IsCaptureSupported)
                            {
                                MPickerOptions.Title = AppResources.CapturePhotoofItem;
                                var photo = await MediaPicker.CapturePhotoAsync(MPickerOptions);
                                await LoadPhotoAsync(photo);
                                // AlertShown is cleared for each new attach action, so the
                                // size-limit alert can appear once for this action.
                                AlertShown = false;
                                SaveFilePath();
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.CameraNotAvail, AppResources.Ok);
                                return;
                            }
                        }
                        else if (CameraPermission != PermissionStatus.Granted)
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CameraPermissionAlert, AppResources.Yes, AppResources.Cancel))
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            else
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.CameraAccessDenied);
                        }
                        else if (PhotoPermission != PermissionStatus.Granted)
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel))
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            else
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);
                        }
                    }
                    else if (action == AppResources.PickFromStorage)
                    {
                        // The picker is limited to the types in CustomFileType. Cancelling returns
                        // null, and then nothing is added.
                        var FileList = await FilePicker.PickMultipleAsync(new PickOptions()
                        {
                            PickerTitle = AppResources.PickFile,
                            FileTypes = CustomFileType
                        });

                        if (FileList != null)
                        {
                            var count = FileList.Count();

                            // A single storage pick may hold at most five files. Files beyond the
                            // running total are caught later by the path-length check, not by this
                            // count.
                            if (count <= 5)
                            {
                                AlertShown = false;

                                SaveFilePathsAsync(FileList);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.MaxAttachmentMessage, AppResources.Ok);
                            }
                        }
                    }
                    else if (action == AppResources.PickFromPhotos)
                    {
                        var PhotoPermission = await Permissions.CheckStatusAsync<Permissions.Photos>();

                        if (PhotoPermission == PermissionStatus.Granted)
                        {
                            // This title is literal text, unlike the resource strings used for the
                            // other titles.
                            MPickerOptions.Title = "Pick a photo of the item";
                            var Photo = await MediaPicker.PickPhotoAsync(MPickerOptions);
                            AlertShown = false;
                            // Duplicates are detected by the MD5 of the file content, not by name.
                            // The hash is kept in bytes and stored with the entry in SaveFilePath.
                            using (var md5 = MD5.Create())
                            {
                                using (var stream = File.OpenRead(Photo.FullPath))
                                {
                                    // The hash is stored in the shared bytes property, which
                                    // SaveFilePath copies into the new entry.
                                    bytes = md5.ComputeHash(stream);
                                }
                            }
                            bool IsThere = false;
                            if (uploadFileList != null && uploadFileList.Count > 0)
                            {
                                // Every attached entry that has a hash is compared byte by byte
                                // with the new photo's hash.
                                uploadFileList.ForEach(x =>
                                {
                                    if (x.bytes != null && x.bytes.SequenceEqual(bytes))
                                    {
                                        IsThere = true;
                                    }
                                });
                            }
                            if (!IsThere)
                            {
                                await LoadPhotoAsync(Photo);
                                SaveFilePath();
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.SomeFileAlreadyAttached);
                            }
                        }
                        else
                        {
                            if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel))
                                DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                            else
                                DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.MaxAttachmentMessage, AppResources.Ok);
                }
                Application.Current.Properties["UploadImage"] = false;
                // IsFileAttached follows the displayed list, not uploadFileList.
                IsFileAttached = FileNameList.Count() > 0 ? true : false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Holds the most recently computed MD5 hash. SaveFilePath copies whatever it holds when it
        /// runs, so hashing has to come right before that call.
        /// </summary>
        public byte[] bytes { get; set; }
        /// <summary>
        /// Every accepted attachment, with its hash. It backs the duplicate checks, the five-file
        /// limit and the path-length check, while FileNameList is what the screen shows.
        /// </summary>
        ObservableCollection<FileNameListBO> uploadFileList = new ObservableCollection<FileNameListBO>();

        /// <summary>
        /// Adds the file in FilePath to uploadFileList, checks the combined server path length, and
        /// only then adds it to the displayed FileNameList. An empty or null FilePath, such as
        /// after a cancelled capture, adds nothing.
        /// </summary>
        private async void SaveFilePath()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    uploadFileList.Add(new FileNameListBO
                    {
                        FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1),
                        DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped),
                        FilePath = FilePath,
                        bytes = bytes
                    });
                    if (uploadFileList.Count > 0)
                    {
                        if (!VerifyuploadFileSize(uploadFileList))
                        {
                            //Flags to prevent showing alert repetitively.
                            if (!AlertShown)
                            {
                                AlertShown = true;
                                await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.ExceededFileLimit, AppResources.Ok);
                            }
                            // The entry just added to uploadFileList is rolled back when the size
                            // check fails, so the two lists stay in step. FileNameList never
                            // receives it.
                            uploadFileList.RemoveAt(uploadFileList.Count() - 1);
                            return;
                        }
                        // The displayed entry has no hash. Hashes live only in uploadFileList.
                        FileNameList.Add(new FileNameListBO
                        {
                            FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1),
                            DelFileCmd = new Command<FileNameListBO>(OnRemoveAttachmentTapped),
                            FilePath = FilePath
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalerroroccurredwhilesavingattachments);
                ExceptionHandling.writeExceptionData(string.Format("Exception occurred while saving attachment filepaths: {0}", ex), false);
            }
        }
        /// <summary>
        /// Drops picked files whose content hash matches an attachment already present, then adds
        /// the rest. On iOS each file is first copied into the cache, and elsewhere the picker's
        /// path is used directly.
        /// </summary>
        private async void SaveFilePathsAsync(IEnumerable<FileResult> FileList)
        {
            List<FileResult> TempFile; List<FileResult> TempList = new List<FileResult>();
            try
            {

                // TempFile is the working list. TempList keeps every picked file for the loop and
                // for the count comparison at the end.
                TempFile = FileList.ToList();


                /*Remove the duplicate images being uploaded*/
                TempList.AddRange(TempFile);
                // TempList is a copy, so removing from TempFile inside this loop is allowed. The
                // count difference drives the "already attached" alert below.
                foreach (var file in TempList)
                {
                    using (var md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(file.FullPath))
                        {
                            bytes = md5.ComputeHash(stream);
                        }
                    }
                    if (uploadFileList != null && uploadFileList.Count > 0)
                    {
                        foreach (FileNameListBO x in uploadFileList)
                        {
                            if (x.bytes != null && x.bytes.SequenceEqual(bytes))
                            {
                                // A picked file whose hash equals any attached hash is dropped.
                                // Removing it more than once is harmless because List.Remove
                                // returns false when the item is gone.
                                TempFile.Remove(file);
                            }
                        }
                    }
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    foreach (var file in TempFile)
                    {
                        using (var stream = await file.OpenReadAsync())
                        {
                            int index = uploadFileList == null ? 0 : uploadFileList.Count;

                            // The iOS cache name is the extension in upper case, an underscore,
                            // hhmmss, the attachment count, then the original extension. For
                            // example, "a.pdf" at 03:15:22 with two attachments becomes
                            // "PDF_0315222.pdf".
                            var TempPath = Path.Combine(FileSystem.CacheDirectory,
                            $"{Path.GetExtension(file.FileName).Split('.').Last().ToUpper()}_{DateTime.Now.ToString("hhmmss")}{index}{Path.GetExtension(file.FileName)}");
                            using (var newStream = File.OpenWrite(TempPath))
                                await stream.CopyToAsync(newStream);

                            FilePath = TempPath;

                            SaveFilePath();
                        }
                    }
                }
                else
                {
                    // On other platforms the picker's own full path is stored, with no copy.
                    foreach (var file in TempFile)
                    {
                        FilePath = file.FullPath;
                        SaveFilePath();
                    }
                }

                if (TempList.Count != TempFile.Count)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.SomeFileAlreadyAttached);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalerroroccurredwhilesavingattachments);
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while saving files to temp storage {0}", ex), false);
            }
        }
        /// <summary>
        /// Joins the projected server path of every entry with "|" and reports whether that text
        /// stays under 254 characters. The parameter shadows the FileNameList property, and
        /// SaveFilePath passes uploadFileList.
        /// </summary>
        public bool VerifyuploadFileSize(ObservableCollection<FileNameListBO> FileNameList)
        {
            bool result = false;
            try
            {
                var Pathstring = string.Empty;
                foreach (FileNameListBO filename in FileNameList)
                {
                    string filepath = string.Empty;
                    string strTime = DateTime.Now.ToString("yyMMdd_hhmmss");
                    string onlyfilename = filename.FileName.Split('/').LastOrDefault();
                    // This base folder is used only when the "NonCatalogFilePath" application
                    // property is absent.
                    var Nonpath = "//files.example/temp/";
                    if (Application.Current.Properties.ContainsKey("NonCatalogFilePath"))
                    {
                        // When the application property is present, its text replaces the built-in
                        // base folder for every file in the list.
                        Nonpath = Application.Current.Properties["NonCatalogFilePath"].ToString();
                    }
                    // Each server-side path is the base folder, then a yyMMdd_hhmmss stamp, then
                    // the file name. The same file therefore counts for base length + 13 + name
                    // length.
                    filepath = Nonpath + strTime + filename.FileName;
                    Pathstring += Pathstring.Length == 0 ? "" : "|";
                    Pathstring += filepath;

                    // The check runs after each file is appended, so only the final pass decides
                    // the result: the whole "|"-joined path list must stay under 254 characters.
                    // For example, three paths of 90 characters join to 90*3 + 2 separators = 272,
                    // which fails. An empty list leaves the result false.
                    if (Pathstring.Length < 254)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return result;
        }
        /// <summary>
        /// Asks for confirmation and then removes the attachment from both lists, recomputing
        /// IsFileAttached.
        /// </summary>
        public async void OnRemoveAttachmentTapped(FileNameListBO fileName)
        {
            try
            {
                if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemoveAttachment + "?", AppResources.Yes, AppResources.No))
                {
                    // Attachments are matched by file name in uploadFileList but by instance in
                    // FileNameList.
                    uploadFileList.Remove(uploadFileList.FirstOrDefault(x => x.FileName == fileName.FileName));
                    FileNameList.Remove(fileName);
                    IsFileAttached = FileNameList.Count() > 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        /// <summary>
        /// iOS filters by UTType and Android by MIME type. Both allow PDF and images.
        /// </summary>
        private readonly FilePickerFileType CustomFileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.iOS, new[] { "com.adobe.pdf", "public.image" } },
                    { DevicePlatform.Android, new[] { "application/pdf", "image/jpeg", "image/png", "image/heif", "image/heic" , "image/webp" } },
                });

        public string FilePath = "";
        /// <summary>
        /// Loads the server cart and the unit list for the current user. The home store id, or a
        /// space, is sent as the third-party company id.
        /// </summary>
        public async Task PageLoad()
        {
            try
            {
                // IsPageLoad marks that a load is in progress. Only BindData resets it.
                IsPageLoad = true;
                await progressBar.ShowProgressBar();
                var User = App.Database.GetCurrentUserDetails();
                var homestore = App.Database.GetUserDictionary("HomeStore");
                string homestoreid = "";
                // Either test alone admits any non-blank value, so the condition is true exactly
                // when the value has a non-whitespace character.
                if (homestore != null && (!string.IsNullOrEmpty(homestore.Value) || !string.IsNullOrWhiteSpace(homestore.Value)))
                {
                    homestoreid = homestore.Value;
                }
                else
                {
                    homestoreid = "";
                }
                // Opening the page counts the work order as valid until ClearWOTapped or a failed
                // ValidateWO changes that.
                IsValidWorkOrder = true;
                // Most session flags are fixed "Y" or "N" literals. Only user id, business unit,
                // type, employee, site and database fields come from the stored user. The name is
                // sent as "Last,First".
                var parameters = new
                {
                    Session_USERID = User.UserID,
                    Session_BU = User.BusinessUnit,
                    Session_BUSUNIT = "",
                    Session_USERTYPE = User.UserType,
                    Session_TOKEN = "",
                    Session_SDIEMP = User.Session_SDIEMP,
                    Session_NAME = User.LastName + "," + User.FirstName,
                    Session_USE_CART = "Y",
                    Session_WEBSITEID = User.Session_WEBSITEID,
                    Session_CART_URL = "SDIXZEUS/ShoppingCart.aspx",
                    Session_DB = User.Session_CplusDbSQL,
                    Session_MOBISSUING = User.Session_MobIssuing,
                    Session_ITEMMODE = User.Session_ITEMMODE,
                    Session_SITEPREFIX = User.Session_SITEPREFIX,
                    Session_CARTFAIL = User.Session_CARTFAIL,
                    Session_CART_PERMISSIBLE = "Y",
                    Session_CplusDB = User.Session_CplusDB,
                    Session_SDICAT = User.Session_SDICAT,
                    Session_ODBCTableExists = "N",
                    Session_ASSET_IS_REQUIRED = "N",
                    Session_ENTERPRISE_ID = "N",
                    Session_ISMULTIMANUS = "N",
                    Session_CUSTOMERPRICEFLAG = "N",
                    Session_PUNCHIN = "N",
                    Session_AGENTPUNCHIN = "N",
                    Session_LOCATION = User.UserState,
                    Session_THIRDPARTY_COMP_ID = !string.IsNullOrWhiteSpace(homestoreid) ? homestoreid : " ",
                };
                string APIresponse = await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_Page_Load, parameters, NortaTro.Enums.APIType.SDIAPI);
                // These three literal responses are the helper's failure markers. On any of them
                // nothing is loaded.
                if (APIresponse != "Server Error" && APIresponse != "Internet Error" && APIresponse != "Error")
                {
                    // The server's error_description text is shown in an alert. The method then
                    // goes on to the token check and the parse below.
                    if (APIresponse.Contains("error_description") == true)
                    {
                        if (progressBar != null)
                        {
                            await progressBar.HideProgressBar();
                        }
                        JObject jObject = JsonConvert.DeserializeObject<JObject>(APIresponse);
                        await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(jObject["error_description"]), AppResources.Ok);
                    }
                    // An expired token wipes the local user records and routes absolutely to
                    // login. The rest of the load is skipped.
                    if (APIresponse.Contains("Token Expired") == true)
                    {
                        if (progressBar != null)
                        {
                            await progressBar.HideProgressBar();
                        }
                        App.Database.WipeUserRecords(true, true, false, true);
                        await Shell.Current.GoToAsync($"//{nameof(LoginScreen)}");
                        return;
                    }
                    // The API returns a JSON string whose content is itself JSON. The first
                    // DeserializeObject unwraps it to a string, and the second maps that string to
                    // WalLineItemResponseBO.
                    var cartResponse = JsonConvert.DeserializeObject<WalLineItemResponseBO>((string)JsonConvert.DeserializeObject(APIresponse));
                    var cartItems = new ObservableCollection<WalOrderLineItemsTable>();
                    // A response without CartItems leaves ShowCartItems and OrderStackVisible
                    // unchanged.
                    if (cartResponse.CartItems != null)
                    {
                        cartResponse.CartItems.ForEach(x =>
                        {
                            cartItems.Add(new WalOrderLineItemsTable
                            {
                                ItemID = x?.INV_ITEM_ID,
                                UniqNum = x?.ISA_UNIQ_NBR.ToString(),
                                ImageURL = !string.IsNullOrWhiteSpace(x?.IMAGE_NAME) ? x?.IMAGE_NAME.ToLower().Contains("http") == true ? x?.IMAGE_NAME : "zenrilin_default" : "zenrilin_default",
                                MfgName = x?.MANUFACTURER,
                                MfgPartNo = x?.CLIENT_MFG_PART,
                                ItemDesc = x?.DESCR254,
                                UOM = x?.UNIT_OF_MEASURE,
                                CartTableQTY = Convert.ToDouble(x?.QUANTITY),
                                IsPriority = !string.IsNullOrWhiteSpace(x?.PRIORITY) && x?.PRIORITY.ToLower() == "r" ? true : false,
                                EmployeeID = x?.Session_USERID,
                                RcmdSupplierName = !string.IsNullOrWhiteSpace(x?.ISA_USER_DEFINED_2) ? x?.ISA_USER_DEFINED_2 : " -",
                                SupplierPartNo = !string.IsNullOrWhiteSpace(x?.SUPPLIER_PART_NUM) ? x?.SUPPLIER_PART_NUM : " -",
                                Filepaths = !string.IsNullOrWhiteSpace(x.FILE_PATH) ? x.FILE_PATH.Split('|').Where(f => !string.IsNullOrWhiteSpace(f)).ToList() : new List<string>()
                            });
                        });
                        List<string> Attachments = new List<string>();
                        foreach (WalOrderLineItemsTable item in cartItems)
                        {
                            if (item.Filepaths != null && item.Filepaths.Count() > 0)
                            {
                                foreach (string file in item.Filepaths)
                                {
                                    if (!string.IsNullOrWhiteSpace(file))
                                    {
                                        // Server paths use backslashes. Only the last segment is
                                        // kept, for display.
                                        string filename = file.Split('\\').LastOrDefault();
                                        Attachments.Add(filename);
                                    }
                                }
                                item.Filepaths = Attachments;
                                // A new list is made per item so items do not share the same
                                // Attachments instance.
                                Attachments = new List<string>();
                            }
                        }
                        foreach (WalOrderLineItemsTable item in cartItems)
                        {
                            // Each pass overwrites AttachFileVisible, so the value left after the
                            // loop follows the last cart item only.
                            if (item.Filepaths != null && item.Filepaths.Count > 0)
                            {
                                AttachFileVisible = true;
                            }
                            else
                            {
                                AttachFileVisible = false;
                            }
                        }
                        if (cartItems != null && cartItems.Count() > 0)
                        {
                            // The cart is replaced only when at least one item came back.
                            ShowCartItems = cartItems;
                            OrderStackVisible = true;
                        }
                    }
                    // UOMList is appended to without being cleared, so each load adds the returned
                    // units after any already present.
                    if (cartResponse.UOM != null)
                    {
                        cartResponse.UOM.ForEach(item =>
                        {
                            UOMList.Add(new UOMData { UOMString = item.UNIT_OF_MEASURE, Desc = item.DESCR });
                        });
                    }
                    // "EA" is the preferred default unit. Its index is kept so ClearTapped can
                    // restore it.
                    var EA = UOMList.Where(x => x.UOMString.Equals("EA")).FirstOrDefault();
                    if (EA != null)
                    {
                        ContainsEA = true;
                        EAIndex = UOMList.IndexOf(EA);
                        UOM = UOMList[EAIndex].Desc;
                        SelectedUOMCode = UOMList[EAIndex].UOMString;
                        return;
                    }
                    else
                    {
                        // With no EA, the first unit becomes the default. An empty UOM list throws
                        // here and the catch logs it.
                        UOM = UOMList[0].Desc;
                        SelectedUOMCode = UOMList[0].UOMString;
                    }
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    await progressBar.HideProgressBar();
                }
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public bool AlertShown { get; set; }
        public bool IsValidWorkOrder;
        public int CameraPicOrder;
        public bool ContainsEA;
        public int EAIndex;
        public bool IsFavPage;
        /// <summary>
        /// Validates the form and saves it. On failure it chooses one message in a fixed order:
        /// decimal or numeric problem, then zero or negative, then missing fields. The flags
        /// Validate sets decide which message appears.
        /// </summary>
        private async void SaveTapped(object obj)
        {
            if (await Validate())
            {
                storeinDB();
            }
            else if (IsDecimal)
            {
                // The quantity is all digits yet failed int parsing, so it is too large: numeric
                // message. Anything else, such as a decimal point or a sign, gets the decimal
                // message.
                if (!IsNumericOnly(Quantity))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.NumericValidText);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.DecimalInValidText);
                }
            }
            else if (ZeroOrLesser)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.FillRequiredFileds);
            }
        }
        /// <summary>
        /// Uploads any attachments, posts the entry, clears the form, and rebuilds the cart from
        /// the server's reply. The attachment upload must finish first, because its returned path
        /// list becomes the request's filePath.
        /// </summary>
        public async void storeinDB()
        {
            try
            {
                // Attachment paths are joined with "|" and the leading separator is stripped. For
                // example, a and b become "a|b".
                foreach (FileNameListBO file in FileNameList)
                {
                    AllFilePaths = AllFilePaths + "|" + file.FilePath;
                }
                if (!string.IsNullOrWhiteSpace(AllFilePaths))
                {
                    AllFilePaths = AllFilePaths.Substring(1);
                }
                string uploadedfilepath = "";
                if (!string.IsNullOrWhiteSpace(AllFilePaths))
                {
                    await progressBar.ShowProgressBar();
                    // Files are uploaded first, and the returned server path list is what goes in
                    // the request. With no attachments, filePath is sent as a space.
                    uploadedfilepath = await AppShellViewModel.SaveAttachment(AllFilePaths, "");
                    AllFilePaths = "";
                    await progressBar.HideProgressBar();
                }
                // Text fields are trimmed at both ends. The quantity is sent as typed, having
                // already passed Validate. Supplier fields equal to the " -" placeholder are sent
                // as a single space.
                var request = new AddNonCatalogEntryBO
                {
                    txtDesc = Description.TrimStart().TrimEnd(),
                    txtMfgName = MFGName.TrimStart().TrimEnd(),
                    txtMfgPartNum = MFGNumber.TrimStart().TrimEnd(),
                    DropUOM = SelectedUOMCode,
                    txtQty = Quantity,
                    Session_USERID = APPConstants.UserID,
                    Session_BUSUNIT = APPConstants.BU,
                    txtSuppPartNum = !string.IsNullOrWhiteSpace(SupplierPartNumber) ? SupplierPartNumber == " -" ? " " : SupplierPartNumber : " ",
                    IsSrcNonCatalog = false,
                    txtSupplier = !string.IsNullOrWhiteSpace(RcmdSupplier) ? RcmdSupplier == " -" ? " " : RcmdSupplier : " ",
                    filePath = !string.IsNullOrWhiteSpace(uploadedfilepath) ? uploadedfilepath : " ",
                };
                // The form and both attachment lists are cleared before the save call, so a failed
                // save does not keep the entered values.
                MFGName = "";
                MFGNumber = "";
                RcmdSupplier = "";
                SupplierPartNumber = "";
                Description = "";
                Quantity = "";
                FileNameList = new ObservableCollection<FileNameListBO>();
                uploadFileList = new ObservableCollection<FileNameListBO>();
                await progressBar.ShowProgressBar();
                var response = await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_SaveNonCatalogEntry, request, APIType.SDIAPI);

                await progressBar.HideProgressBar();
                // As in PageLoad, the error text is shown and the method continues to the token
                // check and the parse.
                if (response.Contains("error_description") == true)
                {
                    if (progressBar != null)
                    {
                        await progressBar.HideProgressBar();
                    }
                    JObject jObject = JsonConvert.DeserializeObject<JObject>(response);
                    await Shell.Current.DisplayAlert(AppResources.LoadingFailed, Convert.ToString(jObject["error_description"]), AppResources.Ok);
                }
                if (response.Contains("Token Expired") == true)
                {
                    if (progressBar != null)
                    {
                        await progressBar.HideProgressBar();
                    }
                    App.Database.WipeUserRecords(true, true, false, true);
                    await Shell.Current.GoToAsync($"//{nameof(LoginScreen)}");
                    // This alert is shown on the token-expired path before returning.
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.LoginTokenExpired);
                    return;
                }
                // The reply is unwrapped the same way as in PageLoad. This mapping fills no
                // supplier, part number or file fields, so rows rebuilt here carry their defaults.
                var cartResponse = JsonConvert.DeserializeObject<WalLineItemResponseBO>((string)JsonConvert.DeserializeObject(response));
                if (cartResponse.CartItems != null)
                {
                    var cartItems = new ObservableCollection<WalOrderLineItemsTable>();
                    cartResponse.CartItems.ForEach(x =>
                    {
                        cartItems.Add(new WalOrderLineItemsTable
                        {
                            ItemID = x?.INV_ITEM_ID,
                            UniqNum = x?.ISA_UNIQ_NBR.ToString(),
                            ImageURL = !string.IsNullOrWhiteSpace(x?.IMAGE_NAME) ? x?.IMAGE_NAME.ToLower().Contains("http") == true ? x?.IMAGE_NAME : "zenrilin_default" : "zenrilin_default",
                            MfgName = x?.MANUFACTURER,
                            MfgPartNo = x?.CLIENT_MFG_PART,
                            ItemDesc = x?.DESCR254,
                            UOM = x?.UNIT_OF_MEASURE,
                            CartTableQTY = Convert.ToDouble(x?.QUANTITY),
                            IsPriority = !string.IsNullOrWhiteSpace(x?.PRIORITY) && x?.PRIORITY.ToLower() == "r" ? true : false,
                            EmployeeID = x?.Session_USERID,
                        });
                    });
                    if (cartItems != null && cartItems.Count() > 0)
                    {
                        // The success alert appears only when the reply contains at least one cart
                        // item.
                        DependencyService.Get<IMessage>().ShortAlert("Item added successfully");
                        ShowCartItems = cartItems;
                        OrderStackVisible = true;
                    }
                }
                // The order section is shown after any save that did not throw, even when no cart
                // items came back.
                OrderStackVisible = true;
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Returns true only when all four fields are filled and the quantity is a positive Int32.
        /// Otherwise it sets the flags SaveTapped reads.
        /// </summary>
        private async Task<bool> Validate()
        {

            int i;
            if (!string.IsNullOrWhiteSpace(MFGNumber) && !string.IsNullOrWhiteSpace(Description) && !string.IsNullOrWhiteSpace(Quantity) && !string.IsNullOrWhiteSpace(MFGName))
            {
                // int.TryParse rejects decimals and anything outside the Int32 range. "2.5" and
                // "99999999999" both set IsDecimal. SaveTapped then tells them apart with
                // IsNumericOnly.
                if (!int.TryParse(Quantity, out i))
                {
                    IsDecimal = true;
                    return false;
                }
                else if (Convert.ToInt64(Quantity) <= 0)
                {
                    ZeroOrLesser = true;
                    IsDecimal = false;
                    return false;
                }
                else
                {
                    MFGNumError = false;
                    DescError = false;
                    QtyError = false;
                    MFGNameError = false;
                    IsDecimal = false;
                    ZeroOrLesser = false;
                    return true;
                }
            }
            else
            {
                // Missing fields clear IsDecimal, and the quantity checks below clear
                // ZeroOrLesser, so SaveTapped falls through to the required-fields message.
                // Example: MFGName blank and Quantity "3" gives MFGNameError true, QtyError false
                // and no other flag.
                IsDecimal = false;
                bool SetError = false;
                if (string.IsNullOrEmpty(MFGNumber) || string.IsNullOrWhiteSpace(MFGNumber))
                {
                    MFGNumError = true;
                    if (!SetError)
                        SetError = true;
                }
                else { MFGNumError = false; }

                if (string.IsNullOrEmpty(MFGName) || string.IsNullOrWhiteSpace(MFGName))
                {
                    MFGNameError = true;
                    if (!SetError)
                        SetError = true;
                }
                else { MFGNameError = false; }

                if (string.IsNullOrEmpty(Description) || string.IsNullOrWhiteSpace(Description))
                {
                    DescError = true;
                    if (!SetError)
                        SetError = true;
                }
                else { DescError = false; }

                if (string.IsNullOrEmpty(Quantity) || string.IsNullOrWhiteSpace(Quantity))
                {
                    QtyError = true;
                    ZeroOrLesser = false;
                    if (!SetError)
                        SetError = true;
                }
                else { QtyError = false; ZeroOrLesser = false; }

            }
            // Every path that does not return true above ends here. The per-field error flags tell
            // the view which inputs are blank.
            return false;
        }

        /// <summary>
        /// Checks each character of the quantity text.
        /// </summary>
        private bool IsNumericOnly(string str)
        {
            foreach (var item in str)
            {
                // Only the characters '0' to '9' (codes 48–57) count. An empty string returns
                // true.
                if (item < 48 || item > 57)
                {
                    return false;
                }
            }
            return true;
        }
        #region CMD to show history
        /// <summary>
        /// Shows the history popup for the work order held in WO.
        /// </summary>
        public async void HistoryBtntoCommandClicked()
        {
            try
            {
                await WorkOrderHelper.showhistoryPopup(WO);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Increase/Decrease Qty in CartItems List
        /// <summary>
        /// Adds one to the line quantity and sends the new value as its text form, for example 4
        /// becomes "5", with fldToUpdate "QUANTITY".
        /// </summary>
        public async void IncrementQtyTapped(WalOrderLineItemsTable obj)
        {
            try
            {
                // The quantity is capped at 99999. A tap at the cap does nothing and sends no
                // call.
                if (obj.CartTableQTY + 1 <= 99999)
                {
                    // The local quantity changes before the server call, and the response is not
                    // inspected.
                    obj.CartTableQTY = obj.CartTableQTY + 1;
                    await progressBar.ShowProgressBar();
                    // The user is re-read for each tap, so the update carries the current business
                    // unit and website id.
                    var user = App.Database.GetCurrentUserDetails();
                    var updatedetails = new updateLineItemDetailsBO
                    {
                        userID = user.UserID,
                        userBU = user.BusinessUnit,
                        Session_WEBSITEID = user.Session_WEBSITEID,
                        fldToUpdate = "QUANTITY",
                        ItemID = obj.ItemID,
                        LineNum = obj.UniqNum,
                        newValue = obj.CartTableQTY.ToString(),
                    };
                    await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_UpdateLineLevelItem, updatedetails, APIType.GARDETRASecure);
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Subtracts one and sends the new value through the same line-level update as the
        /// increment.
        /// </summary>
        public async void DecrementQtyTapped(WalOrderLineItemsTable obj)
        {
            try
            {
                // The decrement stops at 1. A quantity of 1 is never sent as 0.
                if (obj.CartTableQTY - 1 != 0)
                {
                    obj.CartTableQTY = obj.CartTableQTY - 1;
                    await progressBar.ShowProgressBar();
                    var user = App.Database.GetCurrentUserDetails();
                    var updatedetails = new updateLineItemDetailsBO
                    {
                        userID = user.UserID,
                        userBU = user.BusinessUnit,
                        Session_WEBSITEID = user.Session_WEBSITEID,
                        fldToUpdate = "QUANTITY",
                        ItemID = obj.ItemID,
                        LineNum = obj.UniqNum,
                        newValue = obj.CartTableQTY.ToString()
                    };
                    await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_UpdateLineLevelItem, updatedetails, APIType.GARDETRASecure);
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }
        #endregion
        #region Item Priority 
        /// <summary>
        /// Flips the line's priority and sends the new value with fldToUpdate "PRIORITY".
        /// </summary>
        public async void ItemPriortyTapped(WalOrderLineItemsTable obj)
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Priority is toggled locally first. It is sent as "R" when on and a single space
                // when off, matching the "r" test used when loading the cart.
                obj.IsPriority = !obj.IsPriority;
                var user = App.Database.GetCurrentUserDetails();

                var updatedetails = new updateLineItemDetailsBO
                {
                    userID = user.UserID,
                    userBU = user.BusinessUnit,
                    Session_WEBSITEID = user.Session_WEBSITEID,
                    fldToUpdate = "PRIORITY",
                    ItemID = obj.ItemID,
                    LineNum = obj.UniqNum,
                    newValue = obj.IsPriority ? "R" : " "
                };

                await APIHelper.CallAPIAsync(moduleNames.JalvaviaNonCatalog, methodNames.JalvaviaNonCatalog_UpdateLineLevelItem, updatedetails, APIType.GARDETRASecure);
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Order Priority
        /// <summary>
        /// The toggle is kept both in the OrderPriority flag the view binds to and on the current
        /// order object that PlaceOrder sends.
        /// </summary>
        public void OrderPriorityTapped()
        {
            try
            {
                OrderPriority = !OrderPriority;
                CurrentOrderDetails.IsPriority = OrderPriority;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Clear work order
        /// <summary>
        /// Resets the screen to an unvalidated work order. The read-only lock, history button and
        /// ship-to editing are turned off until ValidateWO succeeds again.
        /// </summary>
        public async void ClearWOTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Clearing the work order removes its local header, parts, Trade and Category, and
                // blanks the ship-to, so a new work order must be validated before submitting.
                WO = string.Empty;
                App.Database.clearOrderHeaderTable();
                App.Database.DeleteTable<WOPartsTable>();
                App.Database.RemoveUserDictionary("Trade");
                App.Database.RemoveUserDictionary("Category");
                WorkOrderErrFieldVisible = false;
                WorkOrderErrorVisible = false;
                IsWorkOrderReadOnly = false;
                ShowHistoryBTnVisible = false;
                IsShiptoEnabled = false;
                IsValidWorkOrder = false;
                // ShipTo is blanked outright. The display name is blanked only when it has text.
                CurrentOrderDetails.ShipTo = "";
                if (!string.IsNullOrEmpty(CurrentOrderDetails.ShipToDisplayName))
                {
                    CurrentOrderDetails.ShipToDisplayName = "";
                }
                ShipToErrorVisible = false;
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Workordercleared);
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion
        /// <summary>
        /// Builds the ship-to choices for wo_country from the local table, orders them with the
        /// user's default first, and picks a default ship-to by a fixed precedence.
        /// CurrentOrderDetails is then replaced with the result.
        /// </summary>
        public void BindShipto()
        {
            try
            {
                Dictionary<string, string> shiptoDic = new Dictionary<string, string>();
                var shiptoTable = App.Database.GetShiptoTable();
                // The header provides the work order store coordinates each distance is measured
                // from.
                var orderheader = App.Database.GetOrderHeader();



                foreach (var item in shiptoTable)
                {
                    // Only stores in the work order's country are listed. wo_country defaults to
                    // "USA" when the header has none.
                    if (item.COUNTRY == wo_country)
                    {
                        // The key is CUSTID and the text shown is "LOCNAME ~ distance Miles" with
                        // two decimals, for example "Store A ~ 12.35 Miles". The distance is
                        // measured from the work order store coordinates. A repeated CUSTID makes
                        // Add throw, and the catch below ends the method.
                        shiptoDic.Add(item.CUSTID, item.LOCNAME + " ~ " + string.Format("{0:F2}", Xamarin.Essentials.Location.CalculateDistance(orderheader.WO_Store_Lat, orderheader.WO_Store_Lon, item.LATITUDE, item.LONGITUDE, Xamarin.Essentials.DistanceUnits.Miles)) + " Miles");
                    }
                }
                // shiptoDt is rebuilt below from ShipToCollection, with the user's default listed first.
                shiptoDt = new Dictionary<string, string>();

                // The view model's collection is replaced by the newly built dictionary.
                ShipToCollection = shiptoDic;
                // Ship-to is editable only while the work order is read-only, that is, validated.
                IsShiptoEnabled = IsWorkOrderReadOnly;
                if (ShipToCollection.Count > 0)
                {
                    ShiptoDefault = App.Database.GetCurrentUserDetails().ShiptoVal;
                    if (!string.IsNullOrWhiteSpace(ShiptoDefault) && ShipToCollection.Where(z => z.Value == ShiptoDefault).Count() > 0)
                    {
                        // The user's default entry goes into shiptoDt first, so it heads the
                        // dropdown.
                        shiptoDt.Add(ShipToCollection.FirstOrDefault(z => z.Value == ShiptoDefault).Key, ShipToCollection.FirstOrDefault(z => z.Value == ShiptoDefault).Value);
                    }
                    ShipToCollection.ForEach(item =>
                    {
                        // Entries are skipped by display text. A store whose text repeats under a
                        // different key is not listed a second time.
                        if (!shiptoDt.Values.Contains(item.Value))
                        {
                            shiptoDt.Add(item.Key, item.Value);
                        }
                    });
                    var userHomeStore = App.Database.GetUserDictionary("HomeStore");
                    var orderdetails = App.Database.GetOrderHeader();
                    var updatedDetails = new OrderDetailsBO();
                    // Ship-to default precedence: saved ship-to, then the user's default value
                    // when it is listed, then the user default flag, then the header ship-to, then
                    // the home store. The first match wins.
                    if (!string.IsNullOrWhiteSpace(orderdetails.Shipto_Saved))
                    {
                        updatedDetails.ShipTo = orderdetails.Shipto_Saved;
                        updatedDetails.ShipToDisplayName = ShipToCollection.FirstOrDefault(x => x.Key == orderdetails.Shipto_Saved).Value;
                    }
                    else if (ShipToCollection.Where(x => x.Value == ShiptoDefault).Count() > 0)
                    {
                        // When the user's default store is in the list, the field is locked to it.
                        IsShiptoEnabled = false;
                        // This branch sets only the display name and leaves ShipTo empty.
                        // CheckAndPlaceOrder later fills ShipTo by matching this text in
                        // ShipToCollection.
                        updatedDetails.ShipToDisplayName = ShipToCollection.FirstOrDefault(x => x.Value == ShiptoDefault).Value;
                    }
                    else if (App.Database.GetCurrentUserDetails().IsDefaultShipto && !String.IsNullOrWhiteSpace(ShiptoDefault))
                    {
                        // The key is looked up among the country's ship-to records, and the text
                        // is then taken from ShipToCollection by that key.
                        Dictionary<string, string> ShipTolist = App.Database.GetShipToRecords(wo_country);
                        updatedDetails.ShipTo = ShipTolist.FirstOrDefault(x => x.Value == ShiptoDefault).Key;
                        updatedDetails.ShipToDisplayName = (ShipToCollection.FirstOrDefault(x => x.Key == updatedDetails.ShipTo).Value);
                    }
                    else if (orderdetails != null && !string.IsNullOrWhiteSpace(orderdetails.ShipTo))
                    {
                        updatedDetails.ShipTo = orderdetails.ShipTo;
                        updatedDetails.ShipToDisplayName = ShipToCollection.FirstOrDefault(x => x.Key == orderdetails.ShipTo).Value;
                    }
                    else if (!string.IsNullOrWhiteSpace(userHomeStore?.Key) && !string.IsNullOrWhiteSpace(userHomeStore.Value))
                    {
                        updatedDetails.ShipTo = userHomeStore.Key;
                        // The home store's key is used as the ship-to. Its text is found only if
                        // that store is in the country list.
                        updatedDetails.ShipToDisplayName = ShipToCollection.FirstOrDefault(x => x.Key == userHomeStore.Key).Value;
                    }
                    // CurrentOrderDetails is replaced wholesale, so only the machine number is
                    // carried over from the previous object.
                    updatedDetails.MachineNo = CurrentOrderDetails.MachineNo;
                    CurrentOrderDetails = updatedDetails;
                    // The list height resets to zero, so the ship-to list starts collapsed after
                    // each rebinding.
                    ShipToListHeight = 0;
                }
                else
                {
                    // With no stores for this country the user gets a long alert, and
                    // CurrentOrderDetails is left as it was.
                    DependencyService.Get<IMessage>().LongAlert(AppResources.ShipToDetails);
                }
                // The screen is told to refresh its search list whether or not any store was
                // found.
                SCScreen.updateSearchList();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Validates a typed work order, then loads its country, NTE and ship-to options and shows
        /// its history popup.
        /// </summary>
        public async void ValidateWO(string WorkOrder)
        {
            try
            {
                // The typed value becomes WO before validation, so WO keeps it even when the check
                // fails.
                WO = WorkOrder;
                WorkOrderErrFieldVisible = false;
                ShipToErrorVisible = false;
                string thirdpartycompanyid = string.Empty; IsValidWorkOrder = true;
                if (App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID == "0")
                {
                    thirdpartycompanyid = string.Empty;
                }
                // The value read here always overwrites the empty string set for "0" above.
                thirdpartycompanyid = App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID;
                // The check passes WO and true. On success the header is read back from the local
                // database below.
                if (await WorkOrderHelper.CheckWorkOrder(WO, true))
                {
                    // The header steps below follow BindData: machine number, country, NTE, then
                    // ship-to binding.
                    var orderheader = App.Database.GetOrderHeader();

                    WorkOrderErrorVisible = false;
                    int thirdPartyId;
                    // A numeric third-party id of 100 or more combined with WO_Type "elroto"
                    // (compared without case) is rejected with the work order error.
                    if (int.TryParse(thirdpartycompanyid, out thirdPartyId) && thirdPartyId >= 100 && orderheader.WO_Type.ToLower() == "elroto")
                    {
                        WorkOrderErrorVisible = true;
                        return;
                    }
                    var shiptotable = App.Database.GetShiptoTable();
                    AssetDetailsTable assetheader = App.Database.GetAssetDetails();
                    if (assetheader != null && !string.IsNullOrEmpty(assetheader.AssetID))
                    {
                        CurrentOrderDetails.MachineNo = assetheader.AssetID;
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(orderheader.MachineNo))
                        {
                            CurrentOrderDetails.MachineNo = orderheader.MachineNo;
                        }
                    }
                    var shipToStore = App.Database.GetShipToRecords("");
                    // The history popup is shown only when the validated header has a ship-to.
                    // Otherwise none of the country, NTE or ship-to steps run.
                    if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo))
                    {
                        store = shipToStore.FirstOrDefault(x => x.Key == orderheader.ShipTo).Value;
                        IsWorkOrderReadOnly = true;
                        if (string.IsNullOrWhiteSpace(orderheader.Wo_Country))
                        {
                            wo_country = "USA";
                        }
                        else
                        {
                            wo_country = orderheader.Wo_Country;
                        }
                        NTE = !string.IsNullOrWhiteSpace(orderheader.NTE) ? orderheader.NTE : " ";
                        SupplierNotSame = SupplierIDNotSame && SupplierNameNotSame;
                        WorkOrderErrorVisible = false;
                        BindShipto();
                        WorkOrderErrorVisible = false;
                        WorkOrderErrFieldVisible = false;
                        ShowHistoryBTnVisible = true;
                        IsWorkOrderReadOnly = true;
                        await progressBar.HideProgressBar();
                        await WorkOrderHelper.showhistoryPopup(WorkOrder);
                    }
                }
                else
                {
                    // A failed check shows the field-level error and hides the general work order
                    // error.
                    await progressBar.HideProgressBar();
                    WorkOrderErrorVisible = false;
                    WorkOrderErrFieldVisible = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData($"Exception occured while validating WO in shopping cart {ex}", false);
            }

        }
        /// <summary>
        /// Returns whether the given store lies within 100 miles of the work order store.
        /// </summary>
        public bool CheckDistance(string storeid)
        {
            ShipToTableList = App.Database.GetShiptoTable();
            // When no row has this CUSTID and the work order store has coordinates, First throws.
            // DropDownListTapped's catch then logs it and the selection is not applied.
            var shipto = ShipToTableList.Where(x => x.CUSTID == storeid);
            var workorder = App.Database.GetOrderHeader();
            // Zero latitude or longitude is treated as unknown location, and any store is
            // accepted.
            if (workorder.WO_Store_Lat != 0.0 && workorder.WO_Store_Lon != 0.0)
            {
                // The distance runs from the chosen store to the work order store, in miles.
                var distance = Location.CalculateDistance(shipto.First().LATITUDE, shipto.First().LONGITUDE, workorder.WO_Store_Lat, workorder.WO_Store_Lon, DistanceUnits.Miles);
                // A store within 100 miles of the work order store is accepted at once. A farther
                // one needs the user's confirmation in DropDownListTapped.
                if (distance <= 100)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Resets the entry form, its error flags and both attachment lists, and restores the
        /// default unit: EA when PageLoad found it, otherwise the first unit. An empty unit list
        /// throws on that step, and the catch logs it, leaving IsFileAttached unchanged.
        /// </summary>
        public void ClearTapped()
        {
            try
            {
                MFGName = "";
                MFGNumber = "";
                RcmdSupplier = "";
                SupplierPartNumber = "";
                Description = "";
                Quantity = "";
                MFGNameError = false;
                MFGNumError = false;
                DescError = false;
                QtyError = false;
                PriceError = true;
                PriceEmptyError = false;
                VendorError = false;
                InvalidVendorError = false;
                SupplierPartNoError = false;
                AllFilePaths = "";
                // Fresh collections replace both attachment lists, so the displayed list and the
                // hash list empty together.
                FileNameList = new ObservableCollection<FileNameListBO>();
                uploadFileList = new ObservableCollection<FileNameListBO>();
                if (ContainsEA)
                {
                    UOM = UOMList[EAIndex].Desc;
                    SelectedUOMCode = UOMList[EAIndex].UOMString;
                }
                else
                {
                    UOM = UOMList[0].Desc;
                    SelectedUOMCode = UOMList[0].UOMString;
                }
                IsFileAttached = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
