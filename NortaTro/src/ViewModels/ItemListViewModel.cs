using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
    /// Backs Views/ItemListScreen: the lines of one order. Title "OrderApproval" and
    /// "RequestorApproval" approve or decline the ticked lines; "FavoriteOrder" puts the ticked
    /// lines (all of them when none is ticked) into the local cart.
    /// </summary>
    public class ItemListViewModel : ItemListModel
    {
        readonly string screenName;
        readonly ItemListScreen page;
        readonly ProgressBarView progressBar = new ProgressBarView();
        OrderDetailsBO order;

        /// <summary>Tells the opening order list to reload once this page closes.</summary>
        public bool IsReload { get; set; }
        public OrderDetailsBO updatedOrderDetailsBO { get; set; }
        public List<string> ReqAprDeclineReasons { get; set; }
        object _declineReason;
        public object DeclineReason { get { return _declineReason; } set { SetProperty(ref _declineReason, value); } }
        string _declineComments;
        public string DeclineComments { get { return _declineComments; } set { SetProperty(ref _declineComments, value); } }

        public ItemListViewModel(string screenName, OrderDetailsBO orderDetailsBO, ItemListScreen page)
        {
            this.screenName = screenName;
            this.page = page;
            order = orderDetailsBO;
            Initialise();
            if (screenName == "FavoriteOrder")
            {
                ItemList = orderDetailsBO.LineItemBOs ?? new ObservableCollection<OrderLineItemBO>();
                NoRecordsError = ItemList.Count == 0;
            }
            else
            {
                LoadLines();
            }
        }

        /// <summary>
        /// Opened from an approval link: the keys name the order ("OrderNo" or "ORDER_NO") and
        /// its business unit ("BU").
        /// </summary>
        public ItemListViewModel(string screenName, Dictionary<string, string> orderNumber, ItemListScreen page)
        {
            this.screenName = screenName;
            this.page = page;
            string orderNo;
            string bu;
            if (!orderNumber.TryGetValue("OrderNo", out orderNo))
            {
                orderNumber.TryGetValue("ORDER_NO", out orderNo);
            }
            orderNumber.TryGetValue("BU", out bu);
            order = new OrderDetailsBO { OrderNo = orderNo, BusinessUnit = bu };
            Initialise();
            LoadLines();
        }

        void Initialise()
        {
            try
            {
                TitlePage = screenName == "FavoriteOrder" ? order.OrderNo : screenName == "OrderApproval" ? AppResources.ApproveOrder : AppResources.RequestorApproval;
                ItemList = new ObservableCollection<OrderLineItemBO>();
                ReqAprDeclineReasons = new List<string> { AppResources.SelectyourReason };
                ReorderVisiblity = screenName == "FavoriteOrder";
                PAStatus_ADBtnVisible = false;
                updatedOrderDetailsBO = order;
                ApproveCmd = new Command(async () => await ApproveOrDecline(true));
                DeclineCmd = new Command(async () => await ApproveOrDecline(false));
                SelectAllCmd = new Command(SelectAllTapped);
                ReOrderCmd = new Command(ReorderTapped);
                BackCmd = new Command(async () => await Shell.Current.Navigation.PopAsync());
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Loads the order's lines for the approver.
        /// </summary>
        async void LoadLines()
        {
            try
            {
                await progressBar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                OrderApprovalLineBO request = new OrderApprovalLineBO
                {
                    Order_No = new List<OdrNoList> { new OdrNoList { OrderId = order.OrderNo } },
                    BU = string.IsNullOrWhiteSpace(order.BusinessUnit) ? user.BusinessUnit : order.BusinessUnit,
                    Approver = user.UserID,
                    Approver_Type = screenName,
                    Session_USERNAME = user.FirstName + " " + user.LastName,
                    Session_SITEBU = user.BusinessUnit,
                    User_Type = user.UserType
                };
                string result = await APIHelper.CallAPIAsync(screenName == "OrderApproval" ? moduleNames.OrderApproval : moduleNames.RequestorApproval,
                    methodNames.OrderApprovalLine_PageLoad, request, APIType.GARDETRASecure, true);
                OrderApprovalLineResponseBO response = JsonConvert.DeserializeObject<OrderApprovalLineResponseBO>((string)JsonConvert.DeserializeObject(result));
                ItemList = new ObservableCollection<OrderLineItemBO>((response?.OrderApprovalLineData ?? new List<OrderApprovalLineData>()).Select(x => new OrderLineItemBO
                {
                    OrderNo = x.ORDER_NO,
                    ISA_INTFC_LN = (int)x.ISA_INTFC_LN,
                    ItemID = x.INV_ITEM_ID,
                    ItemDesc = x.DESCR254,
                    MfgName = x.ISA_MFG_FREEFORM,
                    MfgPartNo = x.MFG_ITM_ID,
                    SupplierPartNo = x.ITM_ID_VNDR,
                    Supplier = x.SupplierName,
                    UOM = x.UNIT_OF_MEASURE,
                    QTY = x.QTY_REQ_ORIG,
                    UnitPrice = x.NET_UNIT_PRICE,
                    ExtPrice = x.QTY_REQ_ORIG * x.NET_UNIT_PRICE,
                    EmployeeID = x.ISA_EMPLOYEE_ID,
                    ChargeCode = x.ISA_CUST_CHARGE_CD
                }));
                NoRecordsError = ItemList.Count == 0;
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
        /// Approve and Decline show only while at least one line is ticked.
        /// </summary>
        public void OnCheckedChanged()
        {
            MultiSelectMode = ItemList.Any(x => x.IsChecked);
            PAStatus_ADBtnVisible = MultiSelectMode && screenName != "FavoriteOrder";
        }

        void SelectAllTapped()
        {
            bool select = !ItemList.All(x => x.IsChecked);
            foreach (OrderLineItemBO line in ItemList)
            {
                line.IsChecked = select;
            }
            OnCheckedChanged();
        }

        /// <summary>
        /// Puts the ticked lines of the favourite order (all lines when none is ticked) into the
        /// local cart.
        /// </summary>
        void ReorderTapped()
        {
            try
            {
                List<OrderLineItemBO> lines = ItemList.Any(x => x.IsChecked) ? ItemList.Where(x => x.IsChecked).ToList() : ItemList.ToList();
                if (lines.Count == 0)
                {
                    return;
                }
                App.Database.AddToCart(lines.Select(x => new OrderLineItemsTable
                {
                    ItemID = x.ItemID,
                    ImageURL = x.ImageURL,
                    MfgName = x.MfgName,
                    MfgPartNo = x.MfgPartNo,
                    Quantity = x.QTY,
                    UOM = x.UOM,
                    ItemDesc = x.ItemDesc,
                    ItemType = x.ItemType,
                    SupplierID = x.SupplierID,
                    SupplierPartNo = x.SupplierPartNo,
                    Supplier = x.Supplier,
                    UnitPrice = x.UnitPrice
                }).ToList(), true);
                Application.Current.Properties["LocalOrder"] = true;
                DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Approves or declines the ticked lines; with every line ticked the whole order is
        /// approved or declined. A decline first asks for a reason. The page then closes and the
        /// order list reloads.
        /// </summary>
        async Task ApproveOrDecline(bool approve)
        {
            try
            {
                List<OrderLineItemBO> selected = ItemList.Where(x => x.IsChecked).ToList();
                if (selected.Count == 0)
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Select);
                    return;
                }
                if (!approve)
                {
                    if (ReqAprDeclineReasons.Count <= 1)
                    {
                        ReqAprDeclineReasons = await OrderListViewModel.LoadDeclineReasons();
                    }
                    DeclineReason = null;
                    DeclineComments = string.Empty;
                    if (!await page.ShowDeclineReasonPopup())
                    {
                        return;
                    }
                }
                await progressBar.ShowProgressBar();
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                bool wholeOrder = selected.Count == ItemList.Count;
                List<ItemDetailsBO> lines = selected.Select(x => new ItemDetailsBO { ORDER_NO = order.OrderNo, LINE_NBR = x.ISA_INTFC_LN.ToString() }).ToList();
                DeclineReasonBO request = new DeclineReasonBO
                {
                    NumberOrder = order.OrderNo,
                    LineNo = string.Join(",", lines.Select(x => x.LINE_NBR)),
                    DeclineReason = Convert.ToString(DeclineReason),
                    Comments = DeclineComments,
                    ItemDetails = lines
                };
                string result;
                if (screenName == "OrderApproval")
                {
                    result = await APIHelper.CallAPIAsync(moduleNames.OrderApproval, methodNames.ApproveOrDeclineOrder,
                        new { Approve = approve, request.NumberOrder, request.LineNo, request.DeclineReason, request.Comments, request.ItemDetails, BU = order.BusinessUnit ?? user.BusinessUnit, Approver = user.UserID },
                        APIType.GARDETRASecure, true);
                }
                else
                {
                    methodNames method = approve
                        ? (wholeOrder ? methodNames.RequestorApproval_ApproveClickEvent : methodNames.RequestorApproval_ApproveSingleLineClickEvent)
                        : (wholeOrder ? methodNames.RequestorApproval_DeclineClickEvent : methodNames.RequestorApproval_DeclineSingleLineClickEvent);
                    result = await APIHelper.CallAPIAsync(moduleNames.RequestorApproval, method, request, APIType.GARDETRASecure, true);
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
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DeclinePopup(wholeOrder));
                    }
                    IsReload = true;
                    await Shell.Current.Navigation.PopAsync();
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnErrorOccurred);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
