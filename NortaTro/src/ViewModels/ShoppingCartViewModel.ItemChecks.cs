/*
 * Runs the cart's checkout checks and removals. It can remove non-catalog items after the user
 * confirms, remove items no longer in the catalog, route items that still need forms into the
 * forms flow, and look up lockers near the ship-to address. CheckCatItemAndProceed chains the
 * checks in order: catalog availability, then CheckInventoryItemsQTY, then
 * CheckFormItemAndProceed, stopping at the first one that yields false. A removal updates
 * CurrentOrderDetails.LineItemBOs and the local App.Database cart, plus the server cart for items
 * carrying a UniqNum. It then sends "UpdateCartCount" to "TitleView". Exceptions are logged
 * through ExceptionHandling and reported as false.
 */
#region Namespaces
using constants = GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using Xamarin.Essentials;
using Sharpnado.CollectionView;
using static Xamarin.Essentials.Permissions;
using GARDETRA.Jalvavia.API;
using Device = Xamarin.Forms.Device;
using Page = Xamarin.Forms.Page;
using Shell = Xamarin.Forms.Shell;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using Xamarin.Forms.Internals;
using Xamarin.CommunityToolkit.UI.Views;
using ZXing;
using DependencyService = Xamarin.Forms.DependencyService;
using Newtonsoft.Json;

