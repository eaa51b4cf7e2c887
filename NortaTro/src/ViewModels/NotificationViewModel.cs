/*
 * Loads the current user's notifications from the server as two lists: unarchived ones, which are
 * shown as new and unread, and archived ones, which are shown as read. It exposes them grouped by
 * local calendar day for the bound screen. PageLoad fills both lists and stores the unread count
 * locally, tapping an unread item moves it to the archived list and tells the server to archive
 * it, and Clear All archives every unarchived item in one call. Loading, tapping and clearing each
 * regroup the shown list and send an UpdateNotificationUnReadCount message so other views can
 * refresh the count. The two list fields are the shared state, and the grouped collection holds
 * copies built from them.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    public class NotificationViewModel : NotificationModel
    {
        /// <summary>
        /// One progress indicator shared by the load, tap and clear operations; each of them hides
        /// it on both its success and its failure path.
        /// </summary>
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Notifications still unarchived on the server. Every entry has IsNotifyRead false until
        /// it is tapped or cleared, and the length of this list is what gets stored as the unread
        /// count.
        /// </summary>
        List<NotificationBO> UnArchiveNotifyServerList = new List<NotificationBO>();
        /// <summary>
        /// Archived notifications. Tapped and cleared items are appended here, so the archive tab
        /// shows them without reloading from the server.
        /// </summary>
        List<NotificationBO> ArchiveNotifyServerList = new List<NotificationBO>();
        /// <summary>
        /// Reused for the count writes in PageLoad and ClearAllTapped; NotificationTapped uses its
        /// own local instance instead.
        /// </summary>
        NotificationCountTable notificationCountTable = new NotificationCountTable();
        public NotificationViewModel()
        {
            try
            {
                // PageLoad is async void, so it returns to the constructor at its first pending
                // await. The assignments below therefore usually run before the data arrives, and
                // PageLoad later sets IsClearButtonVisible again from the loaded list.
                PageLoad();
                IsClearButtonVisible = false; ;
                IsNewNotification = true;
                NotificationTapCmd = new Command<NotificationBO>(NotificationTapped);
                ClearAllTapCmd = new Command(ClearAllTapped);
                ChangeTabCmd = new Command<string>(ChangeTabTapped);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Sets only the title and link. No server load runs and no commands are created, so this
        /// instance has no tap, clear or tab commands.
        /// </summary>
        public NotificationViewModel(string ScreenTitle, string Link)
        {
            try
            {
                NotificationScreenTitle = ScreenTitle;
                NotificationString = Link;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public async void PageLoad()
        {
            try
            {
                await progressBar.ShowProgressBar();
                UserProfileTable userInfo = App.Database.GetCurrentUserDetails();
                NotificationBO notificationBO = new NotificationBO();
                // Requests up to 250 unarchived (ArchiveInd N) notifications for the user, newest
                // first by DTTMADDED; the archived request below differs only in ArchiveInd Y. The
                // two calls run one after the other, and a null user here throws into the catch
                // block.
                string UnArchiveAPIresponse = await APIHelper.CallAPIAsync(moduleNames.UserNotification, methodNames.UserNotification_PagLoad, new { ReceiverId = userInfo.UserID, ArchiveInd = "N", SearchString = "", getALL = "1", PageSize = "250", StartDate = "", EndDate = "", parm_in_orderby_clause = "DTTMADDED", parm_in_sortdir = "DESC", parm_in_rsort_file = "", parm_in_logical_union = "" }, APIType.SDIAPI);
                string ArchiveAPIresponse = await APIHelper.CallAPIAsync(moduleNames.UserNotification, methodNames.UserNotification_PagLoad, new { ReceiverId = userInfo.UserID, ArchiveInd = "Y", SearchString = "", getALL = "1", PageSize = "250", StartDate = "", EndDate = "", parm_in_orderby_clause = "DTTMADDED", parm_in_sortdir = "DESC", parm_in_rsort_file = "", parm_in_logical_union = "" }, APIType.SDIAPI);
                // Each response body is a JSON string literal whose content is itself JSON. It is
                // first unwrapped to a plain string and then parsed as a DataSet whose Tables[0]
                // holds the rows.
                var UnArchiveDeserialization = (string)JsonConvert.DeserializeObject(UnArchiveAPIresponse);
                var ArchiveDeserialization = (string)JsonConvert.DeserializeObject(ArchiveAPIresponse);
                System.Data.DataSet UnArchiveUserData = JsonConvert.DeserializeObject<DataSet>(UnArchiveDeserialization);
                System.Data.DataSet ArchiveUserData = JsonConvert.DeserializeObject<DataSet>(ArchiveDeserialization);
                // RECEIVEDDATE must match MM/dd/yyyy hh:mm:ss:tt exactly, with a colon before AM
                // or PM; any row that fails to parse throws, and the whole load ends in the catch
                // block. The time is read as New York time and converted to the device's local
                // zone. NotifyDateTime keeps only the local day for grouping, while NotifyTime
                // keeps the full time for sorting and display.
                UnArchiveNotifyServerList = UnArchiveUserData.Tables[0].AsEnumerable().Select(dataRow => new NotificationBO
                {
                    NotifyId = dataRow.Field<double>("NOTIFY_ID"),
                    NotifyDateTime = TimeZoneInfo.ConvertTime(DateTime.ParseExact(dataRow.Field<string>("RECEIVEDDATE"), "MM/dd/yyyy hh:mm:ss:tt", System.Globalization.CultureInfo.InvariantCulture), TimeZoneInfo.FindSystemTimeZoneById("America/New_York"), TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id)).Date,
                    NotifyTitle = dataRow.Field<string>("TITLE"),
                    NotifyDesc = dataRow.Field<string>("NOTIFY_DESC"),
                    NotifyLink = dataRow.Field<string>("LINK"),
                    NotifyType = dataRow.Field<string>("NOTIFY_TYPE"),
                    NotifyTime = TimeZoneInfo.ConvertTime(DateTime.ParseExact(dataRow.Field<string>("RECEIVEDDATE"), "MM/dd/yyyy hh:mm:ss:tt", System.Globalization.CultureInfo.InvariantCulture), TimeZoneInfo.FindSystemTimeZoneById("America/New_York"), TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id)),
                    IsNotifyRead = false,
                }).ToList();
                // Same mapping for archived rows, except that they are marked read, so read state
                // and list membership agree.
                ArchiveNotifyServerList = ArchiveUserData.Tables[0].AsEnumerable().Select(dataRow => new NotificationBO
                {
                    NotifyId = dataRow.Field<double>("NOTIFY_ID"),
                    NotifyDateTime = TimeZoneInfo.ConvertTime(DateTime.ParseExact(dataRow.Field<string>("RECEIVEDDATE"), "MM/dd/yyyy hh:mm:ss:tt", System.Globalization.CultureInfo.InvariantCulture), TimeZoneInfo.FindSystemTimeZoneById("America/New_York"), TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id)).Date,
                    NotifyTitle = dataRow.Field<string>("TITLE"),
                    NotifyDesc = dataRow.Field<string>("NOTIFY_DESC"),
                    NotifyLink = dataRow.Field<string>("LINK"),
                    NotifyType = dataRow.Field<string>("NOTIFY_TYPE"),
                    NotifyTime = TimeZoneInfo.ConvertTime(DateTime.ParseExact(dataRow.Field<string>("RECEIVEDDATE"), "MM/dd/yyyy hh:mm:ss:tt", System.Globalization.CultureInfo.InvariantCulture), TimeZoneInfo.FindSystemTimeZoneById("America/New_York"), TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id)),
                    IsNotifyRead = true,
                }).ToList();
                // update notification count in DB  
                if (App.Database.GetUnArchiveNotificationCount() != null)
                {
                    // The count row is always written with SNo 1, and both branches store the same
                    // values, so the count is saved whether or not a row already exists.
                    notificationCountTable.SNo = 1;
                    // Select maps each item to a bool without filtering, so Count is the number of
                    // unarchived items; for example, 7 unarchived items store 7.
                    notificationCountTable.NotificationCount = UnArchiveNotifyServerList.Select(x => !x.IsNotifyRead).Count();
                    App.Database.SaveUnArchiveNotificationCount(notificationCountTable);
                }
                else
                {
                    notificationCountTable.SNo = 1;
                    notificationCountTable.NotificationCount = UnArchiveNotifyServerList.Select(x => !x.IsNotifyRead).Count();
                    App.Database.SaveUnArchiveNotificationCount(notificationCountTable);
                }

                // GroupNotificationList has no await outside its catch block, so it finishes
                // synchronously and NoRecordsVisible is current when the next line reads it.
                GroupNotificationList(UnArchiveNotifyServerList);
                IsClearButtonVisible = !NoRecordsVisible;
                // Tells subscribers to the TitleView string sender that the stored unread count
                // has changed.
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // Hiding here keeps the indicator from staying up when the request, the JSON
                // parsing or the date parsing fails.
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Archives the tapped item locally and on the server and refreshes the tab it came from.
        /// It then routes by NotifyType and title text to an order status, favorite order, favorite
        /// item or detail screen. itemData is a copy made by GroupNotificationList, not the list
        /// element itself.
        /// </summary>
        async void NotificationTapped(NotificationBO itemData)
        {
            try
            {
                await progressBar.ShowProgressBar();
                // Kept before the flag changes so the tab refresh below can tell whether the item
                // came from the new tab or the archived tab.
                bool isread = itemData.IsNotifyRead;
                if (!itemData.IsNotifyRead)
                {
                    itemData.IsNotifyRead = true;
                    ArchiveNotifyServerList.Add(itemData);
                    // Removal goes by NotifyId because itemData is a copy and matches no list
                    // element by reference; the copy itself is what gets added to the archive.
                    UnArchiveNotifyServerList.Remove(UnArchiveNotifyServerList.Where(x => x.NotifyId == itemData.NotifyId).FirstOrDefault());

                }
                #region Update Notification UnReadCount
                // Unlike PageLoad, this writes the count only when a count row already exists.
                NotificationCountTable notificationCountTable = new NotificationCountTable(); ;
                if (App.Database.GetUnArchiveNotificationCount() != null)
                {
                    notificationCountTable.SNo = 1;
                    notificationCountTable.NotificationCount = UnArchiveNotifyServerList.Select(x => !x.IsNotifyRead).Count();
                    App.Database.SaveUnArchiveNotificationCount(notificationCountTable);

                }
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
                #endregion

                #region Change Read Status

                UserProfileTable userProf = App.Database.GetCurrentUserDetails();
                NotifyId notifyId = new NotifyId();
                notifyId.NotifyIds = Convert.ToString(itemData.NotifyId);
                List<NotifyId> notifyIdList = new List<NotifyId>();
                notifyIdList.Add(notifyId);
                // The archive call is sent even when the item was already read. With no user
                // profile the call is skipped, but the branches below that read
                // userProf.DisplayOrderStatus would then throw into the catch block.
                if (userProf != null)
                {
                    await APIHelper.CallAPIAsync(moduleNames.UserNotification, methodNames.UserNotification_imgArchive_Command, new { UserId = userProf.UserID, ArchiveInd = "Y", notify_ids = notifyIdList }, APIType.SDIAPI);
                }
                #endregion

                // An unread item was on the New tab, so that tab is regrouped without it; any
                // other string, such as the single space, shows the archived tab.
                ChangeTabTapped(!isread?"New":" ");
                await progressBar.HideProgressBar();

                #region On Notification Click navigate to order/Item to WOD in screens
                // Routing uses two separate if chains, so one tap passes through both: the first
                // covers AQO, ASN and detail notifications, the second covers ORD, FORD and FITM.
                // For AQO the order number is the third '#'-separated field, so title A#B#C gives
                // C. A title with fewer than two '#' throws, and the catch block shows the
                // no-content alert.
                if (itemData.NotifyTitle.Contains("Action Needed") && itemData.NotifyType == "AQO")
                {
                    string[] notify = itemData.NotifyTitle.Split('#');
                    // Permission for Display orderstatus based on store
                    if (userProf.DisplayOrderStatus)
                    {
                        //navigate to Order Status
                        OrderStatusScreen orderStatusScreen = new OrderStatusScreen(new System.Collections.ObjectModel.ObservableCollection<OrderStatusBO>(), notify[2], true);
                        await Shell.Current.Navigation.PushAsync(orderStatusScreen);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.InsufficientprivilegesforOrderStatus);
                    }
                }
                else if (itemData.NotifyTitle.ToLower().Contains("asn notification") && itemData.NotifyType == "ASN")
                {
                    // The title is matched case-insensitively. The order number is again the third
                    // '#'-separated field, and the screen opens with its flag true, as in the AQO
                    // case.
                    string[] notify = itemData.NotifyTitle.Split('#').ToArray();
                    // Permission for Display orderstatus based on store
                    if (userProf.DisplayOrderStatus)
                    {
                        //navigate to Order Status
                        OrderStatusScreen orderStatusScreen = new OrderStatusScreen(new System.Collections.ObjectModel.ObservableCollection<OrderStatusBO>(), notify[2], true);
                        await Shell.Current.Navigation.PushAsync(orderStatusScreen);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.InsufficientprivilegesforOrderStatus);
                    }
                }
                else if (!itemData.NotifyTitle.ToLower().Contains("order number"))
                {

                    // Only titles with no '-'-separated part containing wm, and a type other than
                    // ORD, FORD or FITM, reach the detail screen; those three types are handled by
                    // the second chain.
                    if (itemData.NotifyTitle.Split('-').Where(x => x.ToLower().Contains("wm")).Count() == 0 && itemData.NotifyType != "ORD" && itemData.NotifyType != "FORD" && itemData.NotifyType != "FITM")
                    {
                        if (string.IsNullOrWhiteSpace(itemData.NotifyLink))
                        {
                            await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.NoContent, AppResources.Ok);
                        }
                        else
                        {
                            // Fetches the notification's content by its link. The reply is
                            // unwrapped from a JSON string the same way as in PageLoad and passed
                            // to the detail screen as text.
                            string responsefromModule = await APIHelper.CallAPIAsync(moduleNames.UserNotification, methodNames.UserNotification_NotifyDetail, new
                            {
                                parm_in_notify_link = itemData.NotifyLink
                            }, APIType.SDIAPI);
                            var jsonObjectResult = (string)JsonConvert.DeserializeObject(responsefromModule);
                            await Shell.Current.Navigation.PushAsync(new NotificationDetailScreen(itemData.NotifyTitle, jsonObjectResult));
                        }

                    }
                }
                // The order number is the first space-separated word containing wm in any case. If
                // no such word exists, OrderNo is null and is passed on as is. This screen opens
                // with its flag false.
                if (itemData.NotifyTitle.ToLower().Contains("order number") && itemData.NotifyType == "ORD")
                {
                    string OrderNo = itemData.NotifyTitle.Split(' ').Where(x => x.ToLower().Contains("wm")).FirstOrDefault();
                    // Permission for Display orderstatus based on store
                    if (userProf.DisplayOrderStatus)
                    {
                        //navigate to Order Status
                        OrderStatusScreen orderStatusScreen = new OrderStatusScreen(new System.Collections.ObjectModel.ObservableCollection<OrderStatusBO>(), OrderNo, false);
                        await Shell.Current.Navigation.PushAsync(orderStatusScreen);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.InsufficientprivilegesforOrderStatus);
                    }
                }
                else if (itemData.NotifyTitle.Split('-').Where(x => x.ToLower().Contains("wm")).Count() > 0 && itemData.NotifyType == "ORD")
                {
                    string OrderNo = itemData.NotifyTitle.Split('-').Where(x => x.ToLower().Contains("wm")).FirstOrDefault();
                    // Permission for Display orderstatus based on store
                    if (userProf.DisplayOrderStatus)
                    {
                        //navigate to Order Status
                        OrderStatusScreen orderStatusScreen = new OrderStatusScreen(new System.Collections.ObjectModel.ObservableCollection<OrderStatusBO>(), OrderNo.Trim(), false);
                        await Shell.Current.Navigation.PushAsync(orderStatusScreen);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.InsufficientprivilegesforOrderStatus);
                    }
                }
                else if (itemData.NotifyType == "FORD")
                {

                    // The favorite order text lies between the first 'Order : ' and the last '
                    // shared'. For example, Order : ABC shared gives pFrom 0 + 8 = 8 and pTo 11,
                    // so Substring(8, 3) is ABC. Without ' shared', pTo is -1 and Substring throws
                    // into the catch block.
                    int pFrom = itemData.NotifyTitle.IndexOf("Order : ") + "Order : ".Length;
                    int pTo = itemData.NotifyTitle.LastIndexOf(" shared");

                    String FavoriteOrderDt = itemData.NotifyTitle.Substring(pFrom, pTo - pFrom);
                    //navigate to Ord 
                    FavoriteOrder FavoriteOrder = new FavoriteOrder(FavoriteOrderDt);
                    await Shell.Current.Navigation.PushAsync(FavoriteOrder);
                }
                else if (itemData.NotifyType == "FITM")
                {
                    // Same extraction using 'Item : ', which is 7 characters long. For example,
                    // Item : 123 shared gives pFrom 7 and pTo 10, so the item number is 123.
                    int pFrom = itemData.NotifyTitle.IndexOf("Item : ") + "Item : ".Length;
                    int pTo = itemData.NotifyTitle.LastIndexOf(" shared");

                    String ItemNo = itemData.NotifyTitle.Substring(pFrom, pTo - pFrom);
                    FavItemScreen FavItemScreen = new FavItemScreen(ItemNo);
                    await Shell.Current.Navigation.PushAsync(FavItemScreen);
                }else if (itemData.NotifyTitle.ToLower().Contains("wo")  && itemData.NotifyType == "ORD")
                {
                    // Reached only for ORD titles that contain wo but have neither order number
                    // text nor a '-'-part with wm. The last '-'-part is split on '#' and the text
                    // after the first '#' is used, so Work - WO#77 gives 77. A last part without
                    // '#' throws into the catch block.
                    var fromOrd = itemData.NotifyTitle.Split('-').ToArray();
                    var value= fromOrd[fromOrd.Length-1].Split('#').ToArray();
                    // Permission for Display orderstatus based on store
                    if (userProf.DisplayOrderStatus)
                    {
                        //navigate to Order Status
                        OrderStatusScreen orderStatusScreen = new OrderStatusScreen(new System.Collections.ObjectModel.ObservableCollection<OrderStatusBO>(), value[1], true);
                        await Shell.Current.Navigation.PushAsync(orderStatusScreen);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().LongAlert(AppResources.InsufficientprivilegesforOrderStatus);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure during the tap, including an index or substring error from an
                // unexpected title format, ends with the no-content alert.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
                await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.NoContent, AppResources.Ok);
            }
        }
        /// <summary>
        /// Builds the bound grouped list from the given notifications. It sorts by local day and
        /// then by time, both newest first, groups by day, and copies each item with a 12-hour time
        /// string. GroupBy keeps the order in which keys first appear, so groups come out newest
        /// day first and their items stay newest first.
        /// </summary>
        public async void GroupNotificationList(List<NotificationBO> notificationBOs)
        {
            try
            {
                GroupedNotificationsByDateTime = (from e in (from e in notificationBOs orderby e.NotifyDateTime descending, e.NotifyTime descending select e).GroupBy(x => x.NotifyDateTime)

                                                  select new GroupedNotificationByDateTime(e.Select(itm => new NotificationBO
                                                  {
                                                      NotifyId = itm.NotifyId,
                                                      NotifyTitle = itm.NotifyTitle,
                                                      NotifyType = itm.NotifyType,
                                                      NotifyDesc = itm.NotifyDesc,
                                                      NotifyLink = itm.NotifyLink,
                                                      NotifyDateTime = itm.NotifyDateTime,
                                                      NotifyTime = itm.NotifyTime,
                                                      NotifyTimeInString = itm.NotifyTime.ToString("hh:mm tt"),
                                                      IsNotifyRead = itm.IsNotifyRead
                                                  }).ToList())
                                                  {
                                                      // Headers are chosen by date: today's date gives
                                                      // Today, dates before yesterday give the date as
                                                      // MM/dd/yyyy, and everything else (yesterday or any
                                                      // later date) gives Yesterday.
                                                      NotificationGroupedDateTime = e.Key == DateTime.Now.Date ? AppResources.Today : e.Key < DateTime.Now.Date.AddDays(-1) ? e.Key.ToString("MM/dd/yyyy") : AppResources.Yesterday,
                                                  }).ToList();
                // An empty input list gives no groups. That sets NoRecordsVisible, and through the
                // callers it hides the clear button.
                NoRecordsVisible = GroupedNotificationsByDateTime.Count() <= 0;
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Archives all unarchived notifications with one server call flagged ALL, then moves them
        /// to the archived list and shows the now empty new tab.
        /// </summary>
        public async void ClearAllTapped(object obj)
        {
            try
            {
                await progressBar.ShowProgressBar();
                UserProfileTable userProf = App.Database.GetCurrentUserDetails();
                List<NotifyId> notifyIdList = new List<NotifyId>();
                NotifyId notifyId = new NotifyId();
                // Each item's id is added as a separate NotifyId entry, and the item is flagged
                // read before it moves to the archived list.
                foreach (var item in UnArchiveNotifyServerList)
                {
                    notifyId.NotifyIds = Convert.ToString(item.NotifyId);
                    notifyIdList.Add(new NotifyId { NotifyIds = Convert.ToString(item.NotifyId) });
                    item.IsNotifyRead = true;
                }
                // The call is sent before any item changes list, so a failing call, or a null user
                // profile, leaves every item in the list it was in, and the catch block hides the
                // indicator.
                await APIHelper.CallAPIAsync(moduleNames.UserNotification, methodNames.UserNotification_imgArchive_Command, new { UserId = userProf.UserID, ArchiveInd = "Y", notify_ids = notifyIdList, ALL = true }, APIType.SDIAPI);
                ArchiveNotifyServerList.AddRange(UnArchiveNotifyServerList);
                // A new empty list replaces the old one, whose items now also sit in the archived
                // list, so the count written below is 0.
                UnArchiveNotifyServerList = new List<NotificationBO>();
                if (App.Database.GetUnArchiveNotificationCount() != null)
                {
                    notificationCountTable.SNo = 1;
                    notificationCountTable.NotificationCount = UnArchiveNotifyServerList.Select(x => !x.IsNotifyRead).Count();
                    App.Database.SaveUnArchiveNotificationCount(notificationCountTable);
                }
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
                GroupNotificationList(UnArchiveNotifyServerList);
                IsClearButtonVisible = false;
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await progressBar.HideProgressBar();
            }
        }
        /// <summary>
        /// Switches the bound list between tabs. Exactly the string New selects unarchived
        /// notifications, and any other value, including null, selects archived ones. The clear
        /// button shows only on the New tab and only when that tab has records.
        /// </summary>
        public void ChangeTabTapped(string obj)
        {
            try
            {
                if (obj == "New")
                {
                    IsNewNotification = true;
                    GroupNotificationList(UnArchiveNotifyServerList);
                    IsClearButtonVisible = !NoRecordsVisible;
                }
                else
                {
                    IsNewNotification = IsClearButtonVisible = false;
                    GroupNotificationList(ArchiveNotifyServerList);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
    /// <summary>
    /// Payload element for the archive command: each notification id is sent as its own object in
    /// notify_ids.
    /// </summary>
    public class NotifyId
    {
        /// <summary>
        /// Holds one id, converted from the double NotifyId with Convert.ToString.
        /// </summary>
        public string NotifyIds { get; set; }
    }
}
