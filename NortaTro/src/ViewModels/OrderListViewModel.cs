using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using GARDETRA.Jalvavia.API.constants;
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
    /// <summary>
    /// Backs Views/OrderListScreen for both approval lists: "OrderApproval" (orders waiting for
    /// this approver) and "RequestorApproval" (orders waiting for the requestor's approval).
    /// </summary>
    public class OrderListViewModel : OrderListModel
    {
        readonly string screenName;
        readonly OrderListScreen page;
        readonly ProgressBarView progressBar = new ProgressBarView();
        List<OrderDetailsBO> allOrders = new List<OrderDetailsBO>();
        bool isFavPage;

        bool _isRefreshing;
        public bool IsRefreshing { get { return _isRefreshing; } set { SetProperty(ref _isRefreshing, value); } }
        ICommand _refreshCmd;
        public ICommand RefreshCmd { get { return _refreshCmd; } set { SetProperty(ref _refreshCmd, value); } }
        public List<string> ReqAprDeclineReasons { get; set; }

        bool IsOrderApproval { get { return screenName == "OrderApproval"; } }
        string FavPageName { get { return IsOrderApproval ? "OrderApproval" : "RequestorApproval"; } }

        public OrderListViewModel(string screenName, OrderListScreen page)
        {
            try
            {
                this.screenName = screenName;
                this.page = page;
                TitlePage = IsOrderApproval ? AppResources.ApproveOrder : AppResources.RequestorApproval;
                OrderList = new ObservableCollection<OrderDetailsBO>();
                ReqAprDeclineReasons = new List<string> { AppResources.SelectyourReason };
                IsSearchBarVisible = true;
                SelectAllVisiblity = true;
                FilterVisiblity = false;
                PAStatus_ADBtnVisible = false;
                isFavPage = App.Database.IsFavPage(FavPageName);
                HeartIcon = isFavPage ? "filled_heart" : "empty_heart";
                SearchOrderCmd = new Command(SearchOrder);
                RefreshCmd = new Command(async () => { await PageLoad(); IsRefreshing = false; });
                SelectAllCmd = new Command(SelectAllTapped);
                OrderTapCmd = new Command<OrderDetailsBO>(OrderTapped);
                ApproveCmd = new Command(async () => await ApproveOrDecline(true));
                DeclineCmd = new Command(async () => await ApproveOrDecline(false));
                FavPageCmd = new Command(async () =>
                {
                    isFavPage = await new FavoritesHelper().HandleFavPageChange(isFavPage, TitlePage, TitlePage, FavPageName, "/" + FavPageName, App.Database.GetCurrentUserDetails());
                    HeartIcon = isFavPage ? "filled_heart" : "empty_heart";
                });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Loads the orders waiting for approval. Each order line of the server becomes one
        /// OrderDetailsBO; an empty answer shows the no-records text.
        /// </summary>
        public async Task PageLoad()
        {
            try
            {
                await progressBar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                // Filled apart and then put in place: the list's reload on return from an order's lines and the
                // page's OnAppearing load run at once.
                List<OrderDetailsBO> orders = new List<OrderDetailsBO>();
                if (IsOrderApproval)
                {
                    OrderApprovalBO request = new OrderApprovalBO
                    {
                        Session_BUSUNIT = user.BusinessUnit,
                        Session_USERID = user.UserID,
                        Session_SITEBU = user.BusinessUnit,
                        pageNo = 1,
                        itemCount = 1000
                    };
                    string result = await APIHelper.CallAPIAsync(moduleNames.OrderApproval, methodNames.OrderApproval_PageLoad, request, APIType.GARDETRASecure, true);
                    OrderApprovalResponseBO response = JsonConvert.DeserializeObject<OrderApprovalResponseBO>((string)JsonConvert.DeserializeObject(result));
                    foreach (OrderApprovalData order in response?.OrderApprovalData ?? new List<OrderApprovalData>())
                    {
                        orders.Add(new OrderDetailsBO
                        {
                            OrderNo = order.ORDER_NO,
                            WorkOrder = order.ISA_WORK_ORDER_NO,
                            OrderEnteredBy = order.OPRID_ENTERED_BY,
                            EmployeeName = order.EMPNAME,
                            PendingApprover = order.CURRENT_APPR_NAME,
                            CurrentApproverID = order.CURRENT_APPR_ID,
                            BusinessUnit = order.BUSINESS_UNIT,
                            OrderDate = order.ADD_DT,
                            OrderTotal = order.Ordertotal,
                            ApproveTotal = order.Approvaltotal,
                            OrderDescription = order.DESCR,
                            IsOrderApproval = true
                        });
                    }
                }
                else
                {
                    WaitingReqAppIBO request = new WaitingReqAppIBO
                    {
                        Session_BUSUNIT = user.BusinessUnit,
                        Session_USERID = user.UserID,
                        pageNo = 1,
                        itemCount = 1000
                    };
                    string result = await APIHelper.CallAPIAsync(moduleNames.RequestorApproval, methodNames.RequestorApproval_PageLoad, request, APIType.GARDETRASecure, true);
                    WaitingRequstAppovalResponseBO response = JsonConvert.DeserializeObject<WaitingRequstAppovalResponseBO>((string)JsonConvert.DeserializeObject(result));
                    foreach (WaitReqApprovalDt order in response?.WaitReqApprovalDt ?? new List<WaitReqApprovalDt>())
                    {
                        orders.Add(new OrderDetailsBO
                        {
                            OrderNo = order.ORDER_NO,
                            WorkOrder = order.WRK_ORDR_NUM,
                            EmployeeID = order.EMPID,
                            EmployeeName = order.EMPNAME,
                            PendingApprover = order.CURRENT_APPR_NAME,
                            CurrentApproverID = order.CURRENT_APPR_ID,
                            BusinessUnit = user.BusinessUnit,
                            OrderDate = order.ADD_DT,
                            LINE_FIELD_C6 = order.LINE_FIELD_C6,
                            IsReqApproval = true
                        });
                    }
                }
                allOrders = orders;
                SearchOrder();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            finally
            {
                await progressBar.HideProgressBar();
            }
        }

        /// <summary>
        /// Filters the loaded orders by order or work order number; an empty search shows all.
        /// </summary>
        public void SearchOrder()
        {
            try
            {
                string text = (SearchTxt ?? string.Empty).Trim().ToLower();
                OrderList = new ObservableCollection<OrderDetailsBO>(allOrders.Where(x => text == string.Empty
                    || (x.OrderNo ?? string.Empty).ToLower().Contains(text) || (x.WorkOrder ?? string.Empty).ToLower().Contains(text)));
                NoRecordsError = OrderList.Count == 0;
                OnCheckedChanged();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Approve and Decline show only while at least one order is ticked.
        /// </summary>
        public void OnCheckedChanged()
        {
            MultiSelectMode = OrderList.Any(x => x.OrderSelected);
            PAStatus_ADBtnVisible = MultiSelectMode;
            IsAllOrderSelected = OrderList.Count > 0 && OrderList.All(x => x.OrderSelected);
        }

        private void SelectAllTapped()
        {
            bool select = !IsAllOrderSelected;
            foreach (OrderDetailsBO order in OrderList)
            {
                order.OrderSelected = select;
            }
            OnCheckedChanged();
        }

        private async void OrderTapped(OrderDetailsBO order)
        {
            try
            {
                ItemListScreen itemListScreen = new ItemListScreen(screenName, order);
                itemListScreen.ApplyReload += async (s, reload) =>
                {
                    if (reload)
                    {
                        await PageLoad();
                    }
                };
                await Shell.Current.Navigation.PushAsync(itemListScreen);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// The decline reasons the server offers, after the "select your reason" entry.
        /// </summary>
        internal static async Task<List<string>> LoadDeclineReasons()
        {
            List<string> reasons = new List<string> { AppResources.SelectyourReason };
            try
            {
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                string result = await APIHelper.CallAPIAsync(moduleNames.RequestorApproval, methodNames.RequestorApproval_DeclineReason,
                    new { Session_BUSUNIT = user.BusinessUnit, Session_USERID = user.UserID }, APIType.GARDETRASecure, true);
                reasons.AddRange(JsonConvert.DeserializeObject<List<string>>((string)JsonConvert.DeserializeObject(result)) ?? new List<string>());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return reasons;
        }

        /// <summary>
        /// Approves or declines every ticked order. A decline first asks for a reason; the list
        /// is reloaded from the server afterwards.
        /// </summary>
        private async Task ApproveOrDecline(bool approve)
        {
            try
            {
                List<OrderDetailsBO> selected = OrderList.Where(x => x.OrderSelected).ToList();
                if (selected.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Select);
                    return;
                }
                if (!approve)
                {
                    if (ReqAprDeclineReasons.Count <= 1)
                    {
                        ReqAprDeclineReasons = await LoadDeclineReasons();
                    }
                    DeclineReason = null;
                    DeclineComments = string.Empty;
                    if (!await page.ShowDeclineReasonPopup(this))
                    {
                        return;
                    }
                }
                await progressBar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                string result;
                if (IsOrderApproval)
                {
                    OrderApprovalLineBO request = new OrderApprovalLineBO
                    {
                        Order_No = selected.Select(x => new OdrNoList { OrderId = x.OrderNo }).ToList(),
                        BU = user.BusinessUnit,
                        Approver = user.UserID,
                        Session_USERNAME = user.FirstName + " " + user.LastName,
                        Session_SITEBU = user.BusinessUnit,
                        User_Type = user.UserType
                    };
                    result = await APIHelper.CallAPIAsync(moduleNames.OrderApproval,
                        approve ? methodNames.OrderApproval_ApproveHeaderOrder : methodNames.OrderApproval_DeclineHeaderOrder,
                        approve ? (object)request : new { request.Order_No, request.BU, request.Approver, DeclineReason = Convert.ToString(DeclineReason), Comments = DeclineComments },
                        APIType.GARDETRASecure, true);
                }
                else if (approve)
                {
                    result = await APIHelper.CallAPIAsync(moduleNames.RequestorApproval, methodNames.RequestorApproval_ApproveClickEvent,
                        new { Session_USERID = user.UserID, Session_BUSUNIT = user.BusinessUnit, Order_No = selected.Select(x => new OdrNoList { OrderId = x.OrderNo }).ToList() },
                        APIType.GARDETRASecure, true);
                }
                else
                {
                    DeclineReasonBO request = new DeclineReasonBO
                    {
                        DeclineReason = Convert.ToString(DeclineReason),
                        Comments = DeclineComments,
                        NumberOrder = string.Join(",", selected.Select(x => x.OrderNo)),
                        ItemDetails = selected.Select(x => new ItemDetailsBO { ORDER_NO = x.OrderNo }).ToList()
                    };
                    result = await APIHelper.CallAPIAsync(moduleNames.RequestorApproval, methodNames.RequestorApproval_DeclineClickEvent, request, APIType.GARDETRASecure, true);
                }
                await progressBar.HideProgressBar();
                if (!string.IsNullOrWhiteSpace(result) && result.ToLower().Contains("success"))
                {
                    if (approve)
                    {
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Approved);
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DeclinePopup(true));
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccurred);
                }
                await PageLoad();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