#endregion Namespaces

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {

        #region Methods

        /// <summary>
        /// Returns false when no removable non-catalog item exists or an exception occurs.
        /// Otherwise it returns true, including when the popup result is anything other than
        /// "Remove", in which case nothing is changed.
        /// </summary>
        public async Task<bool> RemoveNonCatalogItems()
        {
            bool isItemIdUpdated;
            try
            {
                await progressBar.HideProgressBar();
                List<OrderLineItemBO> ItemIdList = new List<OrderLineItemBO>();
                string chkDelete;
                foreach (var nonCatItem in CurrentOrderDetails.LineItemBOs)
                {
                    // A blank chkDelete falls back to a placeholder so ToLower never runs on null,
                    // and the placeholder never equals the exclusion marker, so such items stay
                    // eligible.
                    chkDelete = string.IsNullOrWhiteSpace(nonCatItem.chkDelete) ? "tt" : nonCatItem.chkDelete;
                    // Eligible items are non-catalog, not punchout, and do not carry the exclusion
                    // marker in chkDelete, compared case-insensitively.
                    if (nonCatItem.ItemType == LineItemType.NonCatItem && !(nonCatItem.IsPunchout) && chkDelete.ToLower() != "impxn")
                    {
                        ItemIdList.Add(nonCatItem);
                    }
                }
                if (ItemIdList.Count == 0)
                {
                    await progressBar.HideProgressBar();
                    return false;
                }
                object popupResult = await Shell.Current.Navigation
                .ShowPopupAsync(new NonCatalogRemovePopup());
                List<OrderLineItemBO> itemsId = new List<OrderLineItemBO>();
                if (popupResult.ToString() == "Remove")
                {
                    // The loop runs over the separate ItemIdList, so items can be removed from
                    // LineItemBOs inside it; removing from the collection being enumerated would
                    // throw.
                    foreach (OrderLineItemBO item in ItemIdList)
                    {
                        // Only items with a UniqNum are gathered for the server delete call, but
                        // every selected item is removed from memory and from the local database.
                        if (!string.IsNullOrWhiteSpace(item.UniqNum))
                        {
                            itemsId.Add(item);
                        }
                        CurrentOrderDetails.LineItemBOs.Remove(item);
                        App.Database.RemoveCartItem(item);                        
                    }

                    if (itemsId != null && itemsId.Count > 0)
                    {
                        await ShoppingCartPageLoadUtility.DeleteMuttipleItemFromUserCart(progressBar, itemsId);
                    }
                    // The remaining count comes from the local database, not the in-memory list.
                    // If items remain, the empty-cart flags are cleared and the count of
                    // non-catalog, non-punchout items is recomputed. Pickup and delivery
                    // visibility are reassigned too. For example, if both non-catalog items were
                    // removed, noncatCount is 0, so the due date and its error are hidden.
                    if (App.Database.getCartItemCount() > 0)
                    {                        
                        NoRecordsError = false;
                        NoItemsMsg = false;
                        SCScreen.AllItemsLowes = false;
                        noncatCount = CurrentOrderDetails.LineItemBOs.Where(x => x.ItemType == LineItemType.NonCatItem && !(x.IsPunchout)).Count();
                        AssignPickupVisibility();
                        IsDeliveryOptionVisible = !IsHallVisible && SupplierNotSame;       
                        if (noncatCount == 0)
                        {
                            CurrentOrderDetails.DueDateVisibilty = false;                            
                            DueDateErrorVisible = false;
                        }
                        else
                            CurrentOrderDetails.DueDateVisibilty = true;
                    }
                    else
                    {
                        NoRecordsError = true;
                        NoItemsMsg = true;
                    }
                    isItemIdUpdated = false;
                    // Renumbers the cart after removal. Any item whose ItemID is blank or contains
                    // "noncat" gets "NONCAT-" plus its 1-based position in LineItemBOs. For
                    // example, the item now at index 2 becomes NONCAT-3, so the numbering follows
                    // the new order.
                    if (!this.NoRecordsError && this.CurrentOrderDetails != null & this.CurrentOrderDetails.LineItemBOs.Count > 0)
                    {
                        this.CurrentOrderDetails.LineItemBOs.ForEach(x => {
                            if (string.IsNullOrWhiteSpace(x.ItemID) || x.ItemID.ToLower().Contains("noncat"))
                            {
                                x.ItemID = "NONCAT-" + Convert.ToString(CurrentOrderDetails.LineItemBOs.IndexOf(x) + 1);
                                isItemIdUpdated = true;
                            }
                        });
                    }

                    // The line items are written back only when at least one ID was rewritten.
                    if (isItemIdUpdated)
                    {
                        App.Database.UpdateLineItem(CurrentOrderDetails.LineItemBOs);
                    }
                    MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the local table of items without forms is empty. Every other path
        /// returns false, so the checkout chain stops when the user cancels, when the forms flow
        /// starts, or when an exception occurs.
        /// </summary>
        public async Task<bool> CheckFormItemAndProceed()
        {
            try
            {
                //check list values, without forms
                List<ItemWithoutFormTable> Items = App.Database.GetItemWithoutFormTables();
                if (Items == null || Items.Count == 0)
                {
                    return true;
                }

                object popupRes = await Shell.Current.Navigation
                .ShowPopupAsync(new ItemWithoutFormsPopup(Items));

                if (popupRes.ToString() == "Cancel")
                {
                    return false;
                }
                //Item Without forms form pup, allow COntinue button, launch forms popup 
                OrderLineItemBO item = this.CurrentOrderDetails.LineItemBOs.FirstOrDefault(x =>
                !string.IsNullOrWhiteSpace(x.ItemID) && x.ItemID.ToLower() == Items.FirstOrDefault().SupplierPartNO.ToLower()
                && !string.IsNullOrWhiteSpace(x.MfgPartNo) && x.MfgPartNo.ToLower() == Items.FirstOrDefault().MFGPartNO.ToLower());

                FormEnums formEnum;
                // The attribute is lowercased and trimmed before matching. Charger and battery
                // share one serial-number form, the four door-label spellings all map to the swing
                // door form, and any other value falls to the default.
                switch (item.FormAttribute.ToLower().Trim())
                {
                    case "obrorel-key":
                        formEnum = FormEnums.form_obrorel_key;
                        break;

                    case "obrorel-lock":
                        formEnum = FormEnums.form_obrorel_lock;
                        break;

                    case "charger":
                    case "battery":
                        formEnum = FormEnums.form_enersys_serialno;
                        break;
                    case "doors�interior non-fire rated":
                        formEnum = FormEnums.form_swing_door;
                        break;
                    case "doors interior non - firerate":
                        formEnum = FormEnums.form_swing_door;
                        break;
                    case "doors interior non-firerate":
                        formEnum = FormEnums.form_swing_door;
                        break;
                    case "doors interiornon-firerate":
                        formEnum = FormEnums.form_swing_door;
                        break;
                    default:
                        formEnum = FormEnums.@default;
                        break;
                }

                // The "FORM" preference records whether one or several items lack forms, and it is
                // set before GetFormsData is awaited.
                if (Items.Count == 1)
                {
                    Preferences.Set("FORM", "SingleItem");
                }
                else
                {
                    Preferences.Set("FORM", "MultipleItem");
                }
                // GetFormsData receives the same lowercased, trimmed attribute string that the
                // switch matched on.
                await GetFormsData(item.FormAttribute.ToLower().Trim(), item);

                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// An item counts as unavailable when it is a catalog-type item (not NonCatItem) with
        /// IsAvailFromCatalog false. Answering No to the prompt returns false and leaves the cart
        /// unchanged.
        /// </summary>
        public async Task<bool> CheckCatItemAndProceed()
        {
            bool CanProceed = false;
            try
            {
                string unavailitemid = "";
                if (this.CurrentOrderDetails.LineItemBOs.Count(x => (x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog)) > 0)
                {
                    this.CurrentOrderDetails.LineItemBOs.Where(x => (x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog)).ForEach(item =>
                    {
                        // Builds a comma-separated list of manufacturer part numbers for the
                        // prompt, for example "A1, B2" for two unavailable items.
                        unavailitemid = string.IsNullOrWhiteSpace(unavailitemid) ? item.MfgPartNo : unavailitemid + ", " + item.MfgPartNo;
                    });
                    var yesornoFlag = await ((Page)Shell.Current).DisplayAlert(AppResources.Confirmation,
                        "The following item(s) " + unavailitemid + " are not available in current catalog. Do you want to remove unavailable item(s) and proceed?",
                            AppResources.Yes, AppResources.No);
                    // RemoveUnavailCatItem returns false on every path. After a Yes, this method
                    // therefore always rebuilds the supplier grouping and returns false, without
                    // going on to the quantity check.
                    if (yesornoFlag)
                    {
                        bool cartItemUpdated = await RemoveUnavailCatItem();
                        CanProceed = cartItemUpdated;
                        if (!CanProceed)
                        {
                            AssignPickupVisibility();
                            // Groups the cart by SupplierID, and SupplierCount shows the number of
                            // distinct suppliers.
                            List<IGrouping<string, OrderLineItemBO>> itemsSplit = this.CurrentOrderDetails.LineItemBOs.GroupBy(x => x.SupplierID).ToList();
                            int splitCount = itemsSplit.Count();
                            SupplierCount = splitCount.ToString();
                            foreach (IGrouping<string, OrderLineItemBO> grouped in itemsSplit)
                            {
                                // If any catalog item in a supplier group has a hidden header, the
                                // flag is cleared on the whole group and set on its first item, so
                                // exactly one item per group shows the supplier header. For
                                // example, A(true) and B(false) end as A(true) and B(false), with
                                // A as the header.
                                if (this.CurrentOrderDetails.LineItemBOs.Count(x => x.SupplierID == grouped.Key && !x.IsSupplierVisible && x.ItemType != LineItemType.NonCatItem) > 0)
                                {
                                    this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).ForEach(x => x.IsSupplierVisible = false);
                                    var item = this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key && !x.IsSupplierVisible).FirstOrDefault();
                                    item.IsSupplierVisible = true;
                                }
                                // The count includes every item of the supplier, non-catalog ones
                                // too, but only catalog items receive it. For example, supplier S1
                                // with three items gets ExpanderName "S1 (3)".
                                int count = this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).Count();
                                this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).ToList().ForEach(x =>
                                {
                                    if (x.SupplierID == grouped.Key && x.ItemType != LineItemType.NonCatItem)
                                    {
                                        x.SupplierCount = count;
                                        x.ExpanderName = x.Supplier + " (" + x.SupplierCount.ToString() + ")";
                                    }
                                });
                            }
                            // Both flags become true only when no line items remain.
                            NoItemsMsg = NoRecordsError = CurrentOrderDetails.LineItemBOs.Count == 0 ? true : false;
                            return CanProceed;
                        }
                    }
                    else
                    {
                        return CanProceed;
                    }
                }
                else
                {
                    CanProceed = true;
                }
                // This runs only when every catalog item was available. A failed quantity check
                // repeats the same supplier regrouping and returns false.
                CanProceed = await CheckInventoryItemsQTY();
                if (!CanProceed)
                {
                    AssignPickupVisibility();
                    List<IGrouping<string, OrderLineItemBO>> itemsSplit = this.CurrentOrderDetails.LineItemBOs.GroupBy(x => x.SupplierID).ToList();
                    int splitCount = itemsSplit.Count();
                    SupplierCount = splitCount.ToString();
                    foreach (IGrouping<string, OrderLineItemBO> grouped in itemsSplit)
                    {
                        if (this.CurrentOrderDetails.LineItemBOs.Count(x => x.SupplierID == grouped.Key && !x.IsSupplierVisible && x.ItemType != LineItemType.NonCatItem) > 0)
                        {
                            this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).ForEach(x => x.IsSupplierVisible = false);
                            var item = this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key && !x.IsSupplierVisible).FirstOrDefault();
                            item.IsSupplierVisible = true;
                        }
                        int count = this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).Count();
                        this.CurrentOrderDetails.LineItemBOs.Where(x => x.SupplierID == grouped.Key).ToList().ForEach(x =>
                        {
                            if (x.SupplierID == grouped.Key && x.ItemType != LineItemType.NonCatItem)
                            {
                                x.SupplierCount = count;
                                x.ExpanderName = x.Supplier + " (" + x.SupplierCount.ToString() + ")";
                            }
                        });
                    }
                    NoItemsMsg = NoRecordsError = CurrentOrderDetails.LineItemBOs.Count == 0 ? true : false;
                    return CanProceed;
                }
                // When availability and quantities both pass, the form check gives the final
                // answer.
                CanProceed = await CheckFormItemAndProceed();
            }
            catch (Exception ex)
            {
                CanProceed = false;
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return CanProceed;
        }

        /// <summary>
        /// The favorited unavailable items are captured first, because they are gone from
        /// LineItemBOs after the replacement below. A FavIcon of "filled_heart" marks a favorite.
        /// </summary>
        public async Task<bool> RemoveUnavailCatItem()
        {
            try
            {
                List<OrderLineItemBO> FavCartItems = CurrentOrderDetails.LineItemBOs.Where(x =>
                x.FavIcon == "filled_heart" && x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog).ToList();
                // Each unavailable catalog item is removed from the local database cart.
                CurrentOrderDetails.LineItemBOs.Where(x => (x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog)).ToList().ForEach(x =>
                {
                    App.Database.RemoveCartItem(x);
                });
                // The server delete list is taken from LineItemBOs before the collection is
                // replaced, since the replacement drops these items. Only items with a UniqNum are
                // sent.
                if (CurrentOrderDetails.LineItemBOs.Count(x => (x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog && !string.IsNullOrWhiteSpace(x.UniqNum))) > 0)
                {
                    await ShoppingCartPageLoadUtility.DeleteMuttipleItemFromUserCart(progressBar, CurrentOrderDetails.LineItemBOs.Where(x => (x.ItemType != LineItemType.NonCatItem && !x.IsAvailFromCatalog && !string.IsNullOrWhiteSpace(x.UniqNum))).ToList());
                }

                // LineItemBOs is replaced by a new collection that keeps only non-catalog items
                // and catalog items still available.
                CurrentOrderDetails.LineItemBOs = new ObservableCollection<OrderLineItemBO>(CurrentOrderDetails.LineItemBOs.Where(x => x.ItemType == LineItemType.NonCatItem || x.IsAvailFromCatalog).ToList());
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                // If any removed item was a favorite, the user is asked whether to remove those
                // from favorites as well.
                if (FavCartItems != null && FavCartItems.Count > 0)
                {
                    string favitems = "";
                    FavCartItems.ForEach(item =>
                    {
                        favitems = string.IsNullOrWhiteSpace(favitems) ? item.MfgPartNo : favitems + ", " + item.MfgPartNo;
                    });
                    var yesornoFlag = await ((Page)Shell.Current).DisplayAlert(AppResources.Confirmation,
                        "Item(s) " + favitems + " are favorited.  Do you want them to remove from favorites?",
                            AppResources.Yes, AppResources.No);
                    if (yesornoFlag)
                    {
                        await RemoveFromFavorites(FavCartItems);
                    }
                }
                // The result is false even after a successful removal.
                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }

        /// <summary>
        /// Matches stored favorites to the given items when manufacturer, part number, supplier ID
        /// and item ID are all equal, compared case-sensitively. Each match becomes one delete
        /// request, and all requests go in a single API call. When nothing matches, the call is
        /// still made with an empty list.
        /// </summary>
        public async Task RemoveFromFavorites(List<OrderLineItemBO> lineItemBO)
        {
            try
            {
                List<FavoriteItemsTable> FAVList = App.Database.GetFavoriteItems();

                List<DeleteFavItemIBO> deleteFavItems = new List<DeleteFavItemIBO>();
                FAVList.Where(fav => lineItemBO.Count(itm => (itm.MfgName == fav.Manufacturer && itm.MfgPartNo == fav.MFGPartNum && itm.SupplierID == fav.SUPPLIER_ID && itm.ItemID == fav.ItemID)) > 0).ToList().ForEach(x =>
                {
                    deleteFavItems.Add(new DeleteFavItemIBO
                    {
                        MFG = x.Manufacturer,
                        MFGpartnum = x.MFGPartNum,
                        SupplierId = x.SUPPLIER_ID,
                        ItemId = x.ItemID,
                        ISA_COMMENTS = x.ISA_COMMENTS,
                        ISA_CATALOG_FLAG = x.Isa_Catalog_Flag
                    });
                });
                var DeleteAPIInput = new { userId = user.UserID, bu = user.BusinessUnit, favItemRequests = deleteFavItems };
                // The progress bar is shown only around the API call. The catch hides it as well,
                // so a failing call does not leave it on screen.
                await progressBar.ShowProgressBar();
                string APIResponse = await APIHelper.CallAPIAsync(constants.moduleNames.FavItemMaintenance, constants.methodNames.DeleteMultipleFavItems, DeleteAPIInput, APIType.GARDETRASecure, true);
                await progressBar.HideProgressBar();
                // The response is deserialized as a JSON string. Any text containing "success", in
                // any case, counts as success; anything else shows a short alert.
                if (!((string)JsonConvert.DeserializeObject(APIResponse)).ToLower().Contains("success"))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Unable to remove item(s) from Favorites");
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Looks up the ship-to row whose LOCNAME equals the part of ShipToDisplayName before the
        /// first '~', trimmed. For example, "Plant 4 ~ 12" gives "Plant 4".
        /// </summary>
        public async Task SetHALLocation()
        {
            try
            {
                await progressBar.ShowProgressBar();
                List<ShipToTable> ship = App.Database.GetShiptoTable();
                var sTable = ship.FirstOrDefault(x => x.LOCNAME == CurrentOrderDetails.ShipToDisplayName.Split('~')[0].TrimStart().TrimEnd());

                Location location;
                // If no ship-to row or placemark is found, the lockers are looked for near the phone (its location, else the
                // ZIP and country code the user gives).
                Placemark placemark = null;
                if (sTable != null)
                {
                    location = new Location(sTable.LATITUDE, sTable.LONGITUDE);
                    // The stored coordinates are reverse-geocoded. The first placemark's country
                    // code is passed to GetHallLocation with the same location and an empty first
                    // argument.
                    var placeMarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    placemark = placeMarks?.FirstOrDefault();
                    if (placemark != null)
                        await GetHallLocation( "", placemark.CountryCode, location);
                }
                if (placemark == null)
                {
                    await SCScreen.GetCurrentLocation(false);
                }
                await progressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion Methods
    }
}
