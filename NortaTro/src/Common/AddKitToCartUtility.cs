/*
 * Adds the items of a kit to the local cart in one pass. The kit's supplier part numbers go out as
 * a single kit search, and each result becomes a cart line whose quantity is the kit entry's
 * minimum order quantity times the requested kit count. Lines from one supplier ID are added only
 * if stock covers them, and rejected ones are listed in a popup. One alert appears if any line has
 * a numeric core charge, then all accepted lines are written to the cart together, and errors are
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;

namespace NortaTro.Common
{
   public class AddKitToCartUtility
    {
        /// <summary>
        /// QTY is the kit count as text and is parsed for each line, so a non-numeric value makes
        /// every line fail and be skipped. progressBar is hidden before each dialog and shown again
        /// after it.
        /// </summary>
        public static async Task addKitsItemsToCart(List<KitItems> Items, string QTY, ProgressBarView progressBar)
        {
            try
            {
                SolrSearchUtility util = new SolrSearchUtility();
                // Duplicate part numbers in Items are passed on to the search as they are.
                List<string> ItemIDList = new List<string>();
                List<OrderLineItemsTable> OrderItems = new List<OrderLineItemsTable>();
                bool isKitContainCoreChargeItem = false;
                List<string> UnavailableItems = new List<string>();
                foreach (KitItems KitObject in Items)
                {
                    ItemIDList.Add(KitObject.SupplierPartNumber);
                }
                SearchUtilityBO obj = new SearchUtilityBO
                {
                    IsKitSearch = true,
                    KitItems = Items,
                    suppliersuggestion = false,
                    IsFromNonCatalog = false,
                    IsSupplierSearch = true,
                    ItemIDList = ItemIDList,
                    source = "WEB",
                    Session_SDIEMP = "GARDETRA"

                };
                // A null or empty result goes to the else branch, and nothing is added.
                var SearchList = await util.GetSolrSearchResults(obj);
                if (SearchList != null && SearchList.Count > 0)
                {
                    foreach (SearchListBO ItemObj in SearchList)
                    {
                        // Declared outside the try so the line built inside it can be used after
                        // the catch.
                        OrderLineItemsTable item = null;

                        try
                        {
                            // Quantity comes from the first kit entry whose supplier ID and part
                            // number match the result, ignoring case. For example, MiniumOrderQty
                            // "4" and QTY "5" give 20. If no entry matches, the property access on
                            // null throws, and that lands in the catch below, as do failed
                            // conversions.
                            item = new OrderLineItemsTable
                            {
                                ItemID = ItemObj.ItemId,
                                ImageURL = ItemObj.ImgUrl,
                                ItemDesc = ItemObj.ShortDesc,
                                MfgName = ItemObj.Manufacturer,
                                MfgPartNo = ItemObj.MFGPartNumber,
                                UOM = ItemObj.UOM,
                                Quantity = Convert.ToDouble(Items.Where(x => x.SupplierID.ToLower() == ItemObj.SupplierId.ToLower() && x.SupplierPartNumber.ToLower() == ItemObj.SupplierPartNumber.ToLower()).FirstOrDefault().MiniumOrderQty) * Convert.ToDouble(QTY),
                                package_qty = ItemObj.package_qty,
                                min_order_qty = ItemObj.min_order_qty,
                                ItemType = ItemObj.IsStoreRoomItem ? LineItemType.Storeroom : LineItemType.BrowseCatalog,//item type
                                SupplierID = ItemObj.SupplierId,
                                SupplierPartNo = "",
                                SupplierPartNum = ItemObj.SupplierPartNumber,
                                Supplier = ItemObj.Supplier,
                                SAPArticleNumber = ItemObj.SAP_Article_Number,
                                ItemLocation = ItemObj.ItemLocation,
                                QtyAvailable = Convert.ToString(ItemObj.QuantityonHand),
                                UnitPrice = ItemObj.BasePrice,
                                ItemCat = ItemObj.UNSPSC,
                                DueDate = ItemObj.ShippingSpecs,
                                CoreCharge = ItemObj.Core_Charge,
                                VariablePricing = ItemObj.Variable_Pricing,
                                ISA_WBS_ELMT = "kit"
                            };
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged, then the item ID so the line can be traced,
                            // and the loop moves on so one bad result does not stop the others.
                            ExceptionHandling.writeExceptionData(ex.ToString(), false);
                            ExceptionHandling.writeExceptionData(ItemObj.ItemId, false);
                            continue;
                        }

                        // Any value that parses as a number counts, including "0". The flag leads
                        // to a single alert after the loop, not one per item.
                        if (double.TryParse(ItemObj.Core_Charge, out _))
                        {
                            isKitContainCoreChargeItem = true;
                        }

                        // Both sides are lowercased, so the supplier ID matches in any case. Lines
                        // from other suppliers, or with no supplier ID, skip the stock check.
                        if (!string.IsNullOrWhiteSpace(ItemObj.SupplierId) && ItemObj.SupplierId.ToLower() == "w999999999")
                        {
                            // Finds the line already in the cart for this item, so its quantity is
                            // included in the check below.
                            var existItem = App.Database.GetItem(item, true);
                            // For a storeroom line the cart total after adding must not exceed
                            // ActualQty; a missing or non-numeric ActualQty counts as 0, so the
                            // line is rejected. item.Quantity is already scaled by QTY, so here it
                            // is compared as it is: kit minimum 2 and QTY 3 gives
                            // Quantity 6, compared as 6.
                            if ((existItem != null && ((existItem.Quantity + item.Quantity) <= (double.TryParse(ItemObj.ActualQty, out _) ? Convert.ToDouble(ItemObj.ActualQty) : 0)))
                                || (existItem == null && (item.Quantity <= (double.TryParse(ItemObj.ActualQty, out _) ? Convert.ToDouble(ItemObj.ActualQty) : 0))))
                            {
                                OrderItems.Add(item);
                            }
                            else
                            {
                                // The popup lists manufacturer part numbers, not item IDs.
                                UnavailableItems.Add(item.MfgPartNo);
                            }
                        }
                        else
                        {
                            OrderItems.Add(item);
                        }
                    }

                    // The dialogs run before the cart write. Closing them does not cancel adding
                    // the accepted lines.
                    if (isKitContainCoreChargeItem)
                    {
                        await progressBar.HideProgressBar();
                        await Shell.Current.DisplayAlert(AppResources.Alert, "Core charge items", AppResources.Ok);
                        await progressBar.ShowProgressBar();
                    }

                    if (UnavailableItems != null && UnavailableItems.Count > 0)
                    {
                        await progressBar.HideProgressBar();
                        await Shell.Current.Navigation.ShowPopupAsync(new UnavailableItemsPopup(UnavailableItems,new List<string>()));
                        await progressBar.ShowProgressBar();
                    }

                    // Unavailable lines do not block the accepted ones. If no line was accepted,
                    // nothing is written and no confirmation toast is shown.
                    if (OrderItems.Count > 0)
                    {
                        App.Database.AddToCart(OrderItems, true);
                        Application.Current.Properties["LocalOrder"] = true;
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.ItemAddedtoCart);
                        // The method returns only after a two-second pause following the toast.
                        await Task.Delay(2000);
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert("Item Details not found for  Kit items");
                    await Task.Delay(2000);
                }
            }
            catch (Exception ex)
            {

                // Errors outside the per-item catch, such as from the search or the dialogs, end
                // here. They are logged and the method completes normally, so callers cannot tell
                // it failed, and if the error comes before the cart write, no line is added.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
    }
}
