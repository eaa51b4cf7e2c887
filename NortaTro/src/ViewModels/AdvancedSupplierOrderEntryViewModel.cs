/*
 * Drives a supplier purchase-order screen around one work order. It loads vendors and existing POs
 * from the order-entry API, lets the user filter POs by picking a vendor, and creates a new PO for
 * the chosen vendor. CheckWorkOrder validates the entered work order and then calls BindData,
 * which fills VendorList, the PO list and the stored page-load response. The dropdown is built
 * from VendorList, and picking an entry refetches POs for that vendor. PO creation reads vendor
 * IDs from the stored page-load response, so it depends on BindData having loaded it first. Every
 * API call shares one progress bar, and each handler catches and logs its own exceptions.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

namespace NortaTro.ViewModels
{
    public class AdvancedSupplierOrderEntryViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts true but is overwritten in the constructor from the local database, so this
        /// initializer has no lasting effect.
        /// </summary>
        public bool IsFavPage = true;
        private string _heartIcon;
        /// <summary>
        /// Raw work order read by CheckWorkOrder and the history popup; unlike WorkOrder it raises
        /// no change notification. A null value sends the user home, while blank text asks again.
        /// </summary>
        public string WO;
        public ICommand ClearWOCmd { get; set; }
        public ICommand HistoryBtnCmd { get; set; }
        private ICommand _DropDownCmd;
        private ICommand _CloseDDownListCmd;
        private ICommand _DropdownlistSelcmd;
        private ICommand _CopyToClipboardTapped;
        private ICommand _POCopyToClipboardTapped;
        private ICommand _ShowPOCommand;

        private bool _DDownVisible = false;
        private bool _BtnVisible = false;
        private string _WorkOrder;
        public string PO_ID;
        /// <summary>
        /// Kept from the last successful BindData; createPOTapped looks up vendor IDs here, not in
        /// VendorList.
        /// </summary>
        public OrderEntryPLResponseBO orderEntryPLResponseBO;
        /// <summary>
        /// Replaced by a new empty collection on each BindData, then filled only when the page-load
        /// message reports success; both the dropdown names and the vendor-ID lookup on selection
        /// read from it.
        /// </summary>
        private ObservableCollection<VendorDetailsBO> VendorList;
        private ObservableCollection<PODetailsBO> _AdvancedSupplierOrderList;
        private ObservableCollection<string> _ddList;
        private string _VendorName;
        private bool _NoRecordView = false;
        private string _poid;
        private bool _ShowHistoryBTnVisible = false;

        public bool ShowHistoryBTnVisible
        {
            get
            {
                return _ShowHistoryBTnVisible;
            }
            set
            {
                SetProperty(ref _ShowHistoryBTnVisible, value);
            }
        }
        public ICommand FavPageCmd { get; set; }
        public string HeartIcon
        {
            get
            {
                return _heartIcon;
            }
            set
            {
                SetProperty(ref _heartIcon, value);
            }
        }

        public string WorkOrder
        {
            get
            {
                return _WorkOrder;
            }
            set
            {
                SetProperty(ref _WorkOrder, value);
            }
        }


        public bool NoRecordView
        {
            get
            {
                return _NoRecordView;
            }
            set
            {
                SetProperty(ref _NoRecordView, value);
            }
        }


        public ICommand DropDownCmd
        {
            get
            {
                return _DropDownCmd;

            }
            set
            {
                SetProperty(ref _DropDownCmd, value);

            }
        }

        public ICommand ShowPOCommand
        {
            get
            {
                return _ShowPOCommand;
            }
            set
            {
                SetProperty(ref _ShowPOCommand, value);
            }
        }

        public ICommand CopyToClipboardTapped
        {
            get
            {
                return _CopyToClipboardTapped;
            }
            set
            {
                SetProperty(ref _CopyToClipboardTapped, value);
            }
        }

        public ICommand POCopyToClipboardTapped
        {
            get
            {
                return _POCopyToClipboardTapped;
            }
            set
            {
                SetProperty(ref _POCopyToClipboardTapped, value);
            }
        }
        public ICommand CloseDropDownCmd
        {
            get
            {
                return _CloseDDownListCmd;

            }
            set
            {
                SetProperty(ref _CloseDDownListCmd, value);

            }
        }


        public ICommand DropDownListSelCmd
        {
            get
            {
                return _DropdownlistSelcmd;

            }
            set
            {
                SetProperty(ref _DropdownlistSelcmd, value);

            }
        }

        public bool DDownVisible
        {
            get
            {
                return _DDownVisible;
            }
            set
            {
                SetProperty(ref _DDownVisible, value);
            }
        }

        public string VendorName
        {
            get
            {
                return _VendorName;

            }
            set
            {
                SetProperty(ref _VendorName, value);


            }
        }

        public bool BtnVisible
        {
            get
            {
                return _BtnVisible;

            }
            set
            {
                SetProperty(ref _BtnVisible, value);


            }
        }

        public ObservableCollection<string> DDList
        {
            get
            {
                return _ddList;
            }
            set
            {
                SetProperty(ref _ddList, value);
            }
        }

        public ObservableCollection<PODetailsBO> AdvancedSupplierOrderList
        {
            get
            {
                return _AdvancedSupplierOrderList;
            }
            set
            {
                SetProperty(ref _AdvancedSupplierOrderList, value);
            }
        }

        public string POID
        {
            get
            {
                return _poid;

            }
            set
            {
                SetProperty(ref _poid, value);
            }
        }
        private string _selectedDDItem;
        public string SelectedDDItem
        {
            get
            {
                return _selectedDDItem;
            }
            set
            {
                // The setter works as a one-shot trigger: a non-null value runs the selection
                // command, then the field is reset to null and change is raised so the same vendor
                // can be picked again. The reset itself does not re-run the command because null
                // returns early.
                _selectedDDItem = value;
                if (_selectedDDItem == null) return;
                DropDownListSelCmd.Execute(_selectedDDItem);
                _selectedDDItem = null;
                OnPropertyChanged("SelectedDDItem");
            }
        }

        public NortaTro.PopupScreens.WO_Popup wopopup { get; set; }

        /// <summary>
        /// One shared progress overlay is used by every API call in this view model, so show and
        /// hide calls must stay paired on all paths.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();

        public AdvancedSupplierOrderEntryViewModel()
        {
            try
            {
                IsFavPage = true;
                VendorList = new ObservableCollection<VendorDetailsBO>();
                FavPageCmd = new Command(OnFavPageTapped);
                // The stored favourite state decides the initial heart icon on the next line.
                IsFavPage = App.Database.IsFavPage("AdvancedSupplierOrderEntry");
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                DDownVisible = false;
                BtnVisible = false;
                ShowHistoryBTnVisible = false;
                NoRecordView = false;
                AdvancedSupplierOrderList = new ObservableCollection<PODetailsBO>();
                DropDownCmd = new Command<object>(DropDownTapped);
                ShowPOCommand = new Command(createPOTapped);
                ClearWOCmd = new Command(ClearWorkOrderTapped);
                DropDownListSelCmd = new Command<string>(DropDownListSelTapped);
                CopyToClipboardTapped = new Command(OnCopyToClipboardTappedAsync);
                HistoryBtnCmd = new Command(HistoryBtntoCommandClicked);
                POCopyToClipboardTapped = new Command<object>(OnPOCopyToClipboardTappedAsync);
                CloseDropDownCmd = new Command<object>(CloseDropDownTapped);
                // This app-wide flag is reset to "false" whenever this view model is constructed;
                // AskForWorkOrder shows the work-order popup only while the flag reads exactly
                // "false".
                Application.Current.Properties["WO_Popup_Shown"] = "false";

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the work order history popup.
        /// </summary>
        public async void HistoryBtntoCommandClicked()
        {
            try
            {
                await WorkOrderHelper.showhistoryPopup(WO);
            }

            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        ///WorkOrder Clearing for the current usre.
        /// </summary>
        public async void ClearWorkOrderTapped()
        {
            try
            {
                // Clearing runs in order: reset the pickup-supplier preference, delete the server
                // cart, clear the local cart and the Trade and Category dictionaries, then reset
                // the screen and prompt for a new work order.
                Preferences.Set(@"IspickupSupplier", PreferenceState.NotSelected.ToString());
                await ShoppingCartPageLoadUtility.DeleteUserCart(progressBar);
                App.Database.ClearShoppingCart(true);
                App.Database.RemoveUserDictionary("Trade"); App.Database.RemoveUserDictionary("Category");
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Workordercleared);//Toast
                WorkOrder = "";
                ShowHistoryBTnVisible = false;
                // Reopening the prompt lets the user enter a replacement work order right after
                // clearing.
                await AskForWorkOrder();

            }
            catch (Exception E)
            {
                ExceptionHandling.writeExceptionData(E.ToString());
            }
        }
        public async void OnFavPageTapped()
        {
            try
            {
                // The helper receives the current favourite state and returns the new one; the
                // heart icon is then derived from that result.
                IsFavPage = await new FavoritesHelper().HandleFavPageChange(IsFavPage, "Advanced Supplier Order Entry",
                                                    "Advanced Supplier Order Entry",
                                                    "AdvancedSupplierOrderEntry",
                                                    "/AdvancedSupplierOrderEntry",
                                                    App.Database.GetCurrentUserDetails());
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }



        public async void OnPOCopyToClipboardTappedAsync(object obj)
        {
            // Copies the text form of the tapped item; there is no try/catch here, unlike the
            // other handlers.
            await Clipboard.SetTextAsync(obj.ToString());
            DependencyService.Get<IMessage>().ShortAlert(AppResources.POCopied);
        }

        public async void OnCopyToClipboardTappedAsync()
        {
            // POID holds the number returned by the last successful createPOTapped call.
            await Clipboard.SetTextAsync(POID);
            DependencyService.Get<IMessage>().ShortAlert(AppResources.POCopied);
        }

        public async void DropDownListSelTapped(object obj)
        {
            try
            {
                // Convert.ToString turns a null argument into an empty string rather than
                // throwing.
                VendorName = Convert.ToString(obj);
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                var Inputbo = new GetPODetailsBO();
                AdvancedSupplierOrderList = new ObservableCollection<PODetailsBO>();
                Inputbo.Business_Unit = user.BusinessUnit;
                Inputbo.Employee_id = user.UserID;
                // Vendor ID comes from the first vendor whose name matches exactly; with duplicate
                // names the first wins, and with no match the ID is null.
                Inputbo.Vendor_ID = VendorList.Where(x => x.VENDOR_NAME == VendorName).Select(y => y.VENDOR_ID).FirstOrDefault();

                // The progress bar wraps only the API call; if the call throws, the catch block
                // hides it instead.
                await progressBar.ShowProgressBar();
                string resposne = await APIHelper.CallAPIAsync(moduleNames.OrderEntry, methodNames.GetSupplierPODetails, Inputbo, APIType.GARDETRAMobile);
                await progressBar.HideProgressBar();


                string objrespose = JsonConvert.DeserializeObject<string>(resposne);


                // Any response text containing "Error" is treated as a failure before the blank
                // check; both cases show the no-record view.
                if (objrespose.Contains("Error"))
                {

                    DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                    NoRecordView = true;

                }
                else if (string.IsNullOrWhiteSpace(objrespose))
                {

                    NoRecordView = true;

                }
                else
                {
                    // This local variable shadows the field of the same name, so the stored
                    // page-load response is left unchanged.
                    var orderEntryPLResponseBO = JsonConvert.DeserializeObject<ObservableCollection<PODetailsBO>>(objrespose);

                    // An empty array leaves the freshly cleared list empty and shows the no-record
                    // view.
                    if (orderEntryPLResponseBO.Count > 0)
                    {
                        AdvancedSupplierOrderList = new ObservableCollection<PODetailsBO>(orderEntryPLResponseBO);
                        NoRecordView = false;
                    }
                    else
                    {
                        NoRecordView = true;
                    }

                }
            }

            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                NoRecordView = true;
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the dropdown closes and the button hides
                // after every selection attempt.
                DDownVisible = false;
                BtnVisible = false;
            }
        }

        private void CloseDropDownTapped(object obj)
        {
            try
            {
                DDownVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }



        }
        public async Task AskForWorkOrder()
        {
            try
            {
                // The flag is stored as a string, so the comparison is against the text "false",
                // not a bool.
                if (Application.Current.Properties["WO_Popup_Shown"].ToString() == "false")
                {
                    // The popup receives this view model so it works against the same instance.
                    await Shell.Current.Navigation.ShowPopupAsync(new NortaTro.PopupScreens.WO_Popup(this));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        public async void CheckWorkOrder()
        {

            try
            {
                // Null and blank are handled differently: null leaves for the home page, while
                // blank or whitespace skips validation and reopens the prompt.
                if (WO == null)
                {
                    await Shell.Current.GoToAsync("///HomePageScreen");
                    return;
                }
                bool NavigateFurther = !string.IsNullOrWhiteSpace(WO);
                if (NavigateFurther)
                {
                    // The helper's result decides whether the screen loads; a failed check falls
                    // through to the retry path below.
                    NavigateFurther = await WorkOrderHelper.CheckWorkOrder(WO, true);
                }

                if (NavigateFurther)
                {
                    var partslist = App.Database.GetWOParts();
                    // The history button is only ever turned on here when local work-order parts
                    // exist; it is not turned off on this path.
                    if (partslist != null && partslist.Count > 0)
                    {
                        ShowHistoryBTnVisible = true;

                    }

                    // Data is bound before the history popup is shown, so the list is already
                    // loading behind the popup.
                    await BindData();
                    await WorkOrderHelper.showhistoryPopup(WO);

                }
                else
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // On iOS the prompt is reopened only after a one-second wait.
                        await Task.Delay(1000);
                    }
                    await AskForWorkOrder();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }


        }

        public async Task BindData()
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Both collections are reset before the call, so vendors or POs from an earlier
                // load never survive a failed reload.
                AdvancedSupplierOrderList = new ObservableCollection<PODetailsBO>();
                VendorList = new ObservableCollection<VendorDetailsBO>();
                OrderDetailsTable wodetails = App.Database.GetOrderHeader();
                BtnVisible = false;
                // WorkOrder is taken from the stored order header only when that header has a
                // non-blank value; otherwise the previous value stays.
                if (wodetails != null && !string.IsNullOrWhiteSpace(wodetails.WorkOrder))
                {
                    WorkOrder = wodetails.WorkOrder;
                }
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                string json = JsonConvert.SerializeObject(new OrderEntryPagLoadBO() { BUSINESS_UNIT = user.BusinessUnit, ISA_EMPLOYEE_ID = user.UserID });
                string response = await APIHelper.CallAPIAsync(moduleNames.OrderEntry, methodNames.OrderEntryPageLoad, json, APIType.GARDETRAMobile);

                // Failure is detected by a "Failure" substring in the raw response, before the
                // double unwrap used elsewhere.
                if (!response.Contains("Failure"))
                {
                    string objrespose = JsonConvert.DeserializeObject<string>(response);
                    if (!string.IsNullOrWhiteSpace(objrespose))
                    {
                        var orderEntryPLResponseBO = JsonConvert.DeserializeObject<OrderEntryPLResponseBO>(objrespose);
                        this.orderEntryPLResponseBO = orderEntryPLResponseBO;
                        // Vendors are added only when Message contains "Success". The PO list is
                        // checked separately: it needs POMessage containing "As PO Details" and at
                        // least one PO, otherwise the no-record view shows.
                        if (!string.IsNullOrWhiteSpace(orderEntryPLResponseBO.Message) && orderEntryPLResponseBO.Message.Contains("Success"))
                        {

                            foreach (VendorDetailsBO m in orderEntryPLResponseBO.VendorDetails)
                            {
                                VendorList.Add(m);
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(orderEntryPLResponseBO.POMessage) && orderEntryPLResponseBO.POMessage.Contains("As PO Details") && orderEntryPLResponseBO.PODetails.Count > 0)
                        {
                            AdvancedSupplierOrderList = new ObservableCollection<PODetailsBO>(orderEntryPLResponseBO.PODetails.ToList<PODetailsBO>());
                            NoRecordView = false;
                        }
                        else
                        {
                            NoRecordView = true;
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrOccuredinServer);
                    NoRecordView = true;
                }
                // Hidden here on the normal path; the catch block hides it on the exception path.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                NoRecordView = true;
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccurred);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }


        private void DropDownTapped(object obj)
        {
            try
            {
                DDownVisible = true;
                // The names are rebuilt from VendorList each time the dropdown opens, so the list
                // is empty until BindData has loaded vendors.
                DDList = new ObservableCollection<string>(VendorList.Select(x => x.VENDOR_NAME).ToList());


            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString());
            }

        }

        private async void createPOTapped()
        {
            try
            {
                // A vendor must be chosen, and the placeholder "Select" text does not count as a
                // choice; otherwise an alert asks the user to pick one.
                if (!string.IsNullOrEmpty(VendorName) && VendorName != AppResources.Select)
                {
                    await progressBar.ShowProgressBar();
                    string inputBO = JsonConvert.SerializeObject(new NewOrderEntryBO()
                    {
                        Vendor_Name = VendorName,
                        Work_Order_No = WorkOrder,
                        Vendor_ID = orderEntryPLResponseBO.VendorDetails.Where(x => x.VENDOR_NAME == VendorName).FirstOrDefault().VENDOR_ID,
                        Employee_Email = App.Database.GetCurrentUserDetails().EmailAddress,
                        Source = APPConstants.Source
                    });

                    string response = await APIHelper.CallAPIAsync(moduleNames.OrderEntry, methodNames.CreateNew_Click, inputBO, APIType.GARDETRAMobile);

                    // Same double unwrap as the other calls. A payload containing "POno" is
                    // treated as success and parsed for the new PO number; anything else shows a
                    // generic error.
                    var supplierorderEntryString = JsonConvert.DeserializeObject<string>(response);
                    await progressBar.HideProgressBar();
                    if (!string.IsNullOrWhiteSpace(supplierorderEntryString))
                    {
                        if (supplierorderEntryString.Contains("POno"))
                        {
                            var supplierorderEntryResponseBO = JsonConvert.DeserializeObject<GARDETRAValidateWorkOrderBO>(supplierorderEntryString);

                            // POID is set before the success popup opens, so the popup and the
                            // copy command both see the new number.
                            POID = supplierorderEntryResponseBO.POno;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SuccessPOPopup(true, this), true);

                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                    }

                }

                else
                {
                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PlsSelectVndr, AppResources.Ok);
                }
            }

            catch (Exception ex)
            {
                // Hides the overlay even when the failure happened after it was shown, keeping
                // show and hide paired.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

    }
}
