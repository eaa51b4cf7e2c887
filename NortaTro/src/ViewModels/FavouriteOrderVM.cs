/*
 * View model for a screen that lists a user's favourite orders grouped by category and
 * subcategory, with search, category filtering, multi-select, sharing, deletion, image replacement
 * and a heart toggle for the page. GetFavOrderBO loads every order from the API into templist1,
 * the full set. NewGroupOrders flattens a chosen subset into NewFavOrderList, which interleaves
 * category header rows, subcategory rows and order rows. Newlist holds the category entries of the
 * filter panel. Search, filter and select-all all rebuild or walk these lists, so GetFavOrderBO
 * must run before any of them can show data. The Catchange and Itemchange flags stop header and
 * order checkbox handlers from feeding back into each other.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using GARDETRA.Jalvavia.API.constants;
using Sharpnado.CollectionView.ViewModels;
using Sharpnado.MaterialFrame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Bindable properties used below, such as NewFavOrderList, Newlist, Searchtext,
    /// MultiSelectMode and the command properties, are not declared in this class and come from its
    /// base, as does SetProperty.
    /// </summary>
    public class FavouriteOrderVM : FavouriteOrderModel
    {
        private bool _isrefresh;
        private readonly FilePickerFileType CustomFileType = new FilePickerFileType(
                    new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                { DevicePlatform.iOS, new[] {"public.image" } },
                { DevicePlatform.Android, new[] {"image/jpeg","image/png","image/heif","image/heic" } },
                    });

        /// <summary>
        /// Raised through SetProperty so a bound refresh indicator follows it. RefreshCmd sets it
        /// true before a reload and false after the reload.
        /// </summary>
        public bool IsRefresh
        {
            get { return _isrefresh; }
            set { SetProperty(ref _isrefresh, value); }
        }
        /// <summary>
        /// Current user profile, read from the local database in the constructor. UserID and
        /// BusinessUnit from it go into every API request made here.
        /// </summary>
        public UserProfileTable user { get; set; }
        /// <summary>
        /// Order waiting for removal confirmation. OrderDeleteCmdTapped sets it before opening the
        /// popup, and OnRemoveOrderTapped reads it afterwards.
        /// </summary>
        public OrderDetailsBO item { get; set; }

        /// <summary>
        /// True when this page is in the user's favourite pages. OnFavPageTapped passes it to the
        /// favourites helper, which returns the new state.
        /// </summary>
        public bool IsFavPage;

        public string orderno { get; set; }


        /// <summary>
        /// Favourite pages read in the constructors, used there only to find the "FavoriteOrder"
        /// entry.
        /// </summary>
        List<FavoritePagesTable> FavPages;
        public string FilePath { get; set; }
        public bool IsFirstLoad { get; set; }

        /// <summary>
        /// Full, unfiltered set of loaded orders. Search and the category filter select from it,
        /// and checkbox state is mirrored into it so a regroup does not lose selections.
        /// </summary>
        public ObservableCollection<OrderDetailsBO> templist1 = new ObservableCollection<OrderDetailsBO>();

        /// <summary>
        /// One shared progress overlay. Each API call shows it before the request and hides it on
        /// success, on error and in the catch blocks.
        /// </summary>
        public ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Replaced on each load with the response's line items. It is used to fill InstallStore
        /// and the per-order LineItemBOs.
        /// </summary>
        public IList<LineItemData> LineItemDataList = new List<LineItemData>();
        /// <summary>
        /// Replaced on each load with the response's line item images. It gives line item image
        /// URLs, and Ordertapcmd also uses it to fill empty item IDs.
        /// </summary>
        public IList<LineItemImgData> LineItemImgDataList = new List<LineItemImgData>();
        private OrderDetailsBO orderDetailsObj = new OrderDetailsBO();


        /// <summary>
        /// Constructor for the tab-bar screen. It only wires commands and resets flags and loads no
        /// orders; GetFavOrderBO must be called afterwards to fill templist1 and NewFavOrderList.
        /// </summary>
        public FavouriteOrderVM()
        {
            IsTabBarVisible = true;
            EditTapcmd = new Command<OrderDetailsBO>(Editimagetapped);
            Favpagetapped = new Command(OnFavPageTapped);
            Deletetapcmd = new Command<OrderDetailsBO>(OrderDeleteCmdTapped);
            ShareTapCmd = new Command<OrderDetailsBO>(ShareOrderTapped);
            OrderTapCmdTapped = new Command(Ordertapcmd);
            IsFirstLoad = true;
            FavPages = App.Database.GetFavouriteUserPages();
            ImageByteCode = "";
            IsSearched = false;
            ShareAllCmd = new Command(Sharealltapped);
            FileName = "";
            // HeartIcon below is derived from this lookup in FavPages. IsFavPage is assigned again
            // later from App.Database.IsFavPage, after the icon has been set.
            FavoritePagesTable FavoriteExist = FavPages.Where(x => x.PageName.Equals("FavoriteOrder"))?.FirstOrDefault();
            IsFavPage = FavoriteExist != null;
            HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            RemoveConfirmationText = AppResources.RemoveOrderConfirmText;
            user = App.Database.GetCurrentUserDetails();
            ShowCategoryList = false;
            MainListSelectAllCmd = new Command(Selectalltapped);
            FilterIconTapped = new Command(filtericontap);
            DeleteFavOrdersCmd = new Command(MultipleOrdersDeleteTapped);
            OutSideTapped = new Command(outtapped);
            CategorySelectTapped = new Command<FavOrderCategory>(categoryselect);
            IsAllSelected = false;
            Checkboxcmd = new Command<FavOrderCategory>(SelectCheckbox);
            Applytapped = new Command(applybtntap);
            // Searchtext is cleared before reloading. GetFavOrderBO then shows the progress bar
            // and does not re-apply an old search, so a pull-to-refresh returns the full list.
            RefreshCmd = new Command(async () =>
            {
                IsRefresh = true;
                Searchtext = string.Empty;
                await GetFavOrderBO(user);
                IsRefresh = false;
            });
            IsFavPage = App.Database.IsFavPage("FavoriteOrder");
            IsListEmpty = false;
            Nodata = "";
            Catchange = true;
            Itemchange = true;
            MultiSelectMode = false;
            SelectAllCmd = new Command(SelectAllCheck);
            Selectall = false;
            // Both lists start as empty collections so bindings and the LINQ in the handlers have
            // a non-null list before the first load.
            NewFavOrderList = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
            Newlist = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
            IsScrolled = false;
            ScrollBeganCmd = new Command(scrollBegins);
            ScrollEndCmd = new Command(ScrollEnds);
            // RemoveCmd and DontRemoveCmd run the two answers to the removal popup that
            // OrderDeleteCmdTapped opens with this view model.
            RemoveCmd = new Command(async () => { await OnRemoveOrderTapped(); });
            DontRemoveCmd = new Command(async () => { await OnDontRemoveTapped(); });

        }

        /// <summary>
        /// New condstructor for Search screen, should have search key
        /// </summary>

        public FavouriteOrderVM(string OrdNo)
        {

            // Constructor for opening the list with a search key. Setup matches the parameterless
            // constructor, except that the tab bar is hidden and Searchtext is preset to OrdNo.
            IsTabBarVisible = false;
            EditTapcmd = new Command<OrderDetailsBO>(Editimagetapped);
            Favpagetapped = new Command(OnFavPageTapped);
            Deletetapcmd = new Command<OrderDetailsBO>(OrderDeleteCmdTapped);
            ShareTapCmd = new Command<OrderDetailsBO>(ShareOrderTapped);
            OrderTapCmdTapped = new Command(Ordertapcmd);
            IsFirstLoad = true;
            FavPages = App.Database.GetFavouriteUserPages();
            RemoveConfirmationText = AppResources.RemoveOrderConfirmText;
            ImageByteCode = "";
            IsSearched = false;
            ShareAllCmd = new Command(Sharealltapped);
            FileName = "";
            MainListSelectAllCmd = new Command(Selectalltapped);
            FavoritePagesTable FavoriteExist = FavPages.Where(x => x.PageName.Equals("FavoriteOrder"))?.FirstOrDefault();
            IsFavPage = FavoriteExist != null;
            HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            user = App.Database.GetCurrentUserDetails();
            ShowCategoryList = false;
            FilterIconTapped = new Command(filtericontap);
            DeleteFavOrdersCmd = new Command(MultipleOrdersDeleteTapped);
            OutSideTapped = new Command(outtapped);
            CategorySelectTapped = new Command<FavOrderCategory>(categoryselect);
            Checkboxcmd = new Command<FavOrderCategory>(SelectCheckbox);
            Applytapped = new Command(applybtntap);
            RefreshCmd = new Command(async () =>
            {
                IsRefresh = true;
                Searchtext = string.Empty;
                await GetFavOrderBO(user);
                IsRefresh = false;
            });
            IsFavPage = App.Database.IsFavPage("FavoriteOrder");
            IsListEmpty = false;
            Nodata = "";
            Catchange = true;
            Itemchange = true;
            MultiSelectMode = false;
            SelectAllCmd = new Command(SelectAllCheck);
            Selectall = false;
            // A preset Searchtext makes the first GetFavOrderBO skip the progress bar and end by
            // calling Searchitem. The first view is therefore already filtered to orders matching
            // OrdNo.
            Searchtext = OrdNo;
            NewFavOrderList = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
            Newlist = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
            IsScrolled = false;
            ScrollBeganCmd = new Command(scrollBegins);
            ScrollEndCmd = new Command(ScrollEnds);

            RemoveCmd = new Command(async () => { await OnRemoveOrderTapped(); });
            DontRemoveCmd = new Command(async () => { await OnDontRemoveTapped(); });
        }
        /// <summary>
        /// Scroll start and end toggle IsScrolled. Searchitem also resets it to false after
        /// regrouping.
        /// </summary>
        public void scrollBegins()
        {
            IsScrolled = true;
        }
        public void ScrollEnds()
        {
            IsScrolled = false;
        }

        /// <summary>
        /// Toggles selection of every visible row. With all rows checked it clears every header,
        /// order and templist1 match and leaves multi-select. Otherwise it checks them all and
        /// enters multi-select. Nothing happens before data is loaded or while the list shows as
        /// empty.
        /// </summary>
        public void Selectalltapped()
        {
            try
            {
                if (templist1 != null && templist1.Count > 0 && !IsListEmpty)
                {
                    if (AreAllItemsChecked)
                    {
                        // ToList copies the rows so the loop can write back into NewFavOrderList
                        // while iterating. Writing the same object back at its index raises a
                        // Replace notification, so the row redraws with its new check state.
                        foreach (FavOrderCategory favItemCategory in NewFavOrderList.OfType<FavOrderCategory>().ToList())
                        {
                            int selectedindex = NewFavOrderList.IndexOf(favItemCategory);
                            favItemCategory.Headerchecker = false;
                            NewFavOrderList[selectedindex] = favItemCategory;
                            // templist1 is matched by category only. Every stored order in a shown
                            // category changes, including orders the current search hides.
                            templist1.ForEach(x =>
                            {
                                if (x.OrderCategory == favItemCategory.OrderCategory)
                                {
                                    x.Checked = false;
                                }
                            });
                        }
                        foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>().ToList())
                        {
                            int selectedindex = NewFavOrderList.IndexOf(item);
                            item.Checked = false;
                            NewFavOrderList[selectedindex] = item;
                        }
                        // Chained assignment: both flags become false, so the select-all state and
                        // multi-select mode end together.
                        AreAllItemsChecked = MultiSelectMode = false;
                        return;

                    }
                    foreach (FavOrderCategory favItemCategory in NewFavOrderList.OfType<FavOrderCategory>().ToList())
                    {
                        int selectedindex = NewFavOrderList.IndexOf(favItemCategory);
                        favItemCategory.Headerchecker = true;
                        NewFavOrderList[selectedindex] = favItemCategory;
                        templist1.ForEach(x =>
                        {
                            if (x.OrderCategory == favItemCategory.OrderCategory)
                            {
                                x.Checked = true;
                            }
                        });
                    }
                    foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>().ToList())
                    {
                        int selectedindex = NewFavOrderList.IndexOf(item);
                        item.Checked = true;
                        NewFavOrderList[selectedindex] = item;
                    }
                    AreAllItemsChecked = MultiSelectMode = true;
                }
            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Deletes every checked visible order in one request after a yes/no alert. Only rows in
        /// NewFavOrderList count, so checked orders hidden by search or filter are not sent. With
        /// nothing checked it shows a toast instead.
        /// </summary>
        public async void MultipleOrdersDeleteTapped()
        {
            try
            {
                List<OrderDetailsBO> items = new List<OrderDetailsBO>();
                if (NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) > 0)
                {
                    foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>())
                    {
                        if (item.Checked)
                        {
                            items.Add(item);
                        }
                    }

                    bool result = await Shell.Current.DisplayAlert(AppResources.Confirmation, "Remove order from favorites?", AppResources.Yes, AppResources.No);
                    if (result)
                    {
                        // The request carries only the user ID and the FAV_ORDER_ID of each
                        // selected order.
                        var input = new
                        {
                            User_id = user.UserID,
                            DeleteData = items.Select(x => new FavOrderDeleteBO { FAV_ORDER_ID = x.FAV_ORDER_ID })
                        };
                        await progressBar.ShowProgressBar();
                        string APIResponse = await APIHelper.CallAPIAsync(moduleNames.FavOrder, methodNames.DeleteMultipleFavorder, input, Enums.APIType.GARDETRASecure, true);
                        await progressBar.HideProgressBar();
                        // This response is treated as a JSON string literal. The untyped
                        // deserialize unwraps it to plain text, which is then searched for
                        // "success" in any letter case.
                        string deserailedResp = (string)JsonConvert.DeserializeObject(APIResponse);
                        if (deserailedResp.ToLower().Contains("success"))
                        {
                            DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.OrdRemoved);
                            AreAllItemsChecked = false;
                            // On success the whole list is reloaded from the API instead of
                            // removing rows locally, so grouping and the filter list are rebuilt.
                            await GetFavOrderBO(user);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.AnErrorOccured + "," + AppResources.PleaseTryAgainLater);
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.PleaseSelectAnyOneOrder);
                }
            }
            catch (Exception ex)
            {

                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Select-all for the filter panel, touching only Newlist headers. Selectall means "next
        /// tap checks all". It starts false, so the first tap unchecks every category and sets it
        /// true, and the next tap checks all and sets it false.
        /// </summary>
        private void SelectAllCheck()
        {
            if (Selectall == true)
            {
                foreach (var item in Newlist.OfType<FavOrderCategory>())
                {
                    item.Headerchecker = true;
                }
                Selectall = false;

            }
            else
            {
                foreach (var item in Newlist.OfType<FavOrderCategory>())
                {
                    item.Headerchecker = false;
                }
                Selectall = true;
            }
        }

        /// <summary>
        /// Shares all checked visible orders through one SharePopup. ShareOrderTapped passes a
        /// single order to the same popup.
        /// </summary>
        public async void Sharealltapped()
        {
            try
            {
                List<OrderDetailsBO> items = new List<OrderDetailsBO>();
                if (NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) > 0)
                {
                    foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>())
                    {
                        if (item.Checked)
                        {
                            items.Add(item);
                        }
                    }
                    await Shell.Current.Navigation.ShowPopupAsync(new PopupScreens.SharePopup(items));
                }
                else
                {
                    DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.PleaseSelectAnyOneOrder);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// Replaces an order's image. The user picks a source from the action sheet,
        /// ImageUploadHelper returns the image, and the bytes and file name are posted to the
        /// update endpoint. A successful update reloads the list.
        /// </summary>
        public async void Editimagetapped(OrderDetailsBO item)
        {
            ImageUploadHelper imageUploadHelper = new ImageUploadHelper();
            try
            {
                // FilePath is cleared first. If the pick is cancelled or returns no image, the
                // check below skips the upload instead of resending the previous image.
                FilePath = null;
                string action = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null,
                    AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);

                var imagedetailsresp = await imageUploadHelper.ImageAction(action);
                if (imagedetailsresp != null && imagedetailsresp.Image != null)
                {
                    Image = imagedetailsresp.Image;
                    ImageByteCode = imagedetailsresp.ImageByteCode;
                    FilePath = imagedetailsresp.FilePath;
                    // Names ending in .jpg, .jpeg or .png are kept. Any other name is cut at its
                    // first dot and given .jpg, so "IMG_01.heic" becomes "IMG_01.jpg" and
                    // "a.b.heic" becomes "a.jpg".
                    FileName = (Path.GetFileName(FilePath).ToLower().EndsWith(".jpg") ||
                           Path.GetFileName(FilePath).ToLower().EndsWith(".jpeg") ||
                           Path.GetFileName(FilePath).ToLower().EndsWith(".png")) ?
                           Path.GetFileName(FilePath) : Path.GetFileName(FilePath).Split('.')[0] + ".jpg";
                }

                if (FilePath != null)
                {
                    await progressBar.ShowProgressBar();
                    var body = new UpdateFavOrderBO()
                    {
                        ImageFileBytes = ImageByteCode,
                        ImageFileName = FileName,
                        UserId = user.UserID,
                        Business_Unit = user.BusinessUnit,
                        Order_No = item.OrderNo
                    };

                    string result = await APIHelper.CallAPIAsync(moduleNames.FavOrder, methodNames.UpdateFavorder, body, Enums.APIType.GARDETRASecure, true);
                    await progressBar.HideProgressBar();

                    // This response is searched for "success" as returned, without the unwrapping
                    // step used for the multi-delete response.
                    if (!string.IsNullOrWhiteSpace(result) && result.ToLower().Contains("success"))
                    {
                        DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.Successfullyupdated);
                        await GetFavOrderBO(user);
                    }
                    else
                    {
                        DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.AnErrorOccured);
                    }
                }
            }
            catch (Exception Ex)
            {
                await progressBar.HideProgressBar();
                DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.AnErrorOccured);
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// Flattens orders into the grouped list. Sorting before GroupBy puts groups in ascending
        /// key order, and within a subgroup the orders keep their input order. For A(Tools/Hand),
        /// B(Tools/Power) and C(Paint/Misc) the rows are: Paint, Misc, C, Tools, Hand, A, Power, B.
        /// </summary>
        public void NewGroupOrders(List<OrderDetailsBO> tempFavItemList, bool ResetCategoryFilterList = true)
        {
            try
            {
                if (tempFavItemList != null)
                {
                    ObservableRangeCollection<Common.ISharpnadoCollectionView> List = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
                    ObservableRangeCollection<Common.ISharpnadoCollectionView> Createlist = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
                    // Only a full regroup rebuilds the filter entries. Search and Apply pass false
                    // so the user's category choices in Newlist survive.
                    if (ResetCategoryFilterList)
                    {
                        Newlist = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
                    }
                    foreach (var OrderGroup in tempFavItemList.OrderBy(a => a.OrderCategory).GroupBy(a => a.OrderCategory))
                    {

                        if (ResetCategoryFilterList)
                        {
                            // Filter entries start with every category checked, both as applied
                            // (Ischecked) and as pending (Headerchecker).
                            Createlist.Add(new FavOrderCategory
                            {
                                OrderCategory = OrderGroup.Key,
                                Ischecked = true,
                                Headerchecker = true
                            });
                        }

                        // Header rows in the list get Ischecked only. Their Headerchecker is
                        // worked out later from the orders' check states by applybtntap or
                        // ItemCheckboxChanged.
                        List.Add(new FavOrderCategory
                        {
                            OrderCategory = OrderGroup.Key,
                            Ischecked = true
                        });
                        foreach (var SubGroupOrder in OrderGroup.OrderBy(a => a.OrderSubCategory).GroupBy(a => a.OrderSubCategory))
                        {
                            // A subcategory row precedes its orders, so each order row sits under
                            // both its category and subcategory rows.
                            List.Add(new FavOrderSubCategory { SubGroupOrderitem = SubGroupOrder.Key });
                            // Each order is added as a new OrderDetailsBO built from the source,
                            // so the entries in NewFavOrderList are separate objects from those in
                            // templist1. That is why checks are copied across by order ID
                            // (FAV_ORDER_ID) rather than by reference.
                            List.AddRange(SubGroupOrder.Select(item => new OrderDetailsBO(item)));

                        }

                    }
                    // The grouped rows go in as one new collection, so the bound list is swapped
                    // in a single assignment.
                    NewFavOrderList = new ObservableRangeCollection<Common.ISharpnadoCollectionView>(List);
                    // Createlist is empty when the filter is not being reset or there were no
                    // orders. In that case the old Newlist is kept, or, on a reset with no orders,
                    // stays the new empty collection.
                    if (Createlist.Count > 0)
                    {
                        Newlist = new ObservableRangeCollection<Common.ISharpnadoCollectionView>(Createlist);
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }

        /// <summary>
        /// Applies the category filter. It keeps the orders in templist1 whose category is checked
        /// in Newlist and regroups them without touching Newlist. If none match, it clears the list
        /// and marks it empty. It then recomputes header checks and the select-all state, and
        /// always closes the panel.
        /// </summary>
        private void applybtntap() //Ok,Apply button
        {
            try
            {
                if (templist1 != null && templist1.Count > 0 && Newlist != null && Newlist.Count > 0)
                {
                    ObservableCollection<FavOrderCategory> templist = new ObservableCollection<FavOrderCategory>(Newlist.OfType<FavOrderCategory>().Where(x => x.Headerchecker));
                    ObservableCollection<OrderDetailsBO> tempsublist = new ObservableCollection<OrderDetailsBO>(templist1.Where(x => templist.Any(y => y.OrderCategory == x.OrderCategory)));

                    if (tempsublist != null && tempsublist.Count > 0)
                    {
                        NewGroupOrders(tempsublist.ToList(), ResetCategoryFilterList: false);
                        IsListEmpty = false;
                    }
                    else
                    {
                        NewFavOrderList?.Clear();
                        IsListEmpty = true;
                    }

                    // Pending choices become the applied ones. outtapped restores Headerchecker
                    // from Ischecked, so a later cancel returns to this state.
                    Newlist.OfType<FavOrderCategory>().ForEach(x => x.Ischecked = x.Headerchecker);
                    MultiSelectMode = NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) > 0 || NewFavOrderList.OfType<FavOrderCategory>().Count(x => x.Headerchecker) > 0;
                    foreach (FavOrderCategory item1 in NewFavOrderList.OfType<FavOrderCategory>().ToList())
                    {

                        List<OrderDetailsBO> subcat = new List<OrderDetailsBO>();
                        int checkedsubcat = 0;
                        int index = NewFavOrderList.IndexOf(item1);
                        // Categories are compared trimmed and lower-cased here, while
                        // NewGroupOrders groups by exact text. Headers such as "Tools" and "tools
                        // " would each count the orders of both groups.
                        foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>().Where(x => x.OrderCategory.Trim().ToLower() == item1.OrderCategory.Trim().ToLower()).ToList())
                        {
                            subcat.Add(item);
                            if (item.Checked)
                            {
                                checkedsubcat += 1;
                            }
                        }
                        // SelectCheckbox returns early while Itemchange is false. Setting the
                        // header here therefore does not push its value down onto the orders.
                        Itemchange = false;
                        // A header is checked only when every order under it is checked. With 3
                        // orders of which 2 are checked it stays unchecked.
                        item1.Headerchecker = checkedsubcat == subcat.Count() ? true : false;
                        NewFavOrderList[index] = item1;
                        Itemchange = true;
                    }
                    // True only for a non-empty list in which every order row is checked.
                    AreAllItemsChecked = NewFavOrderList.Count > 0 && NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) == NewFavOrderList.OfType<OrderDetailsBO>().Count();
                }
                ShowCategoryList = false;
            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                // On error the refresh flag is cleared and the panel closed, so the screen is not
                // left in a busy or open state.
                IsRefresh = false;
                ShowCategoryList = false;
            }
        }

        /// <summary>
        /// Runs after an order checkbox changes. Multi-select follows whether any order is checked.
        /// Unless a header cascade is in progress, it then recomputes each header, copies order
        /// checks into templist1, and sets select-all when all headers are checked.
        /// </summary>
        public void ItemCheckboxChanged()
        {
            try
            {
                MultiSelectMode = NewFavOrderList.OfType<OrderDetailsBO>().Count(item => item.Checked) > 0;
                // SelectCheckbox sets Catchange false while it writes order checks. The per-order
                // changes it causes therefore skip this recomputation until it has finished.
                if (Catchange == true)
                {
                    if (NewFavOrderList != null)
                    {
                        foreach (FavOrderCategory item1 in NewFavOrderList.OfType<FavOrderCategory>().ToList())
                        {

                            List<OrderDetailsBO> subcat = new List<OrderDetailsBO>();
                            int checkedsubcat = 0;
                            int index = NewFavOrderList.IndexOf(item1);
                            // Example: checking the last unchecked order of a category with 3
                            // orders brings checkedsubcat to 3 of 3, so the header becomes
                            // checked.
                            foreach (OrderDetailsBO item in NewFavOrderList.OfType<OrderDetailsBO>().Where(x => x.OrderCategory.Trim().ToLower() == item1.OrderCategory.Trim().ToLower()).ToList())
                            {
                                subcat.Add(item);
                                if (item.Checked)
                                {
                                    checkedsubcat += 1;
                                }
                                // Matching is by favourite order ID, so only the same order in
                                // templist1 takes the state of the visible order.
                                templist1.ForEach(x =>
                                {
                                    if (item.FAV_ORDER_ID == x.FAV_ORDER_ID)
                                    {
                                        x.Checked = item.Checked;
                                    }
                                });
                            }
                            // Itemchange is false while the header is written back, so
                            // SelectCheckbox ignores the change and does not overwrite the orders.
                            Itemchange = false;
                            item1.Headerchecker = checkedsubcat == subcat.Count() ? true : false;
                            NewFavOrderList[index] = item1;
                            Itemchange = true;
                        }
                    }
                    // Here select-all is derived from header rows, while applybtntap and
                    // Searchitem derive it from order rows.
                    AreAllItemsChecked = NewFavOrderList.OfType<FavOrderCategory>().Count(x => x.Headerchecker) == NewFavOrderList.OfType<FavOrderCategory>().Count();
                }
            }
            catch (Exception ex)
            {
                // The toast carries a fixed error code resource so this failure can be told apart
                // from others.
                DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.AnInternalError + ", " + AppResources.ErrorcodefavIchkchg);
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Toggles only the pending check of a filter entry. The list changes when Apply runs
        /// applybtntap.
        /// </summary>
        private void categoryselect(FavOrderCategory obj)
        {
            obj.Headerchecker = !obj.Headerchecker;
        }

        /// <summary>
        /// Handles a header checkbox in the list. Its state goes to every visible order of that
        /// category and to the matching stored orders in templist1. Multi-select and select-all are
        /// then recomputed from the headers. It is skipped while Itemchange is false, when another
        /// handler is setting the header itself.
        /// </summary>
        public void SelectCheckbox(FavOrderCategory item)
        {
            try
            {
                if (Itemchange)
                {
                    Catchange = false;
                    // Visible orders are matched trimmed and lower-cased, but templist1 below is
                    // matched by exact category text.
                    foreach (OrderDetailsBO item1 in NewFavOrderList.OfType<OrderDetailsBO>().Where(x => x.OrderCategory.Trim().ToLower() == item.OrderCategory.Trim().ToLower()).ToList())
                    {
                        int index = NewFavOrderList.IndexOf(item1);
                        item1.Checked = item.Headerchecker;
                        NewFavOrderList[index] = item1;
                        templist1.ForEach(x =>
                        {
                            if (item.OrderCategory == x.OrderCategory)
                            {
                                x.Checked = item.Headerchecker;
                            }
                        });
                    }
                    Catchange = true;
                    if (NewFavOrderList != null)
                    {
                        // Multi-select stays on while any header is checked, even if the orders
                        // were changed one by one.
                        MultiSelectMode = NewFavOrderList.OfType<FavOrderCategory>().Count(x => x.Headerchecker) > 0;
                    }
                    AreAllItemsChecked = NewFavOrderList.OfType<FavOrderCategory>().Count(x => x.Headerchecker) == NewFavOrderList.OfType<FavOrderCategory>().Count();
                }
            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        /// <summary>
        /// Tapping outside the filter panel drops unapplied choices by restoring each entry's
        /// pending check from its applied check, then hides the panel.
        /// </summary>
        private void outtapped()
        {
            try
            {
                Newlist.OfType<FavOrderCategory>().ForEach(x => x.Headerchecker = x.Ischecked);
                ShowCategoryList = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                ShowCategoryList = false;
            }
        }

        /// <summary>
        /// Opens the filter panel. An active search is cleared first. Searchitem with empty text
        /// then regroups all of templist1 and rebuilds Newlist with every category checked, so
        /// search and category filter are not combined.
        /// </summary>
        private void filtericontap()
        {
            try
            {
                if (!string.IsNullOrEmpty(Searchtext))
                {
                    Searchtext = "";
                    Searchitem();
                    Newlist.OfType<FavOrderCategory>().ForEach(x => x.Ischecked = x.Ischecked = true);
                }
                ShowCategoryList = true;
                // Apply is shown only when orders are loaded. With an empty templist1,
                // ApplyVisible is left as it was, which GetFavOrderBO sets false on an empty load.
                if (templist1.Count != 0)
                {
                    ApplyVisible = true;
                }


            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                ShowCategoryList = true;
            }
        }

        /// <summary>
        /// Adds or removes this page from the user's favourite pages through FavoritesHelper, then
        /// sets the heart icon from the returned state.
        /// </summary>
        public async void OnFavPageTapped()
        {
            try
            {
                FavoritesHelper favoritesHelper = new FavoritesHelper();
                IsFavPage = await favoritesHelper.HandleFavPageChange(IsFavPage, "Favorite Order Maintenance", "Favorite Order Maintenance", "FavoriteOrder", "/favorder", user);
                HeartIcon = IsFavPage ? "filled_heart" : "empty_heart";
            }
            catch (Exception e)
            {
                DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.UnknownError);
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }

        }


        /// <summary>
        /// Loads the favourite orders. It clears both lists, requests the orders, builds an
        /// OrderDetailsBO with line items for each header record, and stores them in templist1. It
        /// then groups them with a reset filter and re-applies any search text. If the call or
        /// parsing throws, both lists stay empty and IsListEmpty stays false.
        /// </summary>
        public async Task GetFavOrderBO(UserProfileTable user) //Pageload API for Fav order
        {
            IsListEmpty = false;
            IsAllSelected = false;
            AreAllItemsChecked = false;

            // The progress bar is shown only when there is no search text, so loads started from
            // the search constructor stay silent. The matching hide further down uses the same
            // test.
            if (string.IsNullOrEmpty(Searchtext) || string.IsNullOrWhiteSpace(Searchtext))
            {
                await progressBar.ShowProgressBar();
            }
            templist1 = new ObservableCollection<OrderDetailsBO>();
            NewFavOrderList = new ObservableRangeCollection<Common.ISharpnadoCollectionView>();
            try
            {
                // A single request for page 1 with page size 1000, newest update first, so at most
                // the first 1000 favourite orders are loaded. Keyword and category are sent empty,
                // and filtering is done locally.
                var input = new
                {
                    user_id = user.UserID,
                    Session_Emp_Name = user.FirstName + "," + user.LastName,
                    orderby = "LAST_UPDATE_DTTM",
                    orderby_direction = "DESC",
                    keyword = string.Empty,
                    category = string.Empty,
                    refinement = "",
                    usertype = user.UserType,  //1,
                    pagenumber = 1,
                    pagesize = 1000,
                    inputdate = "",
                    business_unit = user.BusinessUnit,
                    Session_SDICAT = user.Session_SDICAT,
                    CplusDB = user.Session_CplusDB,
                    USESOLRSEARCH = user.Session_USESOLRSEARCH,
                    SEARCH3M = user.Session_SEARCH3M,
                    SEARCHCAPP = user.Session_SEARCHCAPP,
                    SEARCHORONASCO = user.Session_SEARCHORONASCO,
                    SEARCHMSC = user.Session_SEARCHMSC,
                    SEARCHIMP = user.Session_SEARCHIMP,
                    SEARCHSTAUFFER = user.Session_SEARCHSTAUFFER
                };
                string Result = await APIHelper.CallAPIAsync(moduleNames.FavOrder, methodNames.FavOrder_Pageload, input, Enums.APIType.GARDETRASecure, true);
                // The body is JSON that itself contains a JSON string. It is unwrapped to text
                // first and then parsed into FavOrderResponse.
                FavOrderResponse FavOrderList = JsonConvert.DeserializeObject<FavOrderResponse>((string)JsonConvert.DeserializeObject(Result));
                ObservableCollection<OrderDetailsBO> obj= new ObservableCollection<OrderDetailsBO>();
                if (FavOrderList != null && FavOrderList.HeaderData?.Count() > 0)
                {
                    
                    LineItemDataList = FavOrderList.LineItemData;
                    LineItemImgDataList = FavOrderList.LineItemImgData;
                    // Orders are added in descending ORDER_NO. After grouping, this is the order
                    // of rows within each subcategory.
                    foreach (var item in FavOrderList.HeaderData.OrderByDescending(x => x.ORDER_NO))
                    {
                        // Blank subcategories become "Miscellaneous" before the order is built, so
                        // they group together under that name.
                        if (string.IsNullOrWhiteSpace(item.ORDER_SUBCATEGORY))
                        {
                            item.ORDER_SUBCATEGORY = "Miscellaneous";
                        }
                        // Blank description, category and image fall back to "No Desc", "None" and
                        // the default image name, so grouping and search never see an empty field.
                        obj.Add(new OrderDetailsBO
                        {
                            FAV_ORDER_ID = Convert.ToString(item.FAV_ORDER_ID),
                            OrderNo = item.ORDER_NO,
                            OrderEnteredBy = item.OPRID_ENTERED_BY,
                            OrderEnteredFor = item.ORDERED_FOR,
                            EmployeeID = user.UserID,
                            WOPriority = item.ISA_PRIORITY_FLAG,
                            WorkOrder = item.ISA_WORK_ORDER_NO,
                            BusinessUnit = item.BUSINESS_UNIT,
                            SubListVisible = false,
                            OrderDescription = !string.IsNullOrWhiteSpace(item.ORDER_DESC) ? item.ORDER_DESC : "No Desc",
                            OrderCategory = !string.IsNullOrWhiteSpace(item.ORDER_CATEGORY) ? item.ORDER_CATEGORY : "None",
                            OrderSubCategory = !string.IsNullOrWhiteSpace(item.ORDER_SUBCATEGORY) ? item.ORDER_SUBCATEGORY : "ORDER_SUBCATEGORY",
                            OrdImg = !string.IsNullOrWhiteSpace(item.IMG_URL) ? item.IMG_URL : "zenrilin_default",
                            InstallStore = LineItemDataList.Where(x => x.ORDER_NO == item.ORDER_NO)?.Count() > 0 ? LineItemDataList.Where(x => x.ORDER_NO == item.ORDER_NO)?.FirstOrDefault().ISA_USER2 : string.Empty
                        });
                    }

                    obj.ForEach(x =>
                    {

                        // Every order gets a fresh LineItemBOs list filled with the line items
                        // whose ORDER_NO matches its OrderNo.
                        x.LineItemBOs = new ObservableCollection<OrderLineItemBO>();
                        foreach (LineItemData item in LineItemDataList)
                        {
                            if (x?.OrderNo == item?.ORDER_NO)
                            {
                                string ImageURL = string.Empty;
                                // Image records are matched by order number and line number. The
                                // loop does not stop at the first match, so when two records match
                                // the same line the later one's URL is used.
                                foreach (LineItemImgData item1 in LineItemImgDataList)
                                {
                                    if (item?.ORDER_NO == item1?.ORDER_NO && item.ISA_INTFC_LN == item1.ISA_INTFC_LN)
                                    {
                                        ImageURL = string.Empty;
                                        ImageURL = item1.ISA_ORIG_URL;
                                    }
                                }
                                x.LineItemBOs.Add(new OrderLineItemBO
                                {
                                    EmployeeID = item?.ISA_EMPLOYEE_ID,
                                    ImageURL = !string.IsNullOrWhiteSpace(ImageURL) && ImageURL.ToLower().Contains("http") ? ImageURL : "zenrilin_default",
                                    MfgPartNo = item.MFG_ITM_ID,
                                    OrderNo = item.ORDER_NO,
                                    SAP_ARTCILE_NUMBER = item?.ISA_NONCAT_KEY,
                                    DueDate = string.IsNullOrWhiteSpace(item.ISA_REQUIRED_BY_DT) ? item.ISA_REQUIRED_BY_DT = "-" : Convert.ToDateTime(item.ISA_REQUIRED_BY_DT,System.Globalization.CultureInfo.InvariantCulture).ToString("MM/dd/yyyy"),
                                    ExtPrice = item.PRICE_REQ,
                                    ItemDesc = item?.DESCR254,
                                    ItemID = item?.INV_ITEM_ID,
                                    MfgName = item?.ISA_MFG_FREEFORM,
                                    QTY = item.QTY_REQUESTED,
                                    UOM = item?.UNIT_OF_MEASURE,
                                    Business_unit_om = item?.BUSINESS_UNIT_OM,
                                    ISA_INTFC_LN = (int)item?.ISA_INTFC_LN,
                                    ChargeCode = item.ISA_CUST_CHARGE_CD,
                                    Supplier = item?.SUPPLIER,
                                    ISA_WBS_ELMNT = item?.ISA_WBS_ELMNT,
                                    DclReason = "",
                                    UnitPrice = Double.TryParse(item?.PRICE_VNDR, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double num) ? num : 0,
                                    WarehouseLogoVisible = !string.IsNullOrWhiteSpace(item.SUPPLIER) && (item.SUPPLIER.ToLower() == "cbreinv" || item.SUPPLIER.ToLower() == "inventory" || item.SUPPLIER.ToLower() == "central warehouse")
                                    || (!string.IsNullOrWhiteSpace(item.VENDOR_ID) && item.VENDOR_ID.ToLower() == "w999999999"),
                                    ItemCat = item.ISA_ITEM_CAT,
                                    LINE_FIELD_C6 = item.LINE_FIELD_C6,
                                    min_order_qty=1,
                                    SupplierID = !string.IsNullOrWhiteSpace(item.VENDOR_ID)?item.VENDOR_ID:""

                                });
                            }
                        }
                    });

                    // templist1 gets the new orders, and the grouping call resets the filter
                    // entries so every category starts checked.
                    templist1 = new ObservableCollection<OrderDetailsBO>(obj);
                    NewGroupOrders(templist1.ToList());
                }
                else
                {
                    // With no header data the screen shows the empty state, the locally stored
                    // order categories are deleted, the filter list is cleared and Apply is
                    // hidden.
                    MultiSelectMode = false;
                    IsListEmpty = true;
                    App.Database.DeleteTable<FavOrder_CategoryBO>();
                    if (Newlist != null && Newlist.Count > 0)
                    {
                        Newlist.Clear();
                    }
                    ApplyVisible = false;
                }

                MultiSelectMode = false;
                // A stored search is re-applied to the fresh data. Searchitem regroups the matches
                // while keeping the filter entries just built.
                if (!string.IsNullOrWhiteSpace(Searchtext))
                {
                    Searchitem();
                }
                if (string.IsNullOrEmpty(Searchtext) || string.IsNullOrWhiteSpace(Searchtext))
                {
                    await progressBar.HideProgressBar();
                }
            }
            catch (Exception ex)
            {
                // The bar is hidden here even when it was not shown, because the load may have
                // failed before or after the show.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Shows or hides the order rows of one subcategory by setting SubListVisible. It acts on
        /// the stored orders in templist1, not on the copies in NewFavOrderList, and does nothing
        /// when either name is blank.
        /// </summary>
        public void expandsubview(string maincat, string subcat, bool isvisible)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(maincat) && !string.IsNullOrWhiteSpace(subcat))
                {
                    foreach (OrderDetailsBO item in templist1)
                    {
                        if (item.OrderCategory == maincat && item.OrderSubCategory == subcat)
                        {
                            item.SubListVisible = isvisible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Filters templist1 by Searchtext, a case-insensitive substring of category, subcategory,
        /// order number or description. "pump" matches the description "Pump seals". Matches are
        /// regrouped with Newlist kept, and categories unchecked in the filter still appear. With
        /// empty text the whole set is regrouped and the filter reset.
        /// </summary>
        public void Searchitem()
        {
            try
            {
                if (!string.IsNullOrEmpty(Searchtext) && templist1 != null && templist1.Count > 0)
                {
                    IsSearched = true;
                    ObservableCollection<OrderDetailsBO> templist = new ObservableCollection<OrderDetailsBO>(templist1.Where(x => x.OrderCategory.ToLower().Contains(Searchtext.ToLower()) || x.OrderSubCategory.ToLower().Contains(Searchtext.ToLower())
                               || x.OrderNo.ToLower().Contains(Searchtext.ToLower()) || x.OrderDescription.ToLower().Contains(Searchtext.ToLower())).ToList());
                    NewGroupOrders(templist.ToList(), ResetCategoryFilterList: false);
                    IsListEmpty = (templist == null || !(templist.Count > 0)) ? true : false;
                }
                else if (templist1 != null && templist1.Count > 0)
                {
                    NewGroupOrders(templist1.ToList());
                    // This branch runs only with a non-empty templist1, so IsListEmpty always ends
                    // false here.
                    IsListEmpty = (templist1 == null || !(templist1.Count > 0)) ? true : false;
                }
                if (templist1 != null && templist1.Count > 0)
                {
                    // Selection flags are recomputed from the regrouped rows. With no stored
                    // orders both are cleared.
                    MultiSelectMode = NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) > 0 || NewFavOrderList.OfType<FavOrderCategory>().Count(x => x.Headerchecker) > 0;
                    AreAllItemsChecked = NewFavOrderList.Count > 0 && NewFavOrderList.OfType<OrderDetailsBO>().Count(x => x.Checked) == NewFavOrderList.OfType<OrderDetailsBO>().Count();
                }
                else
                {
                    MultiSelectMode = AreAllItemsChecked = false;
                }
                IsScrolled = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Remembers the order in item and opens the removal popup with this view model. The answer
        /// arrives through RemoveCmd or DontRemoveCmd.
        /// </summary>
        private async void OrderDeleteCmdTapped(OrderDetailsBO orderDetailsBO)
        {
            try
            {
                item = orderDetailsBO;
                await PopupNavigation.Instance.PushAsync(new PopupScreens.RemoveItemPopup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task OnRemoveOrderTapped()
        {
            try
            {
                // Copied to a local before the awaits, so the request uses the order chosen when
                // the popup opened.
                var favItem = item;


                // The popup is closed before the request, so only the progress bar is visible
                // while it runs.
                await PopupNavigation.Instance.PopAsync();

                await progressBar.ShowProgressBar();


                var resp = await APIHelper.CallAPIAsync(moduleNames.FavOrder, methodNames.FavOrder_RemoveFavOrder, new { FAV_ORDERY_ID = favItem.FAV_ORDER_ID, user_id = user.UserID }, Enums.APIType.GARDETRASecure, true);
                // On success the whole list is reloaded. Otherwise a toast asks the user to try
                // again, and the bar is hidden in both cases.
                if (resp.ToLower().Contains("success"))
                {
                    await progressBar.HideProgressBar();
                    DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.OrdRemoved);
                    AreAllItemsChecked = false;
                    await GetFavOrderBO(user);
                }
                else
                {
                    DependencyService.Get<IMessage>(DependencyFetchTarget.GlobalInstance).ShortAlert(AppResources.AnErrorOccured + "," + AppResources.PleaseTryAgainLater);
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
        /// Closes the removal popup without changing anything.
        /// </summary>
        public async Task OnDontRemoveTapped()
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the item list screen for a tapped order. Line items with an empty item ID first
        /// take ISA_ITEM from the image record with the same order number, business unit and line
        /// number. These objects are shared with the order, so the change remains after returning.
        /// </summary>
        private async void Ordertapcmd(object obj)
        {
            try
            {
                OrderDetailsBO item1 = (OrderDetailsBO)obj;
                foreach (OrderLineItemBO item2 in item1.LineItemBOs)
                {
                    foreach (LineItemImgData imgdata in LineItemImgDataList)
                    {
                        if (item2.OrderNo == imgdata.ORDER_NO && item2.Business_unit_om == imgdata.BUSINESS_UNIT_OM &&
                            item2.ISA_INTFC_LN == imgdata.ISA_INTFC_LN)
                        {
                            item2.ItemID = string.IsNullOrWhiteSpace(item2.ItemID) ? imgdata.ISA_ITEM : item2.ItemID;
                        }
                    }

                }
                var detailintent = new Views.ItemListScreen("FavoriteOrder", item1);
                await Shell.Current.Navigation.PushAsync(detailintent);

            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }

        }

        /// <summary>
        /// Wraps the single order in a list so it reuses the SharePopup that Sharealltapped opens
        /// for several orders.
        /// </summary>
        public async void ShareOrderTapped(OrderDetailsBO orderDetailsBO)
        {
            try
            {
                List<OrderDetailsBO> items = new List<OrderDetailsBO>();
                items.Add(orderDetailsBO);
                await Shell.Current.Navigation.ShowPopupAsync(new PopupScreens.SharePopup(items));
            }
            catch (Exception Ex)
            {
                ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }

        }


    }
}
