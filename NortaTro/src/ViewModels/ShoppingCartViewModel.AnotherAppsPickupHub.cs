using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Timers;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Core.BL;
using NortaTro.Core.DAL;
using NortaTro.Helpers;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Views;
using NortaTro.Views.Login;
using static NortaTro.PopupScreens.ReleaseNotesPopup;
using ResxArray = NortaTro.Resources.AppResources;
using Xamarin.Forms.Maps;
using Sharpnado.MaterialFrame;
using Newtonsoft.Json;
using NortaTro.ServiceHelper;
using NortaTro.Tables;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Shopping cart view model.
    /// </summary>
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        async void OnFilterCommand(object s, bool filter)
        {
            CurrentOrderDetails.IsFavoriteOrder = filter;
            if (filter)
            {
                SCScreen.IsPageReload = true;
                var orderDetail = new FavouriteOrderDetail(CurrentOrderDetails);
                orderDetail.Click += (sender, OrderDetails) => OnPopupClosedCommand(OrderDetails);
                await progressBar.HideProgressBar();
                await Application.Current.MainPage.Navigation.PushAsync(orderDetail);
            }
            else
            {
                PlaceOrder(this.obj);
            }
        }

        public async void OnPopupClosedCommand(NortaTro.BOs.FavouriteOrderDetailBo OrderDetails)
        {
            CurrentOrderDetails.OrderCategory = OrderDetails.OrderCategory;
            CurrentOrderDetails.OrderSubCategory = OrderDetails.OrderSubCategory;
            CurrentOrderDetails.OrderDescription = OrderDetails.OrderDescription;
            CurrentOrderDetails.ImageFileBytes = OrderDetails.ImageByte;
            CurrentOrderDetails.ImageFileName = OrderDetails.FileName;
            await Shell.Current.Navigation.PopAsync();
            ProgressBarView.IsProgressBarVisible = false;
            PlaceOrder(this.obj);
        }

        /// <summary>
        /// Fixes the items.
        /// </summary>
        void FixItems()
        {
            Items.ToList().ForEach(x =>
            {
                if (string.IsNullOrWhiteSpace(x.ItemID) || x.ItemID.ToLower().Contains("noncat") || (x.FilePath != null && x.FilePath.Count > 0) || x.IsCoreCharge || (!string.IsNullOrWhiteSpace(x.AttributeName) && x.AttributeName.ToLower().Contains("form")))
                {
                    x.IsFavIconVisible = false;
                }
                else
                {
                    x.IsFavIconVisible = true;
                }

                if (string.IsNullOrWhiteSpace(x.AttributeName))
                {
                    x.AttributeName = " ";
                }

                if (!x.FormAvailable)
                {
                    x.IsFavIconVisible = false;
                }

                if (!x.AttributeName.ToLower().Contains("form") && !string.IsNullOrWhiteSpace(x.ItemID) && !x.ItemID.ToLower().Contains("noncat") && !x.IsCoreCharge )
                {
                    if (!x.IsAvailFromCatalog)
                    {
                        x.QuantPickerEnabled = false;
                        x.IsUnavailableItem = true;
                        x.IsFavIconVisible = false;
                    }
                    else
                    {
                        x.IsUnavailableItem = false;
                        x.QuantPickerEnabled = true;
                        x.IsFavIconVisible = true;
                    }
                }

            });
        }

        /// <summary>
        /// Fixes the bundled items.
        /// </summary>
        void FixBundledItems()
        {
            if (CurrentOrderDetails.OrderLineItems.Where(x => !x.ItemDesc.ToLower().Contains("core charge")).ToList().Any())
            Items.Where(x => x.ItemType == LineItemType.BundledItem).ToList().ForEach(e =>
            {
                var bundle = CurrentOrderDetails.OrderLineItems.Where(x => !x.ItemDesc.ToLower().Contains("core charge")).ToList().Where(x => x.BundleId == e.BundleId);
                if(bundle != null)
                {
                    e.Qty = (float)Math.Floor((float)bundle.Sum(x => x.Qty) / bundle.Count());
                }
            });
        }

        /// <summary>
        /// Fix up touch points
        /// </summary>
        public void FixupTouchPoints()
        {
            ItemsForCreatingOrder.Where(item => (item.ItemType == LineItemType.NonCatItem
            && (string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat")) && !string.IsNullOrWhiteSpace(item.ItemImagePath) || (!string.IsNullOrWhiteSpace(item.ItemImagePath) && item.ItemImagePath.EndsWith(".pdf")))
             && (item.FilePath.Count == 0)).ToList().ForEach(a =>
             {
                 a.USER_CHAR2 = "PU";
             });

            ItemsForCreatingOrder.Where(item => string.IsNullOrWhiteSpace(item.Location2))
            .ToList().ForEach(i => { i.Location2 = " "; });

            this.UniqueReasonlist = this.UniqueReasonlist.OrderBy(x => x.ReorderReason).ThenBy(x=> x.ReorderReasonFieldValue).ToList();
        }

        /// <summary>
        /// Gets the touch points.
        /// </summary>
        public void GetTouchPoints()
        {
            FixTouchpointsIssue();
            //Supplier Manipulation
            NonCatalogItemSuppliers.ForEach(notCatSup => notCatSup.SupplierId = notCatSup.SupplierId.Remove(notCatSup.SupplierId.Length - 1));
#if DEBUG
            CommonFunction.printLog("Non Cat Suppliers TEST: ", JsonConvert.SerializeObject(NonCatalogItemSuppliers, Formatting.Indented));
#endif
            PickupSuppliers = ItemsForCreatingOrder.Where(x => x.ItemType == LineItemType.NonCatItem && string.IsNullOrWhiteSpace(x.SupplierID)).Select(x => x.Supplier).ToList();
            OrderSuppliers = ItemsForCreatingOrder.Select(x => x.Supplier).Distinct().ToList();
            ShippingSuppliers = OrderSuppliers.Where(x => PickupSuppliers.Contains(x) == false).ToList();

            CommonFunction.printLog("Cart: ", JsonConvert.SerializeObject(CurrentOrderDetails.OrderLineItems, Formatting.Indented));
            var items = CurrentOrderDetails?.OrderLineItems.Where(x => !x.ItemDesc.ToLower().Contains("core charge")).ToList();
            if (!string.IsNullOrEmpty(PendingOrders[SCScreen.SelectedStore].DeliveryMethod))
                Task.Run(() => ApplyExistingOrder(PendingOrders[SCScreen.SelectedStore].DeliveryMethod));

            BranchDictionary.Clear();
            BranchDictionary = CreateVENDGRPTEXTDictionary(items);
            inCorrectHubResult.Clear();
            ShowIncorrectStoreWarning();
        }
        private void ShowIncorrectStoreWarning()
        {
            bool isList = CheckWarehouseAvailability(BranchDictionary);

            SCScreen.IsWarehouseVisible = isList;
            SCScreen.IsWarehouseVisible &= BranchDictionary.Keys.Any();
            IsIncorrectHub = BranchDictionary.Keys.Any();
            SCScreen.IsSingleBranch = false;
            if (!IsAvailableStoresList)
            {
                SCScreen.IsWarehouseVisible = false;
            }
        }

        /// <summary>
        /// Checks the warehouse availability of the current cart items.
        /// </summary>
        /// <returns>Whether the cart items are available in a warehouse.</returns>
        /// <param name="vGTDict">List holding vgts of current cart items.</param>
        public bool CheckWarehouseAvailability(SortedDictionary<string, string> vGTDict)
        {
            SCScreen.IsWarehouseLoading = true;
            try
            {

                var itemBOList = CurrentOrderDetails?.OrderLineItems.Where(item => !item.ItemDesc.ToLower().Contains("core charge") && Convert.ToInt32(item.WareHouse) < 900).ToList();
                bool isAllItemAvail = itemBOList.Count > 0 ? true : false;
                List<HALStoreList> result;

                result = itemBOList.GroupBy(item => item.WareHouse).Select(g => g.First()).Select(o => new HALStoreList() { Code = o.WareHouse }).ToList();
                SC_SelectedWarehouse = CommonFunction.GetClosestStore(result).Result;

                if (!isAllItemAvail)
                {
                    SCScreen.IsSingleBranch = false;
                    SCScreen.IsWarehouseVisible = false;
                }

                SCScreen.WarehousesAvailableStores.Clear();
                if (result != null && result.Count() > 1)
                {
                    var closestStore = CommonFunction.GetClosestStore(result)?.Result;
                    if (closestStore != null)
                    {
                        if (closestStore.Code == Preferences.Get(AppSettingKey.UserBranchNo, null))
                        {
                            SetCIDIMsgWhenSingleBranch(closestStore);
                        }
                        else
                        {
                            var chGrp = vGTDict.Where(w => w.Key == closestStore.Code).FirstOrDefault();
                            List<string> chGrpList = new List<string> { chGrp.Value };
                            CheckIfCorrectHUB(chGrpList);
                        }
                        result.Remove(closestStore);
                    }
                    SCScreen.WarehousesAvailableStores.AddRange(result?.OrderBy(x => x.Distance));

                    if (vGTDict.Count < 1 && !isActiveOrder)
                    {
                        SCScreen.IsWarehouseVisible = false;
                        return false;
                    }

                    SCScreen.WarehousesAvailableStores = vGTDict.Select(v => result.Where(a => a.Code == v.Key && a.isEnabled == true).FirstOrDefault()).Where(hal => hal != null).OrderBy(hal => hal.Distance).ToObservableCollection();
                    SCScreen.WarehousesAvailableStores.ForEach(i =>
                    {
                        if (SCScreen.SelectedWarehouse == i && SCScreen.WarehousesAvailableStores.Count > 1)
                        {
                            SCScreen.SelectedWarehouse = SCScreen.WarehousesAvailableStores[1];
                        }
                        i.IsSelectedWarehouse = i == SCScreen.SelectedWarehouse;
                    });
                }
                else if (result != null && result.Count() == 1)
                {
                    SCScreen.IsSingleBranch = true;
                    if (Preferences.Get(AppSettingKey.UIVariant, "HAL") == "WFS")
                    {
                        SetCIDIMsgWhenSingleBranch(result[0]);
                    }
                    CheckIfCorrectHUB(vGTDict.Values.ToList());
                    SCScreen.WarehousesAvailableStores = result.ToObservableCollection();
                }
                else
                {
                    SCScreen.IsWarehouseVisible = false;
                    return isAllItemAvail;
                    // Disable Continue button if all items not in the Warehouse
                }


                SCScreen.IsWarehouseVisible = SCScreen.WarehousesAvailableStores.Any();

                if (isAllItemAvail && SCScreen.IsWarehouseVisible)
                {
                    SCScreen.IsShowChange = true;
                    SCScreen.IsPickupExclusiveVisible = true;
                    if(!IsAvailableStoresList)
                    {
                        SCScreen.IsWarehouseVisible = false;
                        SCScreen.Warehouse_AlternateWarehouseText = DatabaseCalls.getLocalizedText("Message", "ExclusiveWarehouse");
                    }
                }

                return isAllItemAvail;
            }
            catch (Exception ex)
            {
                CommonFunction.printLog("Warehouse check error:" + ex);
                IsIncorrectHub = false;
                SCScreen.IsWarehouseVisible = false;
                SCScreen.IsWarehouseLoading = false;
                return false;
            }
            finally
            {
                SCScreen.IsWarehouseLoading = false;
            }
        }
        #region Grouping of Order List Items
        void UpdateUnavailableItemReasons()
        {
            if(IsUnavailableItemsList)
            {
                foreach (var item in Items.ToList())
                {
                    if (string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat") || (item.FilePath != null && item.FilePath.Count>0) || !string.IsNullOrWhiteSpace(item.AttributeName) && item.AttributeName.ToLower().Contains("form"))
                    {
                        item.IsFavIconVisible = false;
                    }
                    else
                    {
                        item.IsFavIconVisible = true;
                    }
                    if (!item.FormAvailable)
                    {
                        item.IsFavIconVisible = false;
                    }
                    if ((string.IsNullOrWhiteSpace(item.AttributeName) || !item.AttributeName.ToLower().Contains("form")) && !string.IsNullOrWhiteSpace(item.ItemID) && !item.ItemID.ToLower().Contains("noncat") && !item.IsCoreCharge)
                    {
                        item.IsUnavailableItem = true;
                        item.IsFavIconVisible = false;
                        item.QuantPickerEnabled = false;
                    }
                    else
                    {
                        Items.Remove(item);
                    }
                }
            }
            else
            {
                //available
                foreach (var item in Items.ToList())
                {
                    if (string.IsNullOrWhiteSpace(item.ItemID) || item.ItemID.ToLower().Contains("noncat") 
                        || (item.FilePath != null && item.FilePath.Count > 0) 
                        ||item.IsCoreCharge)
                    {
                        item.IsFavIconVisible = false;
                    }
                    else
                    {
                        item.IsFavIconVisible = true;
                    }
                    if (string.IsNullOrWhiteSpace(item.AttributeName))
                    {
                        item.AttributeName = " ";
                    }
                    if (!item.FormAvailable)
                    {
                        item.IsFavIconVisible = false;
                    }
                    if (!item.AttributeName.ToLower().Contains("form") && !item.ItemID.ToLower().Contains("noncat") && !item.IsCoreCharge)
                    {
                        if (!item.IsAvailFromCatalog)
                        {
                            item.QuantPickerEnabled = false;
                            item.IsUnavailableItem = true;
                            item.IsFavIconVisible = false;
                        }
                        else
                        {
                            item.IsUnavailableItem = false;
                            item.QuantPickerEnabled = true;
                            item.IsFavIconVisible = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Buildings the grouped items.
        /// </summary>
        void BuildingGroupedItems()
        {
            var result = (from item in Items
                         group item
                         by item.SupplierID into grp
                         orderby grp.Key
                         select new GroupedOrderLineItem(grp) { GroupKey = grp.Key }).ToList();

            pickupList = result.Where(item => string.IsNullOrWhiteSpace(item.GroupKey)).ToList();
            GroupedItems = result.Where(item => string.IsNullOrWhiteSpace(item.GroupKey) == false).ToList();

            int pickupCount = 1;
            result.ToList().ForEach(item =>
            {
                if(!(item.GroupKey == null))
                {
                    item.ExpanderName = item.GroupKey + "(" + item.Count + ")";
                    item.SupplierCount = item.Count;
                }
                if (string.IsNullOrWhiteSpace(item.GroupKey) && item.ItemType == LineItemType.NonCatItem)
                {
                    if(string.IsNullOrWhiteSpace(item.DeliveryMethod))
                        item.DeliveryMethod = LineItemType.PickupItem.ToString();
                    item.ExpanderName = "Non-Catalog" + "(" + item.Count + ")";
                    item.SupplierCount = item.Count;
                }

            });

            GroupedItems.Where(i => i.Count(x => x.ItemType == LineItemType.NonCatItem) == 0).ToList().ForEach(v =>
            {
                var splr = PickupSuppliers.FirstOrDefault(p => p == v.GroupKey);
                v.DeliveryMethod2 = string.IsNullOrWhiteSpace(splr) == false ? "Pickup" : "Ship";
            });

            FavoriteOrderAvailability();

        }
        #endregion

        #region Location
        /// <summary>
        /// Locations the type of the by delivery.
        /// </summary>
        void LocationByDeliveryType()
        {
            if (!String.IsNullOrEmpty(CurrentOrderDetails.DeliveryMethod))
            {
                IsPickupItemsAvailable = CurrentOrderDetails.DeliveryMethod.Contains("P") ? CurrentOrderDetails.IsPickupItemsAvailable : !CurrentOrderDetails.HasPickupItems;

                IsShippingItemsAvailable = CurrentOrderDetails.DeliveryMethod.Contains("S") ? CurrentOrderDetails.IsShippingItemsAvailable : !CurrentOrderDetails.HasShippingItems;
            }
            else
            {
                IsPickupItemsAvailable = CurrentOrderDetails.IsPickupItemsAvailable;

                IsShippingItemsAvailable = CurrentOrderDetails.IsShippingItemsAvailable;
            }
        }

        void SetStatesOfDeliverySwitches()
        {
#if DEBUG
            CommonFunction.printLog("GroupedItems from Setstates: ", JsonConvert.SerializeObject(GroupedItems, Formatting.Indented));
#endif
            IsSwitchDisabled = GroupedItems.Where(x => x.ItemType == LineItemType.NonCatItem).Count() == 0;
            if (!string.IsNullOrEmpty(PendingOrders[SCScreen.SelectedStore].DeliveryMethod) && (CurrentOrderDetails.DeliveryMethod != null || PendingOrders[SCScreen.SelectedStore].DeliveryMethod != CurrentOrderDetails.DeliveryMethod))
            {
                CurrentOrderDetails.DeliveryMethod = PendingOrders[SCScreen.SelectedStore].DeliveryMethod;
                Items.ToList().ForEach(x => { x.IsShipping = PendingOrders[SCScreen.SelectedStore].DeliveryMethod; });
                Items.ToList().ForEach(x => { x.USER_CHAR2 = PendingOrders[SCScreen.SelectedStore].DeliveryMethod; });
            }
            if (GroupedItems.Count()>0 && CurrentOrderDetails.DeliveryMethod != null || PendingOrders[SCScreen.SelectedStore].DeliveryMethod != CurrentOrderDetails.DeliveryMethod)
            {
                switch (CurrentOrderDetails?.DeliveryMethod)
                {
                    case "PU":
                        IsStoreShippingSwitched = true;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = true;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = false;

                        break;
                    default:
                        IsStoreShippingSwitched = false;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = false;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = false;

                        break;
                }

                GroupedItems.ToList().ForEach(x =>
                {
                    x.DeliveryMethod = CurrentOrderDetails.DeliveryMethod;
                    if (x.ItemType == LineItemType.BundledItem)
                    {
                        x.DeliveryMethod = CurrentOrderDetails.DeliveryMethod;
                    }
                });
            }
            else
            {
                switch (CurrentOrderDetails?.DeliveryMethod)
                {
                    case "SH":
                        IsStoreShippingSwitched = false;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = false;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = false;
                        break;

                    case "PU":
                        IsStoreShippingSwitched = true;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = true;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = false;


                        break;

                    case "SP":
                        IsSwitchDisabled = GroupedItems.Where(x => x.ItemType == LineItemType.NonCatItem).Count() == 0 || !CurrentOrderDetails.BackSoonStores.Any();
                        IsStoreShippingSwitched = false;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = false;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = true;

                        break;

                    case "PS":
                        IsSwitchDisabled = GroupedItems.Where(x => x.ItemType == LineItemType.NonCatItem).Count() == 0 || !CurrentOrderDetails.BackSoonStores.Any();
                        IsStoreShippingSwitched = true;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                        IsRadioShipping = true;
                        if (CurrentOrderDetails.Storeshipping != null)
                            CurrentOrderDetails.Storeshipping.Shippingswitch = true;

                        break;
                }

                GroupedItems.ToList().ForEach(x =>
                {
                    x.DeliveryMethod = CurrentOrderDetails.DeliveryMethod;
                    if (x.ItemType == LineItemType.BundledItem)
                    {
                        x.DeliveryMethod = CurrentOrderDetails.DeliveryMethod;
                    }
                });
            }
        }
        #endregion

        public List<string> reorderList { get; set; }
        public List<string> reorderReasonCodeList { get; set; }

        public ReorderReasonsBO selectedReorderReason { get; set; }

        void CheckIfCorrectHUB(List<string> DelMethodBranchCodes)
        {
            bool IsInCorrectBranchPresent = DelMethodBranchCodes.Except(inCorrectHubResult.Values.ToList()).ToList().Count == 0;

            IsIncorrectHub = IsIncorrectHub;
            if (IsIncorrectHub)
            {
                IsUserPrompt = false;
                if (!IsInCorrectBranchPresent)
                {
                    if ((isOrangePill || isPinkpill))
                    {
                        if (IsIncorrectHub)
                        {
                            var closestKeyValuePairList = inCorrectHubResult.Select(pair => new
                            {
                                PairKey = pair.Key,
                                PairValue = pair.Value,
                                Distance = CommonFunction.Calculatedistance(currentStoreInfo.Latitude, currentStoreInfo.Longitude, SCScreen.WarehousesAvailableStores.Where(x => x.Code == pair.Key).FirstOrDefault().Latitude, SCScreen.WarehousesAvailableStores.Where(x => x.Code == pair.Key).FirstOrDefault().Longtitude)
                            }).ToList().OrderBy(x => x.Distance).FirstOrDefault();

                            inCorrectHubResult.Clear();
                            inCorrectHubResult.Add(closestKeyValuePairList.PairKey, closestKeyValuePairList.PairValue);
                        }
                        string message = "";
                        if (Preferences.Get(AppSettingKey.UIVariant, "HAL") != "WFS")
                        {
                            message = Preferences.Get(AppSettingKey.UserBranchNo, "") + " needs web access to your cart. Go to " + inCorrectHubResult.FirstOrDefault().Key + " to save your cart and complete your order";
                        }
                        else
                        {
                            if (GroupedItems.Where(i => i.ItemType == LineItemType.NonCatItem && i.ItemTotalPrice <= 0).Count() == 0 && this.CurrentOrderDetails.OOSItems.Count() == 0)
                            {
                                message = Preferences.Get(AppSettingKey.UserBranchNo, "") + " needs web access to build your cart. Log onto DE/GDS to build your cart at no charge.";
                            }
                            else
                            {
                                message = Preferences.Get(AppSettingKey.UserBranchNo, "") + " needs web access to your cart. Go to " + inCorrectHubResult.FirstOrDefault().Key + " to save your cart and complete your order";
                            }
                        }
                        this.IsUserPrompt = true;
                        this.UserPromptMessage = message;
                    }
                    else
                    {
                        Preferences.Set(AppSettingKey.SelectedHubIndex, this.CheckCorrectHub(BranchDictionary));
                        GroupedItems.ForEach(i => i.IsHubCorrect = true);
                        GroupedItems.ForEach(i => i.PlantID = BranchDictionary.FirstOrDefault().Key);

                        this.SCScreen.PickupHub = Preferences.Get(AppSettingKey.Warehouse, "");
                        this.SCScreen.SelectedStore = 0;
                        this.IsShippingItemsAvailable = true;
                        this.IsPickupItemsAvailable = true;

                        this.CurrentOrderDetails.DeliveryMethod = "SH";
                        this.CurrentOrderDetails.IsPickupItemsAvailable = true;
                        this.CurrentOrderDetails.IsShippingItemsAvailable = true;
                        this.StoreAddress = CommonFunction.getAddressLine(CurrentOrderDetails.ShippingStreetAddress, CurrentOrderDetails.ShippingCity, CurrentOrderDetails.ShippingState, CurrentOrderDetails.ShippingZipCode);
                        this.StoreName = CurrentOrderDetails.ShipToDisplayName;
                        this.StoreCode = CurrentOrderDetails.ShipToCode;
                        this.PhoneNumber = CurrentOrderDetails.ShippingPhone;

                        IsUserPrompt = false;

                        if (Preferences.Get(AppSettingKey.UIVariant, "HAL") == "WFS")
                        {
                            Preferences.Set(AppSettingKey.TempStoreCode, Preferences.Get(AppSettingKey.UserBranchNo, ""));
                        }
                    }
                }
                else
                {
                    if (SCScreen.CIDI == CheckoutInventoryDeliveryIssues.StoreClosed)
                    {
                        if (Preferences.Get(AppSettingKey.UIVariant, null) != "HAL")
                        {
                            foreach (var item in SCScreen.WarehousesAvailableStores)
                            {
                                if (item.Code == Preferences.Get(AppSettingKey.UserBranchNo, null))
                                {
                                    SCScreen.IsSingleBranch = true;
                                    if (Preferences.Get(AppSettingKey.UIVariant, "HAL") == "WFS")
                                    {
                                        SetCIDIMsgWhenSingleBranch(item);
                                    }
                                }
                            }
                        }
                    }
                    else if (SCScreen.CIDI == CheckoutInventoryDeliveryIssues.InventoryCheck)
                    {
                        if (Preferences.Get(AppSettingKey.UIVariant, null) != "HAL")
                        {
                            foreach (var item in SCScreen.WarehousesAvailableStores)
                            {
                                if (item.Code == Preferences.Get(AppSettingKey.UserBranchNo, null))
                                {
                                    SCScreen.IsSingleBranch = true;
                                    if (Preferences.Get(AppSettingKey.UIVariant, "HAL") == "WFS")
                                    {
                                        SetCIDIMsgWhenSingleBranch(item);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Preferences.Get(AppSettingKey.UIVariant, null) != "HAL")
                        {
                            foreach (var item in SCScreen.WarehousesAvailableStores)
                            {
                                if (item.Code == Preferences.Get(AppSettingKey.UserBranchNo, null))
                                {
                                    SCScreen.IsSingleBranch = true;
                                    if (Preferences.Get(AppSettingKey.UIVariant, "HAL") == "WFS")
                                    {
                                        SetCIDIMsgWhenSingleBranch(item);
                                    }
                                }
                            }
                        }
                        if (Uritype == "" || Uritype == null)
                        {

                            IsUserPrompt = true;
                            if (GroupedItems.Where(i => i.ItemType == LineItemType.NonCatItem && i.ItemTotalPrice <= 0).Count() == 0 && this.CurrentOrderDetails.OOSItems.Count() == 0)
                            {
                                this.UserPromptMessage = Preferences.Get(AppSettingKey.UserBranchNo, "") + " needs web access to build your cart. Log onto DE/GDS to build your cart at no charge.";
                            }
                            else
                            {
                                this.UserPromptMessage = Preferences.Get(AppSettingKey.UserBranchNo, "") + " needs web access to your cart. Go to " + inCorrectHubResult.FirstOrDefault().Key + " to save your cart and complete your order";
                            }
                        }
                    }
                }
            }
        }

        private void SetCIDIMsgWhenSingleBranch(HALStoreList item)
        {
            if (SCScreen.CIDI == CheckoutInventoryDeliveryIssues.StoreClosed)
            {
                var closingHrs = String.IsNullOrWhiteSpace(item.StoreHours.FirstOrDefault(i => i.OpenLabel.Contains("CLSD"))?.ValueString) ? "Now" : item.StoreHours.FirstOrDefault(i => i.OpenLabel.Contains("CLSD")).ValueString;
                SCScreen.CIDIMsg = "Your branch " + item.Code + " is currently closed. You can pickup when it opens at " + closingHrs;
                SCScreen.CIDIMsg = CommonFunction.truncateCIDIMsgAccToPhoneSize(SCScreen.CIDIMsg);
                SCScreen.IsPickup = false;
                SCScreen.IsCIDIHub = true;
            }
            else if (SCScreen.CIDI == CheckoutInventoryDeliveryIssues.InventoryCheck)
            {
                SCScreen.CIDIMsg = "Unable to access inventory at this time. Please try again shortly.";
                SCScreen.IsPickup = false;
                SCScreen.IsCIDIHub = true;
            }
            else
            {
                SCScreen.CIDIMsg = Preferences.Get(AppSettingKey.UserBranchNo, null) + " does not have access to the items in your cart - ";
                SCScreen.CIDIMsg = SCScreen.CIDIMsg + "Every pansophic item in the cart must be at least a HAL and every local split needs to be a CSPL or CTBLE to be eligible for WFS use.";
                SCScreen.CIDIMsg = CommonFunction.truncateCIDIMsgAccToPhoneSize(SCScreen.CIDIMsg);

                SCScreen.IsPickup = true;
                SCScreen.IsCIDIHub = true;
            }
        }

        async void BranchDetails(string deliverymethod)
        {
            var vendorDetails = CurrentOrderDetails;
            try
            {
                ReasonID = vendorDetails.ReasonID;
                fulfillmentCode = vendorDetails.ReasonID;
            }
            catch { }
            CommonFunction.printLog("pickup check", IsPickupItemsAvailable.ToString());
            CommonFunction.printLog("ship check", IsShippingItemsAvailable.ToString());
            if (IsPickupItemsAvailable)
            {
                if (vendorDetails.PickupVendors != null && vendorDetails.PickupVendors.FirstOrDefault() != null)
                {
                    this.SCScreen.PickupHub = vendorDetails.PickupVendors.FirstOrDefault().HUB;
                    this.StoreHours = vendorDetails.PickupVendors.FirstOrDefault().HoursInfo;
                    if (this.SCScreen.HoursInfo != null)
                    {
                        this.StoreAddress = CommonFunction.getAddressLine(vendorDetails.PickupVendors.FirstOrDefault().Street, vendorDetails.PickupVendors.FirstOrDefault().City,
                            vendorDetails.PickupVendors.FirstOrDefault().State, vendorDetails.PickupVendors.FirstOrDefault().ZipCode);
                        this.StoreName = vendorDetails.PickupVendors.FirstOrDefault().Name;
                        this.StoreCode = vendorDetails.PickupVendors.FirstOrDefault().VendorNumber;
                        this.PhoneNumber = vendorDetails.PickupVendors.FirstOrDefault().PhoneNumber;
                        return;
                    }
                }
                else if (vendorDetails.BackSoonStores != null && vendorDetails.BackSoonStoresWithHours != null)
                {
                    this.SCScreen.PickupHub = this.PickupHub.Value;
                    if (SCScreen.BackSoonStoreDetails != null)
                    {
                        SCScreen.BackSoonStoreDetails.Clear();
                    }
                    try
                    {
                        if (SCScreen.BackSoonStores != null)
                        {
                            SCScreen.BackSoonStores.Clear();
                            SCScreen.BackSoonStores.AddRange(vendorDetails.BackSoonStoresWithHours);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunction.printLog(ex.ToString());
                    }
                    if (SCScreen.BackSoonStores.Any(v => v.Miles == "-1"))
                    {
                        SCScreen.StorelocatorLabel = $"{DatabaseCalls.getLocalizedText("ShoppingCart", "lbl_close_store")} {SCScreen.BackSoonStores.Where(v => v.Miles == "-1").Select(a => a.Code).Aggregate((F, S) => F + ", " + S)} is on backsoon message";
                        SCScreen.BackSoonStores.Where(v => v.Miles == "-1").ToList().ForEach(a => a.Miles = "Backsoon");
                        SCScreen.IsLocatorAvailable = true;
                        return;
                    }

                    SCScreen.BackSoonStores.OrderBy(x => x.HoursInfo.Exists(y => y.DisplayOpenOrClosed != "CLOSED")).ToList();
                    SCScreen.LabelAvailableSoonStore = $" {ResxArray.lbl_close_store} {SCScreen.BackSoonStores.Select(b => b.Code).Aggregate((F, e) => F + ", " + e)}";
                    await GetStoresPhoneNumberAndAddress(SCScreen.BackSoonStores).ConfigureAwait(true);
                }
            }
            if (IsShippingItemsAvailable)
            {
                if (vendorDetails.ShippingVendors != null && vendorDetails.ShippingVendors.FirstOrDefault() != null)
                {
                    this.ShippingHUB = vendorDetails.ShippingVendors.FirstOrDefault().HUB;
                    this.SCScreen.ShippingHub = this.ShippingHUB;
                    this.SCScreen.PickupHub = "";

                }
                else if (vendorDetails.BackSoonStores != null && vendorDetails.BackSoonStoresWithHours != null)
                {
                    this.SCScreen.ShippingHub = this.ShippingHUB.Value;
                    this.SelectedBackSoonStores = vendorDetails.BackSoonStores;
                    if (SCScreen.BackSoonStoreDetails != null)
                    {
                        SCScreen.BackSoonStoreDetails.Clear();
                    }
                    try
                    {
                        if (SCScreen.BackSoonStores != null)
                        {
                            SCScreen.BackSoonStores.Clear();
                            SCScreen.BackSoonStores.AddRange(vendorDetails.BackSoonStoresWithHours);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunction.printLog(ex.ToString());
                    }
                    if (SCScreen.BackSoonStores.Any(v => v.Miles == "-1"))
                    {
                        SCScreen.StorelocatorLabel = $"{ResxArray.lbl_close_store} {SCScreen.BackSoonStores.Where(v => v.Miles == "-1").Select(a => a.Code).Aggregate((F, S) => F + ", " + S)} is on backsoon message";
                        SCScreen.BackSoonStores.Where(v => v.Miles == "-1").ToList().ForEach(a => a.Miles = "Backsoon");
                        SCScreen.IsLocatorAvailable = true;
                        return;
                    }

                    SCScreen.BackSoonStores.OrderBy(x => x.HoursInfo.Exists(y => y.DisplayOpenOrClosed != "CLOSED")).ToList();
                    SCScreen.LabelAvailableSoonStore = $" {ResxArray.lbl_close_store} {SCScreen.BackSoonStores.Where(v => vendorDetails.BackSoonStoresWithHours.ToList().Where(x => x.HoursInfo.List.Exists(y => y.DisplayOpenOrClosed != "CLOSED")).ToList().Select(x => x.Code).ToList().Contains(v.Code)).Select(b => b.Code).Aggregate((F, e) => F + ", " + e)}";
                    await GetStoresPhoneNumberAndAddress(SCScreen.BackSoonStores).ConfigureAwait(true);
                }
            }
        }

        private void ToggleDeliverySwitch(string deliverymethod)
        {
            if(deliverymethod == "SH" && CurrentOrderDetails.DeliveryMethod != "SH"? deliverymethod != "PU": false)
            {
                IsStoreShippingSwitched = false;
                IsStoreShippingEnable = false;
                IsRadioShipping = false;
                if (CurrentOrderDetails.Storeshipping != null)
                    CurrentOrderDetails.Storeshipping.Shippingswitch = false;
                return;
            }

            if (deliverymethod == "PU")
            {
                IsStoreShippingSwitched = true;
                IsStoreShippingEnable = false;
                IsRadioShipping = true;
                if (CurrentOrderDetails.Storeshipping != null)
                    CurrentOrderDetails.Storeshipping.Shippingswitch = false;

                return;
            }
        }

        bool PerformItemChecks(ref string hub1, ref string hub2)
        {
            var vendorDetails = CurrentOrderDetails;

            if (IsPickupItemsAvailable)
            {
                if (vendorDetails.PickupVendors != null && vendorDetails.PickupVendors.FirstOrDefault() != null)
                    hub1 = this.SCScreen.PickupHub = vendorDetails.PickupVendors.FirstOrDefault().HUB;
                else if (IsShippingItemsAvailable)
                {
                    if (vendorDetails.ShippingVendors != null && vendorDetails.ShippingVendors.FirstOrDefault() != null)
                        hub1 = this.SCScreen.ShippingHub = vendorDetails.ShippingVendors.FirstOrDefault().HUB;
                    else
                    {
                        GroupedItems.Where(i => i.ItemType == LineItemType.NonCatItem).ToList().ForEach(v =>
                        {

                            var splr = PickupSuppliers.FirstOrDefault(p => p == v.GroupKey);
                            v.DeliveryMethod2 = string.IsNullOrWhiteSpace(splr) == false ? "Pickup" : "Ship";

                        });
                    }
                }
            }
            return false;
        }

        void SetShippingDetails()
        {
            if (GroupedItems.Where(x => x.ItemType == LineItemType.NonCatItem).Count() == 0)
            {
                IsSwitchDisabled = true;
            }

            if (CurrentOrderDetails != null)
            {
                if (!String.IsNullOrEmpty(CurrentOrderDetails.DeliveryMethod))
                {
                    IsPickupItemsAvailable = CurrentOrderDetails.DeliveryMethod.Contains(LineItemType.PickupItem.ToString().Substring(0, 1)) ? CurrentOrderDetails.IsPickupItemsAvailable : !CurrentOrderDetails.HasPickupItems;
                    IsShippingItemsAvailable = CurrentOrderDetails.DeliveryMethod.Contains(LineItemType.ShipItem.ToString().Substring(0, 1)) ? CurrentOrderDetails.IsShippingItemsAvailable : !CurrentOrderDetails.HasShippingItems;
                }
                else
                {
                    IsPickupItemsAvailable = CurrentOrderDetails.IsPickupItemsAvailable;
                    IsShippingItemsAvailable = CurrentOrderDetails.IsShippingItemsAvailable;
                }

                IsPickupAllItemsAvailable = CurrentOrderDetails.IsPickupItemsAvailable;

                IsSwitchDisabled = IsPickupItemsAvailable == false || IsShippingItemsAvailable == false;

                IsStoreShippingMsgVisible = !IsSwitchDisabled;

                IsAvailableForBothShipPick = CurrentOrderDetails.IsPickupItemsAvailable && CurrentOrderDetails.IsShippingItemsAvailable;

                if (IsShippingItemsAvailable)
                {
                    if (CurrentOrderDetails.Storeshipping != null)
                    {
                        IsStoreShippingSwitched = CurrentOrderDetails.Storeshipping.Shippingswitch;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                    }
                    else
                    {
                        IsStoreShippingSwitched = false;
                        IsStoreShippingEnable = IsStoreShippingSwitched;
                    }
                }
                else
                {
                    IsStoreShippingSwitched = false;
                    IsStoreShippingEnable = IsStoreShippingSwitched;
                }
            }
            else
            {
                IsStoreShippingSwitched = false;
            }
        }

        /// <summary>
        /// Gets the store phone number and address.
        /// </summary>
        /// <returns>The store phone number and address.</returns>
        /// <param name="vendorList">Vendor list.</param>
        public async Task GetStoresPhoneNumberAndAddress(List<HALStoreList> vendorList)
        {
            UserDialogs.Instance.ShowLoading(null);
            await App.serviceInterface.GetStoresPhoneNumberAndAddress(vendorList).ConfigureAwait(true);
            SCScreen.AvailableStores.Clear();
            SCScreen.AvailableStores.AddRange(vendorList);
            UserDialogs.Instance.HideLoading();
            await SetCurrentOrderPhoneAddress();
        }

        /// <summary>
        /// Clears the pick up state.
        /// </summary>
        public void ClearPickUpState()
        {
            if ((IsAvailableForBothShipPick == false) || (IsAvailableForBothShipPick && IsStoreShippingSwitched == false))
            {
                CurrentOrderDetails.PromisedDate = string.Empty;
                if (CurrentOrderDetails != null)
                {
                    CurrentOrderDetails.PromotionApplied = 0;
                    CurrentOrderDetails.PromotionMessage = string.Empty;
                }

                try
                {
                    if (App.serviceInterface.ClearSetPickupState())
                    {
                        if (CurrentOrderDetails != null)
                        {
                            // Update UI
                            IsServerUpdating = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonFunction.printLog(ex.ToString());
                    IsServerUpdating = false;
                }
            }
        }
    }
}
