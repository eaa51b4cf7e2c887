using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API;
using Xamarin.Essentials;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.ViewModels
{
    public class AppShellViewModel : Models.AppShellModel
    {
        private UserProfileTable user;
        public OrderDetailsBO CurrentOrderDetails;
        private ProgressBarView progressBar;
        private readonly IAuthService authService;
        #region Commands
        public Command ContactUsCmd { get; }
        public Command ShoppingCartCmd { get; }
        public Command RefreshCmd { get; }
        public Command LogoutTappedCommand { get; }
        public Command OpenZenrilinMMCmd { get; }
        public Command OpenQRScanercmd { get; }
        public Command InfoIconcmd { get; }
        public Command ClearAssetcmd { get; }
        public Command AppLinkCmd { get; }

        #endregion
        #region Constructor
        public AppShellViewModel()
        {
            AssetID = "-";
            Make = "-";
            Model = "-";
            Serialno = "-";
            WOAssetID = "-";
            WOMake = "-";
            WOModel = "-";
            WOSerialno = "-";
            InfoIconColor = "Gray";
            ClearButtonVisible = false;
            WAL_CONTACT_FLAG = "  ";
            progressBar = new ProgressBarView();
            ContactUsCmd = new Command<string>(OnContactUsTapped);
            LogoutTappedCommand = new Command(LogoutTapped);
            RefreshCmd = new Command(OnRefreshTapped);
            OpenZenrilinMMCmd = new Command(OpenZenrilinMMTapped);
            OpenQRScanercmd = new Command(Openqrscanner);
            InfoIconcmd = new Command(Icontapped);
            AppLinkCmd = new Command(AppLinkTapped);            
            ClearAssetcmd = new Command(clearassettapped);
            ShoppingCartCmd = new Command(ShoppingCartTapped);
            var ver = VersionTracking.CurrentVersion + "."+VersionTracking.CurrentBuild;
            if (Device.RuntimePlatform == "Android") {
                ver = ver.Substring(0, 5);
            }
            AppVersion = AppResources.AppVersion+":"+ver;
    
            authService = Xamarin.Forms.DependencyService.Get<IAuthService>();
            double versionNumber;
            // True on Android, or when the OS version parses as 16 or higher. The invariant
            // culture is used so "16.1" parses the same in every locale.
            IsiOS16V = Device.RuntimePlatform == "Android" || (double.TryParse(DeviceInfo.VersionString, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out versionNumber) && versionNumber >= 16);
        }

        private async void AppLinkTapped(object obj)
        {
            try
            {
                await Shell.Current.Navigation.ShowPopupAsync(new PopupScreens.ReleaseNotesPopup());
                // The release-notes popup signals through the "IsHistoryClicked" preference. It is
                // reset to "False" before the history page is pushed, so the page opens once per
                // click.
                if (Preferences.Get("IsHistoryClicked", "NotSelected")?.ToString() == "True")
                {
                    Preferences.Set("IsHistoryClicked", "False");
                    await Shell.Current.Navigation.PushAsync(new Views.ReleaseNotesHistoryWebView());
                }                
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void GetShoppingCartCount()
        {
            try
            {
                var _SQlite = new SQLiteDataAccess();
                int count = _SQlite.getCartItemCount();
                try
                {
                    if (count == 0)
                    {
                        TotalCartItemsCountVisible = false;
                    }
                    else
                    {
                        TotalCartItemsCountVisible = true;
                        TotalCartItemsCount = count.ToString();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void ShoppingCartTapped()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new Views.ShoppingCartScreen());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion
        #region Functions
        public void clearassettapped()
        {
            try
            {
                // Removes the stored asset and the BOM, then resets the shown fields to the "-"
                // placeholder used when no asset is loaded.
                App.Database.DeleteAssertDetails(App.Database.GetAssetDetails());
                App.Database.ClearBOM();
                AssetID = "-";
                Make = "-";
                Model = "-";
                Serialno = "-";
                ClearButtonVisible = false;
                InfoIconColor = "Gray";
                MessagingCenter.Send(this, "ClearAssetDetails","0");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Checks and requests for a particular device permission. Returns the resulting permission status.
        /// </summary>
        /// <typeparam name="T">Our permission type</typeparam>
        public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            // Asks the user only when permission is not already granted. The returned status is
            // the final one after any request.
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }

            return status;
        }

        public async void Openqrscanner()
        {
            try
            {
                // When the camera is denied, the user may open the app's settings, but the scan is
                // not retried here.
                if (await CheckAndRequestPermissionAsync(new Permissions.Camera()) != PermissionStatus.Granted)
                {
                    var userResponseForPermission = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CameraPermissionAlert, AppResources.Yes, AppResources.Cancel);
                    if (userResponseForPermission)
                    {
                        DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                        return;
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.CameraAccessDenied);
                        return;
                    }
                }

                else
                {

                    // The scan page is pushed modally and this method waits for it to disappear.
                    // The auto-reset handle is set from Disappearing, and the wait runs on a pool
                    // thread so the UI thread stays free to show and close the scanner.
                    var waitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);

                    //navigate to the scan page  
                    var qpage = new QRScanPage();
                    qpage.Disappearing += (sender2, e2) =>
                    {
                        waitHandle.Set();
                    };

                    await Shell.Current.Navigation.PushModalAsync(qpage);

                    await Task.Run(() =>
                    {
                        return waitHandle.WaitOne();
                    });
                }

                    // The scanned code comes back through
                    // Application.Current.Properties["QRCode"]. It is reset to empty at the end of
                    // a normal run, so an empty value here means nothing was scanned.
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("QRCode"))
                {
                    AssetDetailsTable _assetDetails = App.Database.GetAssetDetails();
                    BOMTable bt = new BOMTable();
                    var qr = (Xamarin.Forms.Application.Current.Properties["QRCode"]).ToString();

                    if (!string.IsNullOrEmpty(qr))
                    {
                        await progressBar.ShowProgressBar();
                        var userDetails = App.Database.GetCurrentUserDetails();
                        var methodName = GARDETRA.Jalvavia.API.constants.methodNames.SupplierOrderEntry_PageLoad;
                        var _BU = userDetails.BusinessUnit;
                        string response = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodName, new { qr, ct = "", _BU }, APIType.GARDETRAMobile);
                        await progressBar.HideProgressBar();
                        if (!response.Contains("Error"))
                        {
                            // The response is a JSON string whose value is itself JSON. The first
                            // deserialize unwraps the outer string, and the second parses the
                            // DataSet from it.
                            var _outputResponse = (string)JsonConvert.DeserializeObject(response);
                            DataSet dataSet = JsonConvert.DeserializeObject<DataSet>(_outputResponse);
                            if (!string.IsNullOrWhiteSpace(_outputResponse))
                            {
                                // An empty SupplierOrderEntrytable means the code did not match an
                                // asset. The else branch treats that as an invalid asset ID and
                                // clears the stored asset.
                                if (dataSet.Tables["SupplierOrderEntrytable"].Rows.Count > 0)
                                {
                                    Make = dataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG");
                                    Model = dataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_MFG_ITM");
                                    Serialno = dataSet.Tables["SupplierOrderEntrytable"].Rows[0].Field<string>("ISA_ASSET_SERIALID");
                                    AssetID = qr;
                                    // The asset row and the BOM row are written with the same four
                                    // values, so both stores name the same scanned asset.
                                    if (_assetDetails != null)
                                    {
                                        _assetDetails.Make = Make;
                                        _assetDetails.Model = Model;
                                        _assetDetails.AssetID = qr;
                                        _assetDetails.SerialNo = Serialno;
                                        bt.Make = Make;
                                        bt.Model = Model;
                                        bt.AssetID = qr;
                                        bt.SerialNo = Serialno;
                                        App.Database.InserOrUpdateBOM(bt);
                                        App.Database.UpdaeAssetDetails(_assetDetails);
                                    }
                                    else
                                    {
                                        _assetDetails = new AssetDetailsTable();
                                        bt = new BOMTable();
                                        _assetDetails.Make = Make;
                                        _assetDetails.Model = Model;
                                        _assetDetails.AssetID = qr;
                                        _assetDetails.SerialNo = Serialno;
                                        bt.Make = Make;
                                        bt.Model = Model;
                                        bt.AssetID = qr;
                                        bt.SerialNo = Serialno;
                                        App.Database.InsertAssetDetails(_assetDetails);
                                        App.Database.InserOrUpdateBOM(bt);
                                    }
                                    InfoIconColor = "Green";
                                    CurrentOrderDetails = App.Database.GetCurrentCartOrder();

                                    // Tells subscribers that a new asset was stored, mirroring the
                                    // "ClearAssetDetails" message sent when the asset is cleared.
                                    MessagingCenter.Send(this, "InsertAssetDetail", "0");

                                    //Applying changes as per SE-977, In case of cart order
                                    //displaying some options related to Shopping Cart, Partslist, SupplierCallin; In other case just displaying some options
                                    if (CurrentOrderDetails != null)
                                    {
                                        string result = await Shell.Current.DisplayActionSheet(AppResources.YouWantToGo + ":", AppResources.Cancel, null,
                                        AppResources.ShoppingCart, AppResources.Partslist, AppResources.SupplierCallIn);

                                        if (result == AppResources.ShoppingCart)
                                        {
                                            await Shell.Current.Navigation.PushAsync(new Views.ShoppingCartScreen(false));
                                        }
                                        else if (result == AppResources.Partslist)
                                        {
                                            await Shell.Current.Navigation.PushAsync(new Views.BillOfMaterialScreen(false));
                                        }
                                        else if (result == AppResources.SupplierCallIn)
                                        {
                                            await Shell.Current.Navigation.PushAsync(new Views.SupplierOrderEntryScreen(false));
                                        }
                                    }
                                    else
                                    {
                                        string result = await Shell.Current.DisplayActionSheet(AppResources.YouWantToGo + ":", AppResources.Cancel, null,
                                        AppResources.Partslist, AppResources.SupplierCallIn);

                                        if (result == AppResources.Partslist)
                                        {
                                            await Shell.Current.Navigation.PushAsync(new Views.BillOfMaterialScreen(false));
                                        }
                                        else if (result == AppResources.SupplierCallIn)
                                        {
                                            await Shell.Current.Navigation.PushAsync(new Views.SupplierOrderEntryScreen(false));
                                        }
                                    }

                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert(AppResources.QRScanner, AppResources.InvalidAssetID, AppResources.Ok);
                                    InfoIconColor = "Red";
                                    App.Database.DeleteAssertDetails(App.Database.GetAssetDetails());
                                    AssetID = "-";
                                    Make = "-";
                                    Model = "-";
                                    Serialno = "-";
                                    ClearButtonVisible = false;
                                }
                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccured);
                        }
                    }
                }
                // Clears the handed-over code so a later scan that is cancelled does not reuse
                // this one. This line is not reached when an exception is thrown.
                Xamarin.Forms.Application.Current.Properties["QRCode"] = string.Empty;                
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Error);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Hides the progress bar, which may still be visible if the API call or parsing
                // threw after it was shown.
                await progressBar.HideProgressBar();
            }
        }


        /// <summary>
        /// Shows the asset and work order information popup
        /// </summary>
        public async void Icontapped()
        {
            try
            {
                AssetDetailsTable _assetDetails = App.Database.GetAssetDetails();
                OrderDetailsTable _orderDetails = App.Database.GetOrderHeader();
                if (_assetDetails != null)
                {
                    // Blank stored values are shown as "-", the same placeholder used when no
                    // asset is loaded.
                    AssetID = !string.IsNullOrWhiteSpace(_assetDetails.AssetID) ? _assetDetails.AssetID : "-";
                    Make = !string.IsNullOrWhiteSpace(_assetDetails.Make) ? _assetDetails.Make : "-";
                    Model = !string.IsNullOrWhiteSpace(_assetDetails.Model) ? _assetDetails.Model : "-";
                    Serialno = !string.IsNullOrWhiteSpace(_assetDetails.SerialNo) ? _assetDetails.SerialNo : "-";
                    ClearButtonVisible = true;
                }
                else
                {
                    AssetID = "-";
                    Make = "-";
                    Model = "-";
                    Serialno = "-";
                    ClearButtonVisible = false;
                    InfoIconColor = "Gray";
                }
                // Work-order fields are filled only when the order header has a machine number.
                // Otherwise all four are reset to "-".
                if (_orderDetails != null && !string.IsNullOrWhiteSpace(_orderDetails.MachineNo))
                {
                    WOAssetID = !string.IsNullOrWhiteSpace(_orderDetails.MachineNo) ? _orderDetails.MachineNo : "-";
                    WOMake = !string.IsNullOrWhiteSpace(_orderDetails.WOMake) ? _orderDetails.WOMake : "-";
                    WOModel = !string.IsNullOrWhiteSpace(_orderDetails.WOModel) ? _orderDetails.WOModel : "-";
                    WOSerialno = !string.IsNullOrWhiteSpace(_orderDetails.WOSerialno) ? _orderDetails.WOSerialno : "-";

                }
                else
                {
                    WOAssetID = "-";
                    WOMake = "-";
                    WOModel = "-";
                    WOSerialno = "-";
                }
                await Shell.Current.Navigation.ShowPopupAsync(new AssetInfoPopup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        #endregion
        /// <summary>
        /// Set user display name
        /// </summary>
        public void SetUserNameOnFlyout(string Name)
        {
            UserDisplayName = "Hi " + Name;
        }
        public void SetBUDetail(string ph_No, string Email, string Flag)
        {
            try
            {
                // A blank contact flag becomes an empty string, and blank phone or email values
                // fall back to built-in defaults.
                WAL_CONTACT_FLAG = !string.IsNullOrWhiteSpace(Flag) ? Flag : "";
                WAL_PHONE_NUM = !string.IsNullOrWhiteSpace(ph_No) ? ph_No : "555-010-0100";
                WAL_EMAIL_ID = !string.IsNullOrWhiteSpace(Email) ? Email : "purchasing@orders.example";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Keys not listed in the switch are ignored. NonCatalogRequestScreen and PunchOutScreen
        /// always turn NonCatVisibility on, even when their own value is false.
        /// </summary>
        public void SetUserPermissions(Dictionary<string, bool> permissions)
        {
            if (permissions != null)
            {
                foreach (KeyValuePair<string, bool> item in permissions)
                {
                    switch (item.Key)
                    {
                        case "OrderStatusScreen":
                            OrderStatusVisiblity = item.Value;
                            break;
                        case "RequestorApproval":
                            RequestorApprovalVisibility = item.Value;
                            break;
                        case "OrderApproval":
                            ApproveOrderVisibility = item.Value;
                            break;
                        case "NonCatalogRequestScreen":
                            NonCatVisibility = true;
                            NonCatItemVisiblity = item.Value;
                            break;
                        case "PunchOutScreen":
                            NonCatVisibility = true;
                            PunchoutVisible = item.Value;
                            break;
                        case "SupplierOrderEntryScreen":
                            SupplierOrderEntryVisiblity = item.Value;
                            break;
                        case "AdvancedSupplierOrderEntry":
                            AdvanceSupplierOrderEntryVisiblity = item.Value;
                            break;
                        case "ReferenceSitesScreen":
                            ReferencesiteVisibility = item.Value;
                            break;
                        case "Sourced Non-Catalog Entry":
                            SourcedNoncatVisibility = item.Value;
                            break;
                    }
                }
            }
        }
        #region Functions
        private async void OpenZenrilinMMTapped()
        {
            try
            {
                string uri = "zeusmaterialmanagement://";
                OrderDetailsTable od = App.Database.GetOrderHeader();
                if (od != null && !string.IsNullOrWhiteSpace(od.WorkOrder))
                {
                    // Opens the companion app at the current work order when one is set, and at
                    // its root otherwise. A false result from TryOpenAsync is reported as the app
                    // needing install or update.
                    uri = "zeusmaterialmanagement://" + "workorder?trackingnumber=" + od.WorkOrder;
                }
                bool result = await Launcher.TryOpenAsync(new Uri(uri));
                if (!result)
                {

                    await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.InstallUpdate, AppResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async void OnContactUsTapped(string ContactInfo)
        {
            try
            {
                switch (ContactInfo)
                {
                    case "Dialer":
                        PhoneDialer.Open(WAL_PHONE_NUM);
                        return;
                    case "Email":
                        await Email.ComposeAsync(new EmailMessage
                        {
                            To = new List<string> { WAL_EMAIL_ID }
                        });
                        return;

                }

            }
            catch (FeatureNotSupportedException)
            {
                // Feature is not supported on this device
                await Shell.Current.DisplayAlert(AppResources.Error, AppResources.FeatureNotSupported, AppResources.Ok);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        


        public async void LogoutTapped()
        {
            try
            {
                bool userResponse = await Shell.Current.DisplayAlert(AppResources.Logout, AppResources.Areyousure, AppResources.Yes, AppResources.No);
                if (userResponse)
                {
                    user = App.Database.GetCurrentUserDetails();
                    var IIDList = App.Database.GetAllInteractiveItems();
                    if (IIDList != null && IIDList.Count > 0)
                    {
                        // When interactive items exist, the shopping cart page load runs first so
                        // they are gathered into the cart order that is read next.
                        await ShoppingCartPageLoadUtility.ShoppingCartPageLoad(progressBar);
                    }

                    CurrentOrderDetails = App.Database.GetCurrentCartOrder();
                    // StoreCartData sends or clears the cart and wipes local data. The Auth0
                    // logout comes afterwards, so the cart is already stored before the session
                    // ends.
                    await StoreCartData(user.LoggedInAuth0);
                    Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ReqAprCount"))
                    {
                        Xamarin.Forms.Application.Current.Properties.Remove("ReqAprCount");
                    }
                    if(user.LoggedInAuth0){
                        await authService.Logout(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Logout without the interactive-item step. When ShouldAskUser is false it runs without
        /// confirmation and without removing "ReqAprCount".
        /// </summary>
        public async void LogoutTapped(bool ShouldAskUser)
        {
            try
            {
                if(ShouldAskUser)
                {
                    bool userResponse = await Shell.Current.DisplayAlert(AppResources.Logout, AppResources.Areyousure, AppResources.Yes, AppResources.No);
                    if (userResponse)
                    {
                        user = App.Database.GetCurrentUserDetails();
                        CurrentOrderDetails = App.Database.GetCurrentCartOrder();
                        await StoreCartData();
                        Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                        if (Xamarin.Forms.Application.Current.Properties.ContainsKey("ReqAprCount"))
                        {
                            Xamarin.Forms.Application.Current.Properties.Remove("ReqAprCount");
                        }
                        if(user.LoggedInAuth0){
                            await authService.Logout(true);
                        }
                    }
                }
                else
                {
                    user = App.Database.GetCurrentUserDetails();
                    CurrentOrderDetails = App.Database.GetCurrentCartOrder();
                    await StoreCartData();
                    Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                    if(user.LoggedInAuth0){
                        await authService.Logout(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public async Task StoreCartData(bool authuser = false, bool isonsleep = false)
        {
            try
            {
                // The non-short-circuit | is used, so both sides are always evaluated. The block
                // runs when a "LocalOrder" flag exists or when this is called for sleep.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("LocalOrder") | isonsleep)
                {
                    if (user == null)
                    {
                        user = App.Database.GetCurrentUserDetails();
                    }
                    // On sleep the stored flag is not read, which matters when the key may be
                    // absent. Otherwise the flag decides whether the local cart still has to go to
                    // the server.
                    if (isonsleep ? true : Convert.ToBoolean(Xamarin.Forms.Application.Current.Properties["LocalOrder"]))
                    {
                        // The flag is cleared before the upload, so a repeat call does not send
                        // the same cart again.
                        Xamarin.Forms.Application.Current.Properties["LocalOrder"] = false;
                        if (CurrentOrderDetails != null)
                        {

                            App.Database.GetEmployeeRecords();
                            if (user != null)
                            {
                                // Stamps the order with the current user and fills employee fields
                                // only on lines where they are blank, keeping values already set
                                // per line.
                                CurrentOrderDetails.EmployeeName = user.LastName + " ," + user.FirstName;
                                CurrentOrderDetails.EmployeeID = user.UserID;
                                CurrentOrderDetails.LineItemBOs.Where(x => String.IsNullOrWhiteSpace(x.EmployeeID)).ToList()
                                    .ForEach(x => x.EmployeeID = CurrentOrderDetails.EmployeeID);
                                CurrentOrderDetails.LineItemBOs.Where(x => String.IsNullOrWhiteSpace(x.EmployeeName)).ToList()
                                     .ForEach(x => x.EmployeeName = CurrentOrderDetails.EmployeeName);
                            }
                            CurrentOrderDetails.LineItemBOs.Where(x => x.ItemType == LineItemType.NonCatItem
                            && x.IsNonCatForm).ToList().ForEach(x =>
                            {
                                x.NonCatlogVisiblity = true;
                            });
                            // The due date is five days from today in UTC, formatted MM/dd/yyyy.
                            // It is used only for lines without their own due date.
                            CurrentOrderDetails.DueDate = DateTime.UtcNow.AddDays(5).Date.ToString("MM/dd/yyyy");
                            CurrentOrderDetails.LineItemBOs.Where(x => String.IsNullOrWhiteSpace(x.DueDate)).ToList()
                                .ForEach(x => x.DueDate = CurrentOrderDetails.DueDate);
                            CurrentOrderDetails.LineItemBOs.Where(x => String.IsNullOrWhiteSpace(x.ImageURL)).ToList()
                                .ForEach(x => x.ImageURL = "zenrilin_default");
                            // Renumbers the interface line numbers from 1 in list order and marks
                            // every line as a non-catalog item before it is sent. For example,
                            // three lines become 1, 2 and 3.
                            int i = 1;
                            CurrentOrderDetails.LineItemBOs.ForEach(x => { x.ISA_INTFC_LN = i++; x.ItemType = LineItemType.NonCatItem; });

                            var TrackingNumer = string.Empty;
                            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("TrackingNumber"))
                            {
                                TrackingNumer = Convert.ToString(Xamarin.Forms.Application.Current.Properties["TrackingNumber"]);
                            }
                            if (string.IsNullOrWhiteSpace(TrackingNumer))
                            {
                                CurrentOrderDetails.WorkOrder = string.Empty;
                            }
                            else
                            {
                                CurrentOrderDetails.WorkOrder = TrackingNumer;
                            }
                        }
                        // A cart with lines is submitted through PlaceOrder, which does its own
                        // wipe and shell reset, so the clear-cart call and the wipe below are
                        // skipped.
                        if (CurrentOrderDetails != null)
                        {
                            if (CurrentOrderDetails.LineItemBOs?.Count > 0)
                            {
                                //Store Cart details in server
                                await PlaceOrder("False", isonsleep);
                                return;
                            }
                        }
                        // With no lines to send, the server-side cart for this user is cleared
                        // before local records are wiped and the shell is rebuilt.
                        await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, GARDETRA.Jalvavia.API.constants.methodNames.ShoppingCart_ClearUserCart, new { user.UserID, user.BusinessUnit, user.Session_WEBSITEID }, APIType.GARDETRASecure);
                        App.Database.WipeUserRecords(true, true, authuser, true);
                        AppShell.ClearPagesOnLogout();
                        // Replacing MainPage with a new AppShell after ClearPagesOnLogout starts
                        // navigation over with no pages from the old session.
                        Xamarin.Forms.Application.Current.MainPage = new AppShell();
                        
                    }
                    else
                    {
                        App.Database.WipeUserRecords(true, true, authuser, true);
                        AppShell.ClearPagesOnLogout();
                        Xamarin.Forms.Application.Current.MainPage = new AppShell();
                    }
                }
                else
                {
                    App.Database.WipeUserRecords(true, true, authuser, true);
                    AppShell.ClearPagesOnLogout();
                    Xamarin.Forms.Application.Current.MainPage = new AppShell();
                }
               
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                Console.WriteLine(ex.ToString());
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Somethingwentwrongunabletologout);
            }
        }


        private async Task PlaceOrder(string obj, bool isonsleep)
        {
            try
            {
                if (!isonsleep)
                {
                    await progressBar.ShowProgressBar();
                }
                // Selects lines that have an image path and no picked files: either non-catalog
                // lines whose ItemID is blank or contains "noncat", or any line whose path ends in
                // .pdf. Their files are read and attached as base64.
                CurrentOrderDetails.LineItemBOs.Where(item => (item.ItemType == LineItemType.NonCatItem && ((string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat")) && !string.IsNullOrWhiteSpace(item.ItemImagePath)) || (!string.IsNullOrWhiteSpace(item.ItemImagePath) && item.ItemImagePath.EndsWith(".pdf"))) && item.FilePath.Count == 0).ToList().ForEach(x =>
                {
                    x.HasAttachment = true;
                    x.ByteArray = new List<Dictionary<string, string>>();
                    // ItemImagePath holds several paths joined by '|'. Each non-blank entry
                    // becomes one file-name-to-base64 entry.
                    var filepath = x?.ItemImagePath?.Split('|');
                    if (filepath != null)
                    {
                        filepath.ForEach(y =>
                        {
                            var substring = y.Split('/').LastOrDefault();
                            if (!String.IsNullOrWhiteSpace(y))
                            {
                                Dictionary<string, string> CatalogImageByte = new Dictionary<string, string>();

                                // HEIC, HEIF and WEBP names are renamed to .jpg because
                                // convertImageFileToBase64 sends those formats through the JPG
                                // converter. Only the part after the first dot is replaced, so
                                // "a.b.heic" becomes "a.jpg.heic".
                                if (substring.ToLower().EndsWith("heic") || substring.ToLower().EndsWith("heif") || substring.ToLower().EndsWith("webp"))
                                {
                                    var result = substring.Split('.');
                                    result[1] = "jpg";
                                    substring = string.Join(".", result);
                                }
                                CatalogImageByte.Add(substring, AppShellViewModel.convertImageFileToBase64(y));
                                x.ByteArray.Add(CatalogImageByte);
                            }
                        }
                        );
                    }


                });
                // Appends each picked file path not already present to ItemImagePath with a '|'
                // before it, after the attachment pass above has already read the older paths.
                CurrentOrderDetails.LineItemBOs.ForEach(x => { if (x.FilePath != null && x.FilePath.Count > 0) { x.FilePath.ForEach(x.AppendImagePath); } });
                var response = await APIHelper.CallAPIAsync(moduleNames.Mobile, GARDETRA.Jalvavia.API.constants.methodNames.Mobile_SubmitOrder, new { OrderDetails = CurrentOrderDetails, checkConfigValue = obj, UserDetails = user }, APIType.GARDETRAMobileSecure);
                if (!string.IsNullOrEmpty(response))
                {
                    if (!response.ToLower().Contains("error"))
                    {
                        var testResult = JsonConvert.DeserializeObject<SaveOrderResponseBO>((string)JsonConvert.DeserializeObject(response));
                        var success = testResult._FlagDt.FirstOrDefault().is_Success.ToLower();
                    }
                    
                }
                // When called for sleep, local records and the shell are left in place and no
                // progress bar was shown. Only the normal logout path wipes the data and resets
                // the app.
                if (!isonsleep)
                {
                    App.Database.WipeUserRecords(true, true,false, true);
                    Xamarin.Forms.Application.Current.MainPage = new AppShell();
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                Console.WriteLine(ex.ToString() + "PlaceOrder");
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // The error shown here is a logout error because this method is reached only from
                // StoreCartData during logout or sleep.
                DependencyService.Get<IMessage>().LongAlert("Something went wrong, unable to logout");
            }
        }

        /// <summary>
        /// Returns the file at the given path as a base64 string, converting or compressing it by
        /// extension and size. Returns an empty string on failure.
        /// </summary>
        public static string convertImageFileToBase64(string filepath)
        {
            string base64String = string.Empty;
            try
            {
                byte[] imageArray = null;


                // The extension is the text after the last dot, compared in lower case. Anything
                // other than jpg, png, jpeg or pdf is handed to the platform converter, which
                // returns base64 itself, so it skips the size-based compression below. A path with
                // no dot yields the whole path as its "extension" and takes the converter branch.
                if ((filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpg") && (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "png")
                    && (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpeg") && (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "pdf"))
                {
                    imageArray = System.IO.File.ReadAllBytes(filepath);
                    base64String = DependencyService.Get<IConvertImage>().ConvertImgToJpg(imageArray);
                }
                else
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        // Sizes are in whole megabytes by integer division, so 2,999,999 bytes
                        // counts as 2 and is sent uncompressed. Files of 3 to 10 MB are compressed
                        // at quality 60 and files over 10 MB at 80 on Android. The file is read
                        // from disk again for each test and for the chosen branch.
                        imageArray = System.IO.File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? System.IO.File.ReadAllBytes(filepath) : System.IO.File.ReadAllBytes(filepath).Length / 1000000 > 10 ?
                            DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 80) : DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 60);
                    }
                    else
                    {
                        // The size bands on this platform match Android's: up to 2 whole megabytes
                        // is sent as read, 3 to 10 MB is compressed at 40, and over 10 MB at 30.
                        imageArray = System.IO.File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? System.IO.File.ReadAllBytes(filepath) : System.IO.File.ReadAllBytes(filepath).Length / 1000000 > 10 ?
                         imageArray = DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 30) : DependencyService.Get<IConvertImage>().CompressImage(System.IO.File.ReadAllBytes(filepath), 40);
                    }

                    base64String = Convert.ToBase64String(imageArray);
                }
            }
            catch (Exception ex)
            {
                // Any read or conversion failure is logged and an empty string is returned, so
                // callers get an empty base64 payload rather than an exception.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return base64String;
        }

        public async void OnRefreshTapped()
        {
            bool clearSC = true;
            try
            {
                bool PopupResponse = await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.AppRefresh, AppResources.Refresh, AppResources.Cancel);
                if (PopupResponse)
                {
                    var IIDList = App.Database.GetAllInteractiveItems();
                    if (App.Database.getCartItemCount() > 0 || (IIDList != null && IIDList.Count > 0))
                    {
                        // Cart items are cleared on refresh unless the user declines here. With an
                        // empty cart no question is asked and clearSC stays true.
                        clearSC = await Shell.Current.DisplayAlert(AppResources.Alert, "Are you sure you want to clear Cart Items?", "Yes", "No");
                    }
                    if (user == null)
                    {
                        user = App.Database.GetCurrentUserDetails();

                    }
                    InfoIconColor = "Gray";
                    var loginScreenViewModel = new LoginScreenViewModel();
                    await loginScreenViewModel.RefreshAppData(user, true, clearSC);


                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion

        /// <summary>
        /// Uploads the '|'-separated files as one request for the given item. Returns the server
        /// file paths joined with a leading '|' on each, such as "|a|b", or an empty string on
        /// failure or an empty response.
        /// </summary>
        public static async Task<string> SaveAttachment(string ItemImagePathinput, string ItemID)
        {
            string itemimagepath = "";
            try
            {
                List<FileUploadRequest> fileUploadRequests = new List<FileUploadRequest>();
                List<UploadFiles> files = new List<UploadFiles>();
                var filepath = ItemImagePathinput?.Split('|');
                if (filepath != null)
                {
                    filepath.ForEach(y =>
                    {
                        var substring = y.Split('/').LastOrDefault();
                        if (!String.IsNullOrWhiteSpace(y))
                        {
                            files.Add(new UploadFiles
                            {
                                FileName = (substring.EndsWith("heic") || substring.EndsWith("heif") || substring.EndsWith("webp")) ? substring.Split('.')[0] + ".jpg" : substring,
                                Files = AppShellViewModel.convertImageFileToBase64(y)
                            });
                        }
                    });
                }
                fileUploadRequests.Add(
                        new FileUploadRequest
                        {
                            ItemID = ItemID,
                            UploadedFilesList = files
                        });
                var response = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Mobile_FileUpload, fileUploadRequests, APIType.GARDETRAMobile);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    var responseList = JsonConvert.DeserializeObject<List<FileUploadResponse>>((string)JsonConvert.DeserializeObject(response));
                    responseList.ForEach(x =>
                    {
                        itemimagepath = itemimagepath + "|" + x.FilePath;
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

            return itemimagepath;
        }
    }
}
