/*
 * Drives the home page. The constructor binds a HomePageViewModel, subscribes to two
 * MessagingCenter messages that hide the work order area or reload the page, and prompts for
 * notification settings when notifications are not granted. Each appearance checks for redirect
 * data left in Application.Current.Properties by a tapped link or notification, pushes the
 * matching screen, and clears those keys so the redirect happens once. With no redirect pending,
 * it rebuilds the work order summary from the locally stored order header. Every pass then fetches
 * master data to publish approval and notification counts and to rebuild the stored favorite
 * pages.
 */
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.ViewModels;
using static NortaTro.Resources.AppResources;
using SC = GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageScreen : ContentPage
    {
        /// <summary>
        /// Only the catch block in OnAppearing uses this, to hide any progress bar still showing
        /// after a failure.
        /// </summary>
        private NortaTro.PopupScreens.ProgressBarView progressBar = new NortaTro.PopupScreens.ProgressBarView();
        private HomePageViewModel HomepageVM;
        /// <summary>
        /// Guards the redirect and refresh body in OnAppearing against a second run while an
        /// earlier pass is still suspended at an await.
        /// </summary>
        private bool shouldexecute = true;
        private bool RedirectOnlyOnce;
        public bool IsWOPartsShown { get; set; }
        /// <summary>
        /// Used as the ship-to address when a notification redirect resets WorkOrderDetails; a null
        /// value is shown as an empty string.
        /// </summary>
        public string strlocation { get; set; }

        public HomePageScreen()
        {
            try
            {
                InitializeComponent();
                // One view model instance backs this page for its whole life and is also handed to
                // the search screen, so state set there is seen here.
                this.HomepageVM = new HomePageViewModel(false);
                this.HomepageVM.FromHomePage = true;
                this.BindingContext = HomepageVM;
                // Any sender posting "ClearWO" hides the work order area; the handler catches and
                // logs its own exceptions so a failing message never reaches the sender.
                MessagingCenter.Subscribe<string>(this, "ClearWO", (begin) =>
                {
                    try
                    {
                        HomepageVM.WOVisibility = false;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(ex.ToString(),false);
                    }
                });


                // "HomepagePL" reruns the view model's page load, for example to refill the tiles
                // from elsewhere in the app.
                MessagingCenter.Subscribe<string>(this, "HomepagePL", (begin) =>
                {
                    HomepageVM.PageLoad();
                });
                // The call is not awaited, because the method is async void. The constructor
                // returns while the alert may still be open, and exceptions are logged inside that
                // method.
                CheckAndOpenNotificationsettings();      

               }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        /// <summary>
        /// Asks the platform service whether notifications are granted. When they are not, it
        /// offers an alert, and only a Yes answer opens the app's permission settings; Cancel
        /// leaves everything unchanged.
        /// </summary>
        public async void CheckAndOpenNotificationsettings()
        {
            try
            {
                var isNotifEnabled = DependencyService.Get<ICheckNotification>().IsNotificationGranted();
                if (!isNotifEnabled)
                {
                    bool confirm = await Shell.Current.DisplayAlert(Alert, NotificationPermission, Yes, Cancel);
                    if (confirm)
                    {
                        DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The whole redirect and refresh body runs only while
                // App.IsPushNotificationAndroid is true and no earlier pass is still running.
                // RedirectOnlyOnce is set before the first await, so a second OnAppearing fired
                // while this one is suspended skips the body. Both flags are reset at the end of
                // the try. If an exception is thrown, RedirectOnlyOnce is reset in the catch so
                // later appearances run this block again.
                if (App.IsPushNotificationAndroid && !RedirectOnlyOnce)
                {
                    // Set before the first await below, so that a second OnAppearing fired during
                    // a pending push or API call skips this block.
                    RedirectOnlyOnce = true;
                    // Clears the Shell navigation stack before any redirect is pushed, so the
                    // redirected screen sits directly above the home page.
                    AppShell.ClearPages();
                    // Picks the greeting from the current hour: 0–11 gives morning, 12–15
                    // afternoon, and 16–23 evening. For example, 15:59 has hour 15 and shows
                    // afternoon, while 16:00 shows evening.
                    Invitetxt.Text =
                        DateTime.Now.Hour < 12 ? Good_Morning + ", "
                        : DateTime.Now.Hour < 16 ? Good_Afternoon + ", "
                        : Good_Evening + ", ";
                    UserName.Text = App.Database.GetCurrentUserDetails().FirstName;
                    MessagingCenter.Send("TitleView", "UpdateCartCount");
                    // Redirect keys are checked in a fixed priority: requestor approval link, then
                    // order approval link, then order id, then a plain notification tap, and only
                    // one branch runs per appearance.
                    if (Application.Current.Properties.ContainsKey("ReqApprLinkKeyValues") && Application.Current.Properties["ReqApprLinkKeyValues"] != null)
                    {
                        if (App.Database.GetCurrentUserDetails().DisplayRequestorApproval)
                        {
                            var keyvalues = (Dictionary<string, string>)Application.Current.Properties["ReqApprLinkKeyValues"];
                            // Cleared before the awaited push, so a re-entry during navigation
                            // cannot reuse the same link values. It is cleared again after the if,
                            // which also covers users without the requestor approval privilege.
                            Application.Current.Properties["ReqApprLinkKeyValues"] = null;
                            await Shell.Current.Navigation.PushAsync(new ItemListScreen("RequestorApproval", keyvalues));                            
                        }
                        Application.Current.Properties["ReqApprLinkKeyValues"] = null;
                        Application.Current.Properties["IsNotificationTapped"] = false;
                        Application.Current.Properties["FromURL"] = false;
                    }
                    else if (Application.Current.Properties.ContainsKey("OrderApprLinkKeyValues") && Application.Current.Properties["OrderApprLinkKeyValues"] != null)
                    {
                        if (App.Database.GetCurrentUserDetails().DisplayApproveOrder)
                        {
                            var keyvalues = (Dictionary<string, string>)Application.Current.Properties["OrderApprLinkKeyValues"];
                            // The approval screen is pushed only for users with
                            // DisplayApproveOrder. OrderApprLinkKeyValues is cleared only in the
                            // else branch, so with the privilege the value stays set after this
                            // push.
                            await Shell.Current.Navigation.PushAsync(new OrderListScreen("OrderApproval"));
                        }
                        else
                        {
                            Application.Current.Properties["OrderApprLinkKeyValues"] = null;
                        }
                        Application.Current.Properties["IsNotificationTapped"] = false;
                        Application.Current.Properties["FromURL"] = false;
                    }
                    else if (Application.Current.Properties.ContainsKey("orderid") && !string.IsNullOrWhiteSpace(Convert.ToString(Application.Current.Properties["orderid"])))
                    {
                        // Defaults to the order status screen when no "screen" key is stored or
                        // when reading it throws.
                        RedirectScreen screenType = RedirectScreen.OrderStatusScreen;

                        try
                        {
                            // When the stored text does not name a RedirectScreen member, TryParse
                            // sets screenType to the enum's default value. The switch then treats
                            // it like any other value, and the default branch repeats the order
                            // status privilege check.
                            if (Application.Current.Properties.ContainsKey("screen") && !string.IsNullOrEmpty(Convert.ToString(Application.Current.Properties["screen"])))
                                Enum.TryParse(Convert.ToString(Application.Current.Properties["screen"]), out screenType);
                            else
                                screenType = RedirectScreen.OrderStatusScreen;
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandling.writeExceptionData(ex.ToString(),false);
                            screenType = RedirectScreen.OrderStatusScreen;
                        }
                        Console.WriteLine(Convert.ToString(Application.Current.Properties["orderid"]));
                        switch (screenType)
                        {
                            
                            case RedirectScreen.FavoriteItemScreen:                                                                
                                await Shell.Current.Navigation.PushAsync(new FavItemScreen(Convert.ToString(Application.Current.Properties["orderid"])));
                                break;
                            case RedirectScreen.FavoriteOrderScreen:                                
                                await Shell.Current.Navigation.PushAsync(new FavoriteOrder(Convert.ToString(Application.Current.Properties["orderid"])));
                                break;
                            case RedirectScreen.OrderStatusScreen:

                                // Order status is only pushed for users with DisplayOrderStatus;
                                // others see a long toast instead of navigating.
                                if (App.Database.GetCurrentUserDetails().DisplayOrderStatus)
                                {
                                    await Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().LongAlert(InsufficientprivilegesforOrderStatus);
                                }
                                break;
                            default:
                                if (App.Database.GetCurrentUserDetails().DisplayOrderStatus)
                                {
                                    await Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().LongAlert(InsufficientprivilegesforOrderStatus);
                                }
                                break;                                
                        }
                        // Clearing orderid, screen and IsNotificationTapped after navigation stops
                        // the next appearance from repeating this redirect.
                        Application.Current.Properties["orderid"] = null;
                        Application.Current.Properties["screen"] = null;
                        Application.Current.Properties["IsNotificationTapped"] = false;
                        // WorkOrderDetails is replaced with a fresh object, so its earlier values
                        // are dropped. ShipToID falls back to an empty string when there is no
                        // stored order header or its ShipTo is blank.
                        HomepageVM.WorkOrderDetails = new WorkOrderResponseBO();
                        var table = App.Database.GetOrderHeader();
                        HomepageVM.ShipToID = table != null && !string.IsNullOrWhiteSpace(table.ShipTo) ? table.ShipTo : "";
                        HomepageVM.WorkOrderDetails.ShipToAddress = strlocation ?? "";
                    }
                    else if (Application.Current.Properties.ContainsKey("IsNotificationTapped") && Convert.ToBoolean(Application.Current.Properties["IsNotificationTapped"]))
                    {
                        // A tap with no order id always opens order status, without the privilege
                        // check used in the order id branch.
                        await Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
                        Application.Current.Properties["IsNotificationTapped"] = false;
                        HomepageVM.WorkOrderDetails = new WorkOrderResponseBO();
                        var table = App.Database.GetOrderHeader();
                        HomepageVM.ShipToID = table != null && !string.IsNullOrWhiteSpace(table.ShipTo) ? table.ShipTo : "";
                        HomepageVM.WorkOrderDetails.ShipToAddress = strlocation != null ? strlocation : "";
                    }
                    else
                    {
                        // With no redirect pending, the suggestion list, home page response and
                        // work order details are reset before the summary is rebuilt from the
                        // database.
                        HomepageVM.SugListVisible = false;
                        HomepageVM.HomePageResponse = new HomePageResponseBO();
                        HomepageVM.WorkOrderDetails = new WorkOrderResponseBO();
                        var userDetails = App.Database.GetCurrentUserDetails();                        
                        var orderHeader = new OrderDetailsTable();
                        // A pending TrackingNumber is a work order handed to the app. It is
                        // processed once here and cleared at the end of this block.
                        if (Application.Current.Properties.ContainsKey("TrackingNumber") && Application.Current.Properties["TrackingNumber"] != null)
                        {
                            var orderheaderdetails = App.Database.GetOrderHeader();
                            var WorkOrderNo = Convert.ToString(Application.Current.Properties["TrackingNumber"]);
                            orderHeader.ShipTo = "";
                            string bypasscheckWO = string.Empty;
                            string bypassVWOCheck = App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID;
                            // A third-party company id of "0" is replaced by an empty string; any
                            // other value is kept as stored.
                            if (App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID == "0")
                                bypassVWOCheck = string.Empty;
                            else
                                bypassVWOCheck = App.Database.GetCurrentUserDetails().Session_THIRDPARTY_COMP_ID;
                            // The cart is cleared only when a different work order is already
                            // stored. For example, stored "A" with tracking "B" clears the cart
                            // and checks "B"; no stored work order only checks "B"; stored "B"
                            // with tracking "B" does neither.
                            if (orderheaderdetails != null && !string.IsNullOrWhiteSpace(orderheaderdetails.WorkOrder) && orderheaderdetails.WorkOrder != Convert.ToString(Application.Current.Properties["TrackingNumber"]))
                            {
                                App.Database.ClearShoppingCart(true);
                            }
                            if (orderheaderdetails == null || string.IsNullOrWhiteSpace(orderheaderdetails.WorkOrder) || orderheaderdetails.WorkOrder != Convert.ToString(Application.Current.Properties["TrackingNumber"]))
                            {                                
                                await WorkOrderHelper.CheckWorkOrder(WorkOrderNo,true);
                            }
                            // Runs on the first launch ever, or when both previous and current
                            // version or build are known and differ.
                            if(VersionTracking.IsFirstLaunchEver || (VersionTracking.PreviousVersion != null && VersionTracking.CurrentVersion != null &&
                                VersionTracking.PreviousVersion != VersionTracking.CurrentVersion) ||
                                (VersionTracking.PreviousBuild != null && VersionTracking.CurrentBuild != null &&
                                VersionTracking.PreviousBuild != VersionTracking.CurrentBuild))
                            {
                                var previouversion = Preferences.Get("PreviousVersion", "nothing");

                                // The stored string has the form version + "." + build; for
                                // version "2.1" and build "7" it is "2.1.7". Release notes pop up
                                // only when that stored value differs, and it is rewritten
                                // afterwards so they appear once per build.
                                if (previouversion != null && previouversion != VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild)
                                {
                                    await Shell.Current.Navigation.ShowPopupAsync(new ReleaseNotesPopup());
                                    this.HomepageVM.IsReleaseNotesShown = true;

                                    // When the user chose history inside the release notes popup,
                                    // the history page is opened. IsWOHistoryShow is set to
                                    // "True", which suppresses the work order history popup below.
                                    if (Preferences.Get("IsHistoryClicked", "NotSelected") == "True")
                                    {
                                        Preferences.Set("IsWOHistoryShow", "True");
                                        Preferences.Set("IsFromSC", "True");
                                        Preferences.Set("IsHistoryClicked", "False");
                                        await Shell.Current.Navigation.PushAsync(new ReleaseNotesHistoryWebView());

                                    }                                    
                                }

                                Preferences.Set("PreviousVersion", VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild);


                            }

                            // The work order history popup shows when IsWOHistoryShow has never
                            // been saved or is saved as "False"; any other stored value skips it.
                            if (Preferences.ContainsKey("IsWOHistoryShow"))
                            {
                                if (Preferences.Get("IsWOHistoryShow", "False") == "False")
                                {
                                    await WorkOrderHelper.showhistoryPopup(WorkOrderNo);
                                }

                            }
                            else
                            {
                                await WorkOrderHelper.showhistoryPopup(WorkOrderNo);
                            }
                            // Clearing the tracking number means the check, cart clearing and
                            // popups above run only once per handed-in work order.
                            Application.Current.Properties["TrackingNumber"] = null;

                        }
                        // The header is read again because CheckWorkOrder and ClearShoppingCart
                        // above may have changed it.
                        var orderheaderdetails1 = App.Database.GetOrderHeader();
                        if (orderheaderdetails1 != null && !string.IsNullOrWhiteSpace(orderheaderdetails1.WorkOrder))
                        {
                            HomepageVM.TrackingNum = orderheaderdetails1.WorkOrder;
                            HomepageVM.ShipToID = !string.IsNullOrWhiteSpace(orderheaderdetails1.ShipTo) ? orderheaderdetails1.ShipTo : "";
                            var shipTo = App.Database.GetShipToRecords("");
                            // The ship-to record whose key matches the header's ShipTo supplies
                            // the address text shown on the home page.
                            HomepageVM.WorkOrderDetails.ShipToAddress = shipTo.FirstOrDefault(x => x.Key == orderheaderdetails1.ShipTo).Value;
                            if (!string.IsNullOrWhiteSpace(HomepageVM.WorkOrderDetails.ShipToAddress))
                            {
                                // Strips dashes and then the ship-to code from the address. For
                                // example, "S01 - Main St" with code "S01" becomes "S01  Main St"
                                // and then "  Main St". A blank match shows "-" instead.
                                HomepageVM.WorkOrderDetails.ShipToAddress = HomepageVM.WorkOrderDetails.ShipToAddress.Replace("-", "");
                                HomepageVM.WorkOrderDetails.ShipToAddress = HomepageVM.WorkOrderDetails.ShipToAddress.Replace(orderheaderdetails1.ShipTo, ""); //Replace the Shipto code from shipto address
                            }
                            else
                            {
                                HomepageVM.WorkOrderDetails.ShipToAddress = "-";
                            }
                            HomepageVM.WOVisibility = true;
                            var PopupPartRecords = App.Database.GetWOParts();
                            // The history button appears only when at least one work order part is
                            // stored locally.
                            if (PopupPartRecords != null && PopupPartRecords.Count > 0)
                            {
                                HomepageVM.ShowHistoryBTnVisible = true;
                            }
                            else
                            {
                                HomepageVM.ShowHistoryBTnVisible = false;
                            }

                        }
                        else
                        {
                            HomepageVM.WOVisibility = false;
                        }
                        MessagingCenter.Send("TitleView", "UpdateCartCount");
                        MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
                        // The predicate assigns false and returns false, so FirstOrDefault walks
                        // every "req_appr" tile and clears DisplayNotifCount on all of them.
                        HomepageVM.TileList.Where(x => x.TileImage == "req_appr").FirstOrDefault(s => s.DisplayNotifCount = false);
                        // This predicate assigns true and returns true, so FirstOrDefault stops at
                        // the first "req_appr" tile, and only that tile gets ShowActiveIndicator
                        // set.
                        HomepageVM.TileList.Where(x => x.TileImage == "req_appr").FirstOrDefault(s => s.ShowActiveIndicator = true);
                        if (HomepageVM.TileList == null || HomepageVM.TileList.Count == 0)
                        {
                            // Page load is only started when the tile list is empty and no load is
                            // already in progress, which avoids a second concurrent load.
                            if (!HomepageVM.IsPageLoading)
                            {
                                HomepageVM.PageLoad();
                            }
                        }
                    }
                    UserProfileTable userdetails = App.Database.GetCurrentUserDetails();
                    // Runs after whichever branch above was taken. The arguments are positional
                    // and must stay in the order the parameter bag declares; the user name is sent
                    // as "LastName,FirstName".
                    var response = await APIHelper.CallAPIAsync(SC.moduleNames.Menu, SC.methodNames.Menu_GetMasterData,
                                new ParameterBag<string, string, string, string, bool, bool, bool, bool, bool, bool, bool, string, string,
                                string>(userdetails.UserID, userdetails.BusinessUnit, userdetails.Session_AGENTUSERID, userdetails.Session_AGENTUSERBU, true, false, false, false, userdetails.DisplayRequestorApproval, false, false, userdetails.Session_MULTISITEUSER, userdetails.LastName + "," + userdetails.FirstName, userdetails.Session_SDIEMP),
                                APIType.GARDETRATimeout, true);

                    // Any response containing "error" in any letter case is skipped, which leaves
                    // the approval count, notification count and favorite pages unchanged.
                    if (!response.ToLower().Contains("error"))
                    {
                        // The response body is a JSON-encoded string that itself holds JSON, so it
                        // is deserialized once to a string and again to MasterDataBO.
                        string jsondata = JsonConvert.DeserializeObject<string>(response);
                        if (!string.IsNullOrWhiteSpace(jsondata))
                        {
                            var masterData = JsonConvert.DeserializeObject<MasterDataBO>(jsondata);
                            if (masterData != null && masterData.RequestorApprovalCount != null && masterData.RequestorApprovalCount.Count > 0)
                            {
                                // Only the first RequestorApprovalCount entry's TOTAL_COUNT is
                                // published; a missing or empty list publishes "0".
                                MessagingCenter.Send(this, "ReqAprCount", masterData.RequestorApprovalCount[0].TOTAL_COUNT);
                            }
                            else
                            {
                                MessagingCenter.Send(this, "ReqAprCount", "0");
                            }
                            // The unread notification count comes from the first NotificationCount
                            // entry and is saved with SNo 1 before the title view is told to
                            // refresh its badge.
                            NotificationCountTable notificationCount = new NotificationCountTable()
                            {
                                NotificationCount = Convert.ToDouble(masterData.NotificationCount[0].NotificationCount),
                                SNo = 1
                            };
                            App.Database.SaveUnArchiveNotificationCount(notificationCount);
                            MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");

                            // Save Favorite Pages
                            FavoritePagesTable favoritePage = new FavoritePagesTable();
                            // Existing favorite pages are deleted first, so the stored list
                            // reflects only the entries in this response.
                            App.Database.DeleteFavpage();
                            masterData.FavPages.AsEnumerable().GroupBy(x => x.PAGE_TITLE).ToList();
                            // Server page titles are mapped to local screen names. Titles not
                            // listed here are skipped. The one favoritePage instance is reused for
                            // every row, so AddFavPage must store its values at the moment it is
                            // called.
                            foreach (FavPage fav in masterData.FavPages)
                            {
                                switch (fav.PAGE_TITLE)
                                {
                                    // One "User Profile" favorite produces two rows, User Profile
                                    // and Order Status Emails, both with the same PAGE_ID.
                                    case "User Profile":
                                        favoritePage.DisplayPageName = "User Profile";
                                        favoritePage.PageName = "UserProfileScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        favoritePage.DisplayPageName = "Order Status Emails";
                                        favoritePage.PageName = "OrderStatusMailScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Check Order Status":
                                        favoritePage.DisplayPageName = "Check Order Status";
                                        favoritePage.PageName = "OrderStatusScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    // The "Pickup From Local Supplier" title is stored as the
                                    // Punch-Out screen.
                                    case "Pickup From Local Supplier":
                                        favoritePage.DisplayPageName = "Punch-Out";
                                        favoritePage.PageName = "PunchOutScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Favorite Item Maintenance":
                                        favoritePage.DisplayPageName = "Favorite Item Maintenance";
                                        favoritePage.PageName = "FavItemScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Non Catalog Request":
                                        favoritePage.DisplayPageName = "Non-Catalog Request";
                                        favoritePage.PageName = "NonCatalogRequestScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Waiting Requestor Approval":
                                        favoritePage.DisplayPageName = "Waiting Requestor Approval";
                                        favoritePage.PageName = "RequestorApproval";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Waiting Order Approval":
                                        favoritePage.DisplayPageName = "Waiting Order Approval";
                                        favoritePage.PageName = "OrderApproval";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Favorite Order Maintenance":
                                        favoritePage.DisplayPageName = "Favorite Order Maintenance";
                                        favoritePage.PageName = "FavoriteOrder";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Supplier Call-In":
                                        favoritePage.DisplayPageName = "Supplier Call-In";
                                        favoritePage.PageName = "SupplierOrderEntryScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Shopping Cart":
                                        favoritePage.DisplayPageName = "Shopping Cart";
                                        favoritePage.PageName = "ShoppingCartScreen";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Sourced Non-Catalog Entry":
                                        favoritePage.DisplayPageName = "Sourced Non-Catalog Entry";
                                        // For this title, the stored page name is the display text
                                        // itself rather than a screen class name.
                                        favoritePage.PageName = "Sourced Non-Catalog Entry";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                    case "Advanced Supplier Order Entry":
                                        favoritePage.DisplayPageName = "Advanced Supplier Order Entry";
                                        favoritePage.PageName = "AdvancedSupplierOrderEntry";
                                        favoritePage.PAGE_ID = fav.PAGE_ID;
                                        App.Database.AddFavPage(favoritePage);
                                        break;
                                }
                            }
                        }
                    }
                }

                // The flags are reset here on success, so that the next appearance runs the full
                // refresh again.
                RedirectOnlyOnce = false;
                // Leaves App.IsPushNotificationAndroid true so that later appearances keep running
                // the block above.
                App.IsPushNotificationAndroid = true;
            }
            catch (Exception ex)
            {
                RedirectOnlyOnce = false;
                // Any failure hides the progress bar, shows the work order area and hides the
                // order status list.
                await progressBar.HideProgressBar();
                if (HomepageVM != null)
                {
                    HomepageVM.WOVisibility = true;
                    HomepageVM.OrderStatuslistVisibility = false;
                }
                // A missing database or missing current user is treated as an expired login. The
                // user sees a short toast, and the main page is replaced with a new AppShell.
                if (App.Database?.GetCurrentUserDetails() == null)
                {
                    DependencyService.Get<IMessage>().ShortAlert(LoginTokenExpired);
                    Application.Current.MainPage = new AppShell();
                }
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        private void SearchPageTapped(object sender, EventArgs e)
        {
            // The push is not awaited, and the page's own view model is passed so the search
            // screen shares its state.
            Shell.Current.Navigation.PushAsync(new SearchPageScreen(HomepageVM));
        }
        
        private void OrderStatus_Tapped(object sender, EventArgs e)
        {
            // Opens order status without the DisplayOrderStatus check that the notification
            // redirects apply.
            Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
        }

        private async void SOE_Tapped(object sender, EventArgs e)
        {
            // Supplier order entry requires a stored work order on the order header; without one,
            // a warning alert is shown and no page is pushed.
            var orderheaderdetails = App.Database.GetOrderHeader();
            if (orderheaderdetails != null && !string.IsNullOrWhiteSpace(orderheaderdetails.WorkOrder))
            {
                await Shell.Current.Navigation.PushAsync(new SupplierOrderEntryScreen());
            }
            else
            {
                await Shell.Current.DisplayAlert(Warning, WorkOrdernotavailable, Ok);
            }
        }        
    }
}
