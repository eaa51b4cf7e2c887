/*
 * Keeps the user's list of favourite pages and opens them on tap. RefreshCmd first calls
 * Getfavpage, which fetches favourite page rows from the API for the current user and business
 * unit. If the server returns rows, Getfavpage replaces the SQLite favourite table with one entry
 * per recognised page title that the user's display flags allow. The command then reloads
 * FavPagesList from SQLite, sorted by display name. PageTappedCmd turns each stored PageName back
 * into a screen pushed on the Shell stack, or into a MessagingCenter message, so the PageName
 * strings written by Getfavpage must match its cases exactly.
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Bindable state and commands for the favourites screen; the list shown always comes from the
    /// local database, never straight from the API response.
    /// </summary>
    public class FavoritePagesViewModel : BaseViewModel

    {
        #region Private Members

        /// <summary>
        /// Backing field for the refresh indicator; RefreshCmd clears it on both the success and
        /// the failure path.
        /// </summary>
        private bool _isRefreshing;
        /// <summary>
        /// Backing field for the bound list; RefreshCmd replaces the whole collection rather than
        /// changing items in place.
        /// </summary>
        private ObservableCollection<FavoritePagesTable> _favPagesList;

        #endregion

        #region Commands

        public Command RefreshCmd { get; }
        public Command PageTappedCmd { get; }
        #endregion

        #region Properties

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }
        public ObservableCollection<FavoritePagesTable> FavPagesList
        {
            get { return _favPagesList; }
            set { SetProperty(ref _favPagesList, value); }

        }
        /// <summary>
        /// Shown just before the API call and hidden right after it; the catch in Getfavpage hides
        /// it again so an exception thrown mid-call does not leave it on screen.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        #endregion


        public FavoritePagesViewModel()
        {
            #region Command Actions

            //When user tap on refresh button on load all favourite pages of user from SQLite
            RefreshCmd = new Command(async () =>
            {
                try
                {
                   // Getfavpage catches and logs its own errors, so a failed sync still goes on to
                   // reload whatever favourites are already stored in SQLite.
                   await Getfavpage();
                    // Sorted by DisplayPageName, so "Check Order Status" is listed before
                    // "Shopping Cart" whatever order the server used.
                    FavPagesList = new ObservableCollection<FavoritePagesTable>(App.Database.GetFavouriteUserPages().OrderBy(x => x.DisplayPageName)); ;
                    // Cleared here and in the catch so the refresh indicator stops whether or not
                    // loading succeeded.
                    IsRefreshing = false;
                }
                catch (Exception Ex)
                {
                    // Reached when the database read throws; the error is logged and a short alert
                    // is shown instead of a list.
                    IsRefreshing = false;
                    ExceptionHandling.writeExceptionData(Ex.ToString(), false);
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                }
            });

            //When user tap on any favourite page then navigate user to that page accordingly
            PageTappedCmd = new Command<FavoritePagesTable>(async (page) =>
            {
                // Dispatches on the internal PageName stored by Getfavpage, not on the display
                // title; a name with no case here does nothing.
                switch (page.PageName)
                {
                    case "SupplierOrderEntryScreen":
                        await Shell.Current.Navigation.PushAsync(new SupplierOrderEntryScreen());
                        break;
                    case "RequestorApproval":
                        await Shell.Current.Navigation.PushAsync(new OrderListScreen("RequestorApproval"));
                        break;
                    case "OrderApproval":
                        await Shell.Current.Navigation.PushAsync(new OrderListScreen("OrderApproval"));
                        break;
                    case "FavoriteOrder":
                        // Favourite orders and favourite items send the same "hi" message and
                        // differ only in the int argument, 1 here and 0 for FavItemScreen; the
                        // subscriber decides what that means.
                        MessagingCenter.Send<string, int>("this", "hi", 1);
                        break;
                    case "NonCatalogRequestScreen":
                        await Shell.Current.Navigation.PushAsync(new NonCatalogRequestScreen(false));
                        break;
                    // For this page the stored PageName is the same text as the title, so it must
                    // stay identical to the value Getfavpage assigns.
                    case "Sourced Non-Catalog Entry":
                        await Shell.Current.Navigation.PushAsync(new SourcedNoncatEntry(false));
                        break;
                    case "PunchOutScreen":
                        await Shell.Current.Navigation.PushAsync(new PunchOutScreen(false));
                        break;
                    case "OrderStatusScreen":
                        await Shell.Current.Navigation.PushAsync(new OrderStatusScreen());
                        break;
                    case "ShoppingCartScreen":
                        await Shell.Current.Navigation.PushAsync(new ShoppingCartScreen());
                        break;
                    case "UserProfileScreen":
                        // The user profile is opened by sending a message rather than by pushing a
                        // page from here.
                        MessagingCenter.Send<string>("this", "userprofile");
                        break;
                    case "OrderStatusMailScreen":
                        await Shell.Current.Navigation.PushAsync(new OrderStatusMailScreen(false));
                        break;
                    case "AdvancedSupplierOrderEntry":
                        await Shell.Current.Navigation.PushAsync(new AdvancedSupplierOrderEntry(true));
                        break;
                    case "FavItemScreen":
                        MessagingCenter.Send<string, int>("this", "hi", 0);
                        break;
                }
            });

            #endregion
        }

        /// <summary>
        /// Syncs favourites from the server into SQLite; callers read the table afterwards.
        /// </summary>
        public async Task Getfavpage()
        {
            try
            {
           // The current user's ID and business unit form the request body for the API call.
           UserProfileTable Profile = App.Database.GetCurrentUserDetails();
                 var InputBO = new { UserID = Profile.UserID, BusinessUnit = Profile.BusinessUnit };
                 await progressBar.ShowProgressBar();
                 // Calls the favourite-page method of the FavPage module through the secure API
                 // type and returns the raw response text.
                 string data = await APIHelper.CallAPIAsync(moduleNames.FavPage, methodNames.GetFavPageData, InputBO, APIType.GARDETRASecure, true);
                 var Response = data;
                 await progressBar.HideProgressBar();
                 // The response is a JSON string literal that itself holds JSON. This first pass
                 // unwraps it to a plain string, and the second pass below parses that into a
                 // DataTable. If the response is not a string literal, the cast throws and the
                 // catch handles it.
                 string result = (string)JsonConvert.DeserializeObject(Response);
                 // Its display flags decide, per page, whether a server row is stored.
                 var tbl_User = App.Database.GetCurrentUserDetails();
                 if (!string.IsNullOrWhiteSpace(result))
                 {
                        var FavPageList = JsonConvert.DeserializeObject<DataTable>(result);
                        if (FavPageList != null)
                        {
                            // The old favourites are deleted only when at least one row came back,
                            // so an empty or blank result leaves the existing stored list
                            // untouched.
                            if (FavPageList.Rows.Count > 0)
                            {
                                App.Database.DeleteFavpage();

                                // Each row yields at most one stored page; which one depends on
                                // its title and the matching permission flag.
                                foreach (DataRow dr in FavPageList.Rows)
                                {
                                

                                    // A fresh object per row, so each insert gets its own record.
                                    FavoritePagesTable page = new FavoritePagesTable();
                                    // Matches the server's PAGE_TITLE exactly; titles with no case
                                    // are skipped. Each case sets a display name, the PageName
                                    // that PageTappedCmd switches on, and the server's PAGE_ID.
                                    switch (dr["PAGE_TITLE"].ToString())
                                    {
                                        case "User Profile":
                                            page.DisplayPageName = "User Profile";
                                            page.PageName = "UserProfileScreen";
                                            page.PAGE_ID = dr["PAGE_ID"].ToString();
                                            App.Database.AddFavPage(page);
                                            break;
                                        case "Check Order Status":
                                            page.DisplayPageName = "Check Order Status";
                                            page.PageName = "OrderStatusScreen";
                                            page.PAGE_ID = dr["PAGE_ID"].ToString();
                                            // The page is stored only when the user's profile
                                            // allows it; otherwise the row is dropped silently.
                                            if (tbl_User.DisplayOrderStatus)
                                            {
                                                App.Database.AddFavPage(page);
                                              }
                                               break;
                                        case "Pickup From Local Supplier":
                                             // The server title "Pickup From Local Supplier" is
                                             // shown to the user as "Punch-Out".
                                             page.DisplayPageName = "Punch-Out";
                                             page.PageName = "PunchOutScreen";
                                             page.PAGE_ID = dr["PAGE_ID"].ToString();
                                             if (tbl_User.Display_Punchout)
                                             {
                                                App.Database.AddFavPage(page);
                                              }
                                             break;
										// Stored with no permission check, like User Profile and
										// Favorite Order Maintenance.
										case "Favorite Item Maintenance":
											page.DisplayPageName = "Favorite Item Maintenance";
											page.PageName = "FavItemScreen";
											page.PAGE_ID = dr["PAGE_ID"].ToString();
											App.Database.AddFavPage(page);
											break;
										case "Non Catalog Request":
                                            // The display name adds a hyphen that the server title
                                            // lacks.
                                            page.DisplayPageName = "Non-Catalog Request";
                                            page.PageName = "NonCatalogRequestScreen";
											page.PAGE_ID = dr["PAGE_ID"].ToString();
											if (tbl_User.Display_NonCatalog)
                                            {
                                                App.Database.AddFavPage(page);
                                              }
											
											break;
										
                                        case "Sourced Non-Catalog Entry":
											page.DisplayPageName = "Sourced Non-Catalog Entry";
                                            page.PageName = "Sourced Non-Catalog Entry";
											page.PAGE_ID = dr["PAGE_ID"].ToString();
											if (tbl_User.Display_Sourced_NonCatalog_Entry)
                                            {
                                                App.Database.AddFavPage(page);
                                              }
                                            break;
                                        case "Waiting Requestor Approval":
                                                page.DisplayPageName = "Waiting Requestor Approval";
                                                page.PageName = "RequestorApproval";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                if (tbl_User.DisplayRequestorApproval)
                                                {
                                                    App.Database.AddFavPage(page);
                                                }
                                                break;
                                        case "Waiting Order Approval":
                                                page.DisplayPageName = "Waiting Order Approval";
                                                page.PageName = "OrderApproval";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                if (tbl_User.DisplayApproveOrder)
                                                {
                                                    App.Database.AddFavPage(page);
                                                }
                                                break;
                                        case "Favorite Order Maintenance":
                                                page.DisplayPageName = "Favorite Order Maintenance";
                                                page.PageName = "FavoriteOrder";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                App.Database.AddFavPage(page);
                                                break;
                                        case "Supplier Call-In":
                                                page.DisplayPageName = "Supplier Call-In";
                                                page.PageName = "SupplierOrderEntryScreen";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                if (tbl_User.Display_Supplier_Order_Entry)
                                                {
                                                    App.Database.AddFavPage(page);
                                                }
                                                break;
                                        case "Shopping Cart":
                                                page.DisplayPageName = "Shopping Cart";
                                                page.PageName = "ShoppingCartScreen";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                // The cart is hidden only when the "CARTVisiblity"
                                                // property exists and is false. A missing key still
                                                // adds the page. This inner break leaves the switch
                                                // before the insert.
                                                if (Application.Current.Properties.ContainsKey("CARTVisiblity") && !Convert.ToBoolean(Application.Current.Properties["CARTVisiblity"]))
                                                {
                                                    break;
                                                }
                                                App.Database.AddFavPage(page);
                                        break;
                                        case "Advanced Supplier Order Entry":
                                                page.DisplayPageName = "Advanced Supplier Order Entry";
                                                page.PageName = "AdvancedSupplierOrderEntry";
                                                page.PAGE_ID = dr["PAGE_ID"].ToString();
                                                // The advanced entry screen is stored only when the
                                                // profile's Display_ASOE flag is set.
                                                if (tbl_User.Display_ASOE)
                                                {
                                                    App.Database.AddFavPage(page);
                                                }
                                                    break;
                                        }

                                }
                    
                           }
                }
                 }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, with no alert; the caller still reloads from SQLite
                // afterwards.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Hidden again because the exception may have come after the bar was shown but
                // before it was hidden.
                await progressBar.HideProgressBar();
            }
        }
    }
}
