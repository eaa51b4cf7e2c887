/*
 * Loads and saves the signed-in user's order-status email preferences for a Xamarin.Forms screen,
 * and lets the user add or remove the screen as a favourite. The constructor reads the current
 * user profile from the local database, derives a one-letter user type and wires the commands.
 * GetItemsFromAPI must run next to fill the list, because OnSubmitTapped relies on the
 * sixteen-item, position-ordered copy it leaves in oseList. The displayed OSEList is sorted by
 * label while the server works with fixed key positions, so submission copies each flag back by
 * label before posting. Favourite changes go to the server first and are mirrored in the local
 * database only when the reply contains "true".
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Common;
using Newtonsoft.Json;
using NortaTro.Enums;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Extends OrderStatusMailModel, which is where the bindable OSEList, HeartIcon, InfoVisible
    /// and command properties and SetProperty used below come from.
    /// </summary>
    public class OrderStatusMailViewModel : OrderStatusMailModel
    {
        #region Instance Variables

        /// <summary>
        /// To store the list of order status email items
        /// </summary>
        private ObservableCollection<OrderStatusEmailListItem> oseList = new ObservableCollection<OrderStatusEmailListItem>();

        /// <summary>
        /// To store the user type
        /// </summary>
        private string User_Type = "";

        /// <summary>
        /// Popup for progress bar
        /// </summary>
        private ProgressBarView progressBar = new ProgressBarView();

        /// <summary>
        /// To store the user profile
        /// </summary>
        private UserProfileTable UserDetails = new UserProfileTable();

        /// <summary>
        /// To store the TabbarVisible flag
        /// </summary>
        private bool _tabbarvisible;
        
        #endregion

        #region Public Variables

        /// <summary>
        /// To store the _tabbarvisible flag
        /// </summary>
        public bool TabbarVisible
        {
            get { return _tabbarvisible; }
            set { SetProperty(ref _tabbarvisible, value); }
        }

        /// <summary>
        /// To store the IsFavPage flag
        /// </summary>
        public bool IsFavPage { get; set; }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor to initialize the ViewModel
        /// </summary>
        public OrderStatusMailViewModel()
        {
            // Set before the try block, so the tab bar stays visible even if the profile lookup
            // below throws.
            TabbarVisible = true;
            try
            {
                #region Getting User Profile

                // The profile is read once here and reused by both server calls. If this lookup or
                // the switch throws, the catch only logs it, leaving User_Type empty and the
                // commands assigned later in this block unset.
                UserDetails = App.Database.GetCurrentUserDetails();
                // The server expects a one-letter user type: "gardetra" maps to S, "cust" maps to
                // C, and any other value maps to V. The comparison ignores case because of
                // ToLower.
                switch (UserDetails.UserType.ToLower())
                {
                    case "gardetra":
                        User_Type = "S";
                        break;
                    case "cust":
                        User_Type = "C";
                        break;
                    default:
                        User_Type = "V";
                        break;
                }

                #endregion

                #region Setting Commands

                // The favourite state comes from the local database, keyed by the screen's class
                // name, so the heart icon reflects what is stored on the device.
                IsFavPage = App.Database.IsFavPage(nameof(Views.OrderStatusMailScreen));
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                FavPageCmd = new Command(FavpageTapped);
                // The tapped item is passed through, so OnOSEListItemTapped can find it in the
                // displayed list.
                OSEListItemTapped = new Command<OrderStatusEmailListItem>((obj) => OnOSEListItemTapped(obj));
                CancelTapped = new Command(() => OnCancelTapped());
                SubmitTapped = new Command(() => OnSubmitTapped());

                #endregion

                // Gives the bound view a non-null, empty collection until GetItemsFromAPI replaces
                // it.
                OSEList = new ObservableCollection<OrderStatusEmailListItem>();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to get the items from the API.
        /// </summary>
        public async Task GetItemsFromAPI()
        {
            try
            {
                // The progress bar is hidden on both the success path and the catch path.
                await progressBar.ShowProgressBar();
                // The order of these sixteen labels is fixed: the label at index n pairs with the
                // nth key in the switch below and the nth OST_Submit field in OnSubmitTapped. For
                // example, Approved at index 6 pairs with EMAILAPR07. Reordering or inserting a
                // label would misalign both.
                var keys = new[]
                {
                        AppResources.Created,
                        AppResources.WaitingApprovalChain,
                        AppResources.WaitingCustomerApproval,
                        AppResources.GARDETRAExchangeApproval,
                        AppResources.CustomerInfo,
                        AppResources.VendorInfo,
                        AppResources.Approved,
                        AppResources.QuoteApproved,
                        AppResources.QuoteRejected,
                        AppResources.RFQApproved,
                        AppResources.RFQRejected,
                        AppResources.RFQComplete,
                        AppResources.FullyReceived,
                        AppResources.PartialReceived,
                        AppResources.Cancelled,
                        AppResources.Delivered,
                };
                // A fresh list is built on each call, so flags from an earlier load don't carry
                // over. Every item starts false, and only keys returned by the server switch one
                // on.
                OSEList = new ObservableCollection<OrderStatusEmailListItem>();
                foreach (var item in keys)
                {
                    OSEList.Add(new OrderStatusEmailListItem()
                    {
                        OSEItem = item,
                        IsTrue = false,
                    });
                }

                // Requests the "OSE" tab data for this user. UserType and Type are upper-cased
                // here, so a null value in either throws and ends in the catch with an error
                // alert.
                string APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.UserProfile,
                                    GARDETRA.Jalvavia.API.constants.methodNames.UserProfile_tbStripUserDetails_TabClick,
                                    new
                                    {
                                        btnSelectedTab = "OSE",
                                        UserID_=  UserDetails.UserID,
                                        GroupType_ = "EDIT",
                                        UserType_ = User_Type,
                                        Session_THIRDPARTY_YORN = "FALSE",
                                        Session_THIRDPARTY_COMP_ID = UserDetails.Session_THIRDPARTY_COMP_ID,
                                        Session_THIRDPARTY_PARENT_TYPE = UserDetails.Type.ToUpper(),
                                        Session_USER_EMAIL = UserDetails.EmailAddress,
                                        Session_USER_LOCATION = UserDetails.BusinessUnit,
                                        Session_USER_NAME = UserDetails.UserID,
                                        Session_USER_YORN = "FALSE",
                                        userbu = UserDetails.BusinessUnit,
                                        usertype = UserDetails.Type.ToUpper(),
                                        UserProfileUsertype = UserDetails.UserType.ToUpper()
                                    }, APIType.GARDETRASecure, true);

                // The reply is a JSON string whose content is itself JSON, so it is unwrapped
                // twice: first to the inner string, then to a DataSet.
                string replacedstr = JsonConvert.DeserializeObject<string>(APIResponse);
                DataSet ds = JsonConvert.DeserializeObject<DataSet>(replacedstr);
                InfoVisible = false;
                // Each row of the first table names one enabled preference in its Key column. Keys
                // not listed in the switch are ignored, and a duplicate key just sets the same
                // flag again. If the set has no table, Tables[0] throws and the catch shows an
                // error.
                foreach (DataRow dtrow in ds.Tables[0].Rows)
                {
                    // Each key's trailing number is one more than the index it sets. For example,
                    // EMAILQTA08 sets OSEList[7], the QuoteApproved label.
                    switch (dtrow["Key"].ToString())
                    {
                        case "EMAILCRE01":
                            OSEList[0].IsTrue = true;
                            break;
                        case "EMAILQTW02":
                            OSEList[1].IsTrue = true;
                            break;
                        case "EMAILQTC03":
                            OSEList[2].IsTrue = true;
                            break;
                        case "EMAILQTS04":
                            OSEList[3].IsTrue = true;
                            break;
                        case "EMAILCST05":
                            OSEList[4].IsTrue = true;
                            break;
                        case "EMAILVND06":
                            OSEList[5].IsTrue = true;
                            break;
                        case "EMAILAPR07":
                            OSEList[6].IsTrue = true;
                            break;
                        case "EMAILQTA08":
                            OSEList[7].IsTrue = true;
                            break;
                        case "EMAILQTR09":
                            OSEList[8].IsTrue = true;
                            break;
                        case "EMAILRFA10":
                            OSEList[9].IsTrue = true;
                            break;
                        case "EMAILRFR11":
                            OSEList[10].IsTrue = true;
                            break;
                        case "EMAILRFC12":
                            OSEList[11].IsTrue = true;
                            break;
                        case "EMAILRCF13":
                            OSEList[12].IsTrue = true;
                            break;
                        case "EMAILRCP14":
                            OSEList[13].IsTrue = true;
                            break;
                        case "EMAILCNC15":
                            OSEList[14].IsTrue = true;
                            break;
                        case "EMAILDLF16":
                            OSEList[15].IsTrue = true;
                            break;
                    }
                }

                oseList = OSEList; //Keep the list in its original order for submission.
                // The sort is for display only. Comparing label text uses the default,
                // culture-aware string comparer, so the order depends on the translated resources.
                // This is why display positions can't be used to build the submission.
                OSEList = new ObservableCollection<OrderStatusEmailListItem>(OSEList.OrderBy(x => x.OSEItem).ToList());

                // Hidden only after the sorted list is in place.
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                // On any failure the user sees a short alert. Depending on where the failure
                // happened, the list may stay with every flag false.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Method to handle the Submit Button Tapped event
        /// </summary>
        public async void OnSubmitTapped()
        {
            try
            {
                await progressBar.ShowProgressBar();

                // Maps each displayed item back to the position-ordered oseList by matching label
                // text. If two labels matched, FirstOrDefault would pick the first.
                foreach (var ordstatusmail in OSEList)
                {
                    // FirstOrDefault gives null when oseList has no item with this label, for
                    // example before GetItemsFromAPI has loaded it. Setting IsTrue on that null
                    // throws, which ends in the catch.
                    var item = oseList.Where(x => x.OSEItem == ordstatusmail.OSEItem).FirstOrDefault();
                    item.IsTrue = ordstatusmail.IsTrue;
                }

                // Each preference is sent as the string "TRUE" or "FALSE" under a field named for
                // its key, and oseList[k] supplies the key numbered k+1. If oseList holds fewer
                // than sixteen items, the indexing throws and the catch shows the try-later alert.
                string APIResponse = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.UserProfile,
                                    GARDETRA.Jalvavia.API.constants.methodNames.UserProfile_btnOrdStatEmailSubmit_Click,
                                    new
                                    {
                                        IntiatedBy = UserDetails.UserID,
                                        UserID =  UserDetails.UserID,
                                        BusinessUnit = UserDetails.BusinessUnit,
                                        EmailAddress = UserDetails.EmailAddress,
                                        THIRDPARTY_PARENT_TYPE = UserDetails.Type,
                                        USER_LOCATION_ = UserDetails.BusinessUnit,
                                        OST_Submit_EMAILCRE01 = oseList[0].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILQTW02 = oseList[1].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILQTC03 = oseList[2].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILQTS04 = oseList[3].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILCST05 = oseList[4].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILVND06 = oseList[5].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILAPR07 = oseList[6].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILQTA08 = oseList[7].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILQTR09 = oseList[8].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILRFA10 = oseList[9].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILRFR11 = oseList[10].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILRFC12 = oseList[11].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILRCF13 = oseList[12].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILRCP14 = oseList[13].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILCNC15 = oseList[14].IsTrue ? "TRUE" : "FALSE",
                                        OST_Submit_EMAILDLF16 = oseList[15].IsTrue ? "TRUE" : "FALSE",
                                    }, APIType.GARDETRASecure, true);
                // Hidden before the response is inspected, so the bar is gone whichever message
                // follows.
                await progressBar.HideProgressBar();

                // Success is detected only by the case-sensitive substring "successfully" in the
                // raw reply. Any other reply keeps the user on this page with the try-later alert.
                if (APIResponse.Contains("successfully"))
                {
                    // Leaves the screen first, then confirms that the preferences were saved.
                    await Shell.Current.Navigation.PopAsync();
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.EmailPreferences);
                }
                else
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccurTryLater);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ErrorOccurTryLater);
            }
        }

        /// <summary>
        /// Method to handle the Cancel Button Tapped event
        /// </summary>
        public async void OnCancelTapped()
        {
            // The "//" prefix is an absolute Shell route, so Cancel jumps to HomePageScreen
            // instead of popping back one page as Submit does.
            await Shell.Current.GoToAsync("//HomePageScreen");
        }

        /// <summary>
        /// Method to handle the OrderStatusEmail ListItem Tapped event
        /// </summary>
        /// <param name="obj"></param>
        public void OnOSEListItemTapped(OrderStatusEmailListItem obj)
        {
            // If obj is not in OSEList, IndexOf returns -1 and the indexer throws. Nothing in this
            // method catches that exception.
            int index = OSEList.IndexOf(obj);
            // Flips only the in-memory flag. Nothing is sent to the server until Submit.
            OSEList[index].IsTrue = !OSEList[index].IsTrue;
        }

        /// <summary>
        /// Method to handle the Add or Remove Favourite page operations.
        /// </summary>
        /// <param name="obj"></param>
        public async void FavpageTapped(object obj)
        {
            try
            {
                // The profile is re-read here for the add request, instead of reusing the copy
                // loaded in the constructor.
                UserProfileTable UserObj = App.Database.GetCurrentUserDetails();

                string Response;
                // The branch follows the local favourite flag, so the same tap removes a favourite
                // or adds one.
                if (IsFavPage) //RemoveFavourites
                {
                    // Answering No leaves everything unchanged and makes no server call.
                    if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.RemovePage, AppResources.Yes, AppResources.No))
                    {
                        await progressBar.ShowProgressBar();
                        // The server's page id comes from the local favourite record, looked up by
                        // display name and page name. If no record is found and the lookup yields
                        // null, reading PAGE_ID throws and the catch runs.
                        Response = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Menu,
                           GARDETRA.Jalvavia.API.constants.methodNames.Menu_DeleteFavPage,
                           new
                           {
                               PageId = App.Database.GetFavPage(AppResources.OrderStatusEmails, nameof(Views.OrderStatusMailScreen)).PAGE_ID
                           }, APIType.GARDETRASecure, true);
                        await progressBar.HideProgressBar();
                        // Success is any reply containing "true", compared case-insensitively.
                        if (Response.ToLower().Contains("true"))
                        {
                            App.Database.RemoveFavPage(nameof(Views.OrderStatusMailScreen));
                            // The parent UserProfileScreen favourite is removed only from the
                            // local database. No server call is made for it.
                            if (App.Database.IsFavPage(nameof(Views.UserProfileScreen)))  //Remove Parent Page from Favourites
                            {
                                App.Database.RemoveFavPage(nameof(Views.UserProfileScreen));
                            }
                            // Re-reads the stored state instead of assuming false, so the icon
                            // matches what the database now holds.
                            IsFavPage = App.Database.IsFavPage(nameof(Views.OrderStatusMailScreen));
                            HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.PageRemoved);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                        }
                    }
                }
                else  //AddFavourites
                {
                    // Cancelling the prompt leaves everything unchanged and makes no server call.
                    if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.Addpage, AppResources.Ok, AppResources.Cancel))
                    {
                        await progressBar.ShowProgressBar();
                        // The server entry uses the "/profile" route and the "User Profile" title.
                        // The local record below uses this screen's names and the id the server
                        // returns.
                        Response = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Menu,
                          GARDETRA.Jalvavia.API.constants.methodNames.Menu_InsertFavPage,
                          new
                          {
                              PageRoute = "/profile",
                              Username = UserObj.UserID,
                              PageTitle = "User Profile",
                              BusinessUnit = UserObj.BusinessUnit
                          }, APIType.GARDETRASecure, true);
                        await progressBar.HideProgressBar();
                        // Same case-insensitive "true" check as the removal branch. A local record
                        // is added only after it passes.
                        if (Response.ToLower().Contains("true"))
                        {
                            // The first row's PAGE_ID is stored so that a later removal can send
                            // it. If the returned table has no rows, Rows[0] throws and no local
                            // record is added.
                            var res = JsonConvert.DeserializeObject<DataTable>((string)JsonConvert.DeserializeObject(Response)); //!IMP- Double serialized
                            FavoritePagesTable DestFavTable = new FavoritePagesTable()
                            {
                                PageName = nameof(Views.OrderStatusMailScreen),
                                DisplayPageName = AppResources.OrderStatusEmails,
                                PAGE_ID = res.Rows[0]["PAGE_ID"].ToString()
                            };

                            App.Database.AddFavPage(DestFavTable);
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.PageAdded);
                            // Re-reads the stored state so the heart icon follows the database.
                            IsFavPage = App.Database.IsFavPage(nameof(Views.OrderStatusMailScreen));
                            HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccured);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers both branches, so a failure in either one hides the bar and shows a
                // generic alert.
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>().ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion

    }
}
