/*
 * Manages pickup options and line removal for the shopping cart view model.
 * CheckForSameSupplierAndSupplierID raises supplier-mismatch flags per line, and SetPickUpOptions
 * combines them to decide whether pickup is shown, enabled or forced, and whether delivery options
 * appear. AssignPickupAvailabilityMessage copies per-line availability from the Quavarix branch
 * reply onto cart lines. Removing a line passes through DeleteItemCommandClicked, RemovingItems
 * and OnRemoveItemTapped, which share the chosen line through OrderLineItemObj and then refresh
 * supplier groups, counts, due-date visibility and non-catalog IDs.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// Returns true when the order header has no store coordinates (either value is 0), or when
        /// the ship-to store lies within 100 miles of them. Otherwise it returns false.
        /// </summary>
        public bool CheckDistance(string storeid)
        {
            // Matches ship-to rows whose CUSTID equals storeid. The distance below uses the first
            // match.
            var store= ShipToTableList.Where(x => x.CUSTID == storeid);
            var ordertable = App.Database.GetOrderHeader();
            if (ordertable.WO_Store_Lat != 0 && ordertable.WO_Store_Lon != 0)
            {
                // Measures the distance in miles from the matched store's latitude and longitude
                // to the coordinates stored on the order header.
                var furthestsafedistanceinMiles = Xamarin.Essentials.Location.CalculateDistance(store.First().LATITUDE, store.First().LONGITUDE, ordertable.WO_Store_Lat, ordertable.WO_Store_Lon, DistanceUnits.Miles);
                // The limit is inclusive. A store 80 or exactly 100 miles away passes, while one
                // 100.5 miles away fails.
                if (furthestsafedistanceinMiles <= 100)
                {
                    return true;
                }
                else { return false; }
            } else { return true; }
        }
        /// <summary>
        /// Sets RTAMessage and AllAvailable on cart lines. AllAvailable is "yes" only when the
        /// branch quantity covers the ordered quantity and the message starts with
        /// "Available" with no "estimated"; otherwise it is "partial". Without a usable branch
        /// reply, lines get "Contact Branch" with "Quavarixno" or "OtherSuppliersno".
        /// </summary>
        private void AssignPickupAvailabilityMessage(bool FromDeliveryOption = false)
        {
            try
            {
                // The delivery-option path reads DeliveryOtpionSelShop and can limit changes to
                // the supplier in CurrentDeliveryOptionItem. The other path reads SelShop and
                // updates the whole cart.
                if (FromDeliveryOption)
                {
                    if (QuavarixResponse != null && QuavarixResponse.Pickup != null &&  DeliveryOtpionSelShop != AppResources.Select)
                    {
                        // Takes the first pickup entry whose branchId equals DefaultBranch, or
                        // null when no entry has that branch.
                        var pickupitems = QuavarixResponse.Pickup.Where(a => a.branchId == DefaultBranch).Count() > 0 ? QuavarixResponse.Pickup.Where(a => a.branchId == DefaultBranch).FirstOrDefault() : null;
                        if (pickupitems != null)
                        {
                            string rtamessage = "";
                            int qtyfromordered = 0, qtyavailable = 0;
                            // From the delivery option path only Quavarix lines are matched
                            // against the branch reply; the other path matches every line.
                            var pickuplist = CurrentOrderDetails.LineItemBOs.Where(x => x.Supplier.ToLower() == "w w quavarix");
                            foreach (var item in pickuplist)
                            {
                                rtamessage = pickupitems.items.FirstOrDefault(z => z.itemId == item.SupplierPartNum)?.rtaMessage;

                                // Strips bold tags, so "<strong>Available</strong> today" is
                                // stored as "Available today". A blank or missing message becomes
                                // "Contact Branch".
                                item.RTAMessage = string.IsNullOrWhiteSpace(rtamessage) ? "Contact Branch" : rtamessage.Replace("<strong>", "").Replace("</strong>", "");

                                qtyfromordered = Convert.ToInt32(item.QTY);

                                // A part missing from the branch reply counts as 0 available, so
                                // its line can only end up "partial".
                                qtyavailable = pickupitems.items.FirstOrDefault(z => z.itemId == item.SupplierPartNum)?.quantityAvailable ?? 0;

                                // An ordered 5 against 8 available gives "yes", because the
                                // available quantity only needs to be sufficient.
                                item.AllAvailable = qtyfromordered <= qtyavailable && rtamessage != null && rtamessage.StartsWith("Available") && !rtamessage.Contains("estimated") ? "yes" : "partial";
                            }
                        }
                        else
                        {
                            // Changes only lines whose SupplierID matches the current delivery
                            // option with method "pick-up". All other lines keep their earlier
                            // RTAMessage and AllAvailable.
                            CurrentOrderDetails.LineItemBOs.ForEach(x => 
                            {
                                if (CurrentDeliveryOptionItem!=null && CurrentDeliveryOptionItem.SupplierID == x.SupplierID && CurrentDeliveryOptionItem.SelectedDeliveryMethod.ToLower() == "pick-up")
                                {
                                    x.RTAMessage = "Contact Branch";
                                    x.AllAvailable = x.Supplier.ToLower() == "w w quavarix" || x.Supplier == "DUNS" ? "Quavarixno" : "OtherSuppliersno";
                                }
                            });
                        }
                    }
                    else
                    {
                        CurrentOrderDetails.LineItemBOs.ForEach(x => {
                            if (CurrentDeliveryOptionItem != null && CurrentDeliveryOptionItem.SupplierID == x.SupplierID && CurrentDeliveryOptionItem.SelectedDeliveryMethod.ToLower() == "pick-up")
                            {
                                x.RTAMessage = "Contact Branch";
                                x.AllAvailable = x.Supplier.ToLower() == "w w quavarix" || x.Supplier == "DUNS" ? "Quavarixno" : "OtherSuppliersno";
                            }
                        });
                    }
                }
                else
                {
                    // Uses the branch reply only when one exists and a shop other than the Select
                    // placeholder is chosen. Otherwise the fallback further down marks every line
                    // "Contact Branch".
                    if (QuavarixResponse != null && QuavarixResponse.Pickup != null && SelShop != AppResources.Select)
                    {
                        var resp = QuavarixResponse.Pickup.Where(a => a.branchId == DefaultBranch).Count() > 0 ? QuavarixResponse.Pickup.Where(a => a.branchId == DefaultBranch).FirstOrDefault() : null;
                        if (resp != null)
                        {
                            string rtamessage = "";
                            int qtyfromordered = 0, qtyavailable = 0;

                            // Every line is checked against the branch reply, whatever its
                            // supplier. A line whose part is absent gets "Contact Branch", 0
                            // available and "partial".
                            foreach (var item in CurrentOrderDetails.LineItemBOs)
                            {
                                rtamessage = resp.items.FirstOrDefault(z => z.itemId == item.SupplierPartNum)?.rtaMessage;

                                item.RTAMessage = string.IsNullOrWhiteSpace(rtamessage) ? "Contact Branch" : rtamessage.Replace("<strong>", "").Replace("</strong>", "");

                                qtyfromordered = Convert.ToInt32(item.QTY);

                                qtyavailable = resp.items.FirstOrDefault(z => z.itemId == item.SupplierPartNum)?.quantityAvailable ?? 0;

                                item.AllAvailable = qtyfromordered <= qtyavailable && rtamessage != null && rtamessage.StartsWith("Available") && !rtamessage.Contains("estimated") ? "yes" : "partial";
                            }
                        }
                        else
                        {
                            // "DUNS" is matched here as well as Quavarix. The branch at 137
                            // matches Quavarix alone, so a "DUNS" supplier gets "OtherSuppliersno"
                            // there.
                            if (SupplierName.ToLower() == "w w quavarix" || SupplierName == "DUNS")
                            {
                                CurrentOrderDetails.LineItemBOs.ForEach(x =>
                                {
                                    x.RTAMessage = "Contact Branch";
                                    x.AllAvailable = "Quavarixno";
                                });
                            }
                            else
                            {
                                CurrentOrderDetails.LineItemBOs.ForEach(x =>
                                {
                                    x.RTAMessage = "Contact Branch";
                                    x.AllAvailable = "OtherSuppliersno";
                                });
                            }
                        }
                    }
                    else
                    {
                        if (SupplierName.ToLower() == "w w quavarix")
                        {
                            CurrentOrderDetails.LineItemBOs.ForEach(x =>
                            {
                                x.RTAMessage = "Contact Branch";
                                x.AllAvailable = "Quavarixno";
                            });
                        }
                        else
                        {
                            CurrentOrderDetails.LineItemBOs.ForEach(x =>
                            {
                                x.RTAMessage = "Contact Branch";
                                x.AllAvailable = "OtherSuppliersno";
                            });
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged and not rethrown. Lines updated before the failure keep their
                // new values, and the rest keep their old ones.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Stores the tapped line for the later removal steps, then opens RemoveItemPopup with this
        /// view model.
        /// </summary>
        private async void DeleteItemCommandClicked(object obj)
        {
            try
            {
                // RemovingItems and OnRemoveItemTapped both act on the line stored here, so it
                // must be set before either runs.
                OrderLineItemObj = (OrderLineItemBO)obj; //converts obj to OrderLineItemBO type

                await PopupNavigation.Instance.PushAsync(new RemoveItemPopup(this));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task RemovingItems()
        {
            try
            {
                // Only a line with both ItemID and UniqNum is deleted on the server first. A line
                // without them is removed locally right away.
                if (!string.IsNullOrWhiteSpace(OrderLineItemObj.ItemID) && !string.IsNullOrWhiteSpace(OrderLineItemObj.UniqNum))
                {
                    var removeitemresp = await ShoppingCartPageLoadUtility.DeleteItemFromUserCart(progressBar, OrderLineItemObj);

                    // If the server delete reports failure, an alert is shown and the line stays
                    // in the local cart and database.
                    if (removeitemresp)
                        await OnRemoveItemTapped();
                    else
                        DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalexceptionoccured);//global exception handling
                }
                else
                    await OnRemoveItemTapped();
            }
            catch (Exception ex)
            {
                // Failures are logged with the exception text, and the user sees the generic
                // internal-error alert.
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while removing line item from cart: {0}", ex), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalexceptionoccured);//global exception handling
            }
        }

        

        /// <summary>
        /// Removes OrderLineItemObj locally and rebuilds cart state around what is left. It is
        /// reached after a server delete succeeds, or directly for lines without server IDs.
        /// </summary>
        public async Task OnRemoveItemTapped()
        {
            try
            {
                // Closes the removal popup, if one is open, before the cart is changed.
                if (PopupNavigation.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
               
                    // The line is deleted from the database tables before it leaves the in-memory
                    // list, and LocalOrder is flagged afterwards.
                    App.Database.RemoveCartItem(OrderLineItemObj); //Removing the selected item in cart page and deletes the row from order_line_items_table

                    App.Database.deleteItemWithoutFormTables(OrderLineItemObj.ItemID, OrderLineItemObj.MfgPartNo);

                    Application.Current.Properties["LocalOrder"] = true;

                    CurrentOrderDetails.LineItemBOs.Remove(OrderLineItemObj);

                    // Counts distinct supplier IDs among the remaining lines. Lines from suppliers
                    // A, A and B give "2".
                    SupplierCount = CurrentOrderDetails.LineItemBOs.GroupBy(x => x.SupplierID).Count().ToString();

                    #region Update expander names based on removal of item

                    // Regroups the remaining lines that share the removed line's group. Only the
                    // first one keeps a visible supplier header, and each shows the new group
                    // size.
                    if (OrderLineItemObj.ItemType == LineItemType.CatalogItem)
                    {
                        int i = 0;
                        int count = CurrentOrderDetails.LineItemBOs.Count(x => x.SupplierID == OrderLineItemObj.SupplierID);
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            if (x.SupplierID == OrderLineItemObj.SupplierID)
                            {
                                x.IsSupplierVisible = i == 0;
                                x.SupplierCount = count;
                                // A supplier "Acme" with two lines left gets the header "Acme (2)"
                                // on both lines.
                                x.ExpanderName = string.Concat(x.Supplier, " (", x.SupplierCount, ")");
                                i++;
                            }
                        });
                    }
                    else
                    {
                        int i = 0;
                        // Other line types are regrouped under the "Non-Catalog" header, counting
                        // lines with a blank SupplierID and type NonCatItem.
                        int count = CurrentOrderDetails.LineItemBOs.Count(x => string.IsNullOrWhiteSpace(x.SupplierID) && x.ItemType == LineItemType.NonCatItem);
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            if (string.IsNullOrWhiteSpace(x.SupplierID) && x.ItemType == LineItemType.NonCatItem)
                            {
                                x.IsSupplierVisible = i == 0;
                                x.SupplierCount = count;
                                x.ExpanderName = string.Concat("Non-Catalog", " (", x.SupplierCount, ")");
                                i++;
                            }
                        });
                    }

                    #endregion

                    #region

                    // The removed line is already out of the list, so this finds a remaining
                    // catalog line with the same manufacturer, part and supplier whose ItemID is
                    // equal once "core-" is dropped. Removing "ABC" therefore also removes one
                    // "core-ABC" line.
                    if (CurrentOrderDetails.LineItemBOs.Where(x => x.MfgName == OrderLineItemObj.MfgName && x.MfgPartNo == OrderLineItemObj.MfgPartNo && x.SupplierID == OrderLineItemObj.SupplierID && x.ItemID.ToLower().Replace("core-", "") == OrderLineItemObj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).Count() > 0)
                    {
                        CurrentOrderDetails.LineItemBOs.Remove(CurrentOrderDetails.LineItemBOs.Where(x => x.MfgName == OrderLineItemObj.MfgName && x.MfgPartNo == OrderLineItemObj.MfgPartNo && x.SupplierID == OrderLineItemObj.SupplierID && x.ItemID.ToLower().Replace("core-", "") == OrderLineItemObj.ItemID.ToLower().Replace("core-", "") && x.ItemType != LineItemType.NonCatItem).FirstOrDefault());
                    }

                    #endregion

                    // Sends "UpdateCartCount" with the sender string "TitleView" so that
                    // subscribers can refresh the cart badge.
                    MessagingCenter.Send<string>("TitleView", "UpdateCartCount");

                    // The empty check reads the database count rather than the in-memory list.
                    if (App.Database.getCartItemCount() > 0)
                    {
                        NoRecordsError = false;
                        NoItemsMsg = false;

                        SCScreen.AllItemsLowes = false;
                        // Punchout lines are excluded, so the due date stays visible only while
                        // non-punchout non-catalog lines remain.
                        noncatCount = CurrentOrderDetails.LineItemBOs.Where(x => x.ItemType == LineItemType.NonCatItem && !x.IsPunchout).Count();

                        AssignPickupVisibility();

                        // Delivery options show only when the hall section is hidden and the
                        // remaining lines span different suppliers.
                        IsDeliveryOptionVisible = !IsHallVisible && SupplierNotSame;

                        if (noncatCount == 0)
                        {
                            CurrentOrderDetails.DueDateVisibilty = false;
                            DueDateErrorVisible = false;
                        }
                        else
                        {
                            CurrentOrderDetails.DueDateVisibilty = true;
                        }
                    }
                    else
                    {
                        NoRecordsError = true;
                        NoItemsMsg = true;
                    }

                    bool isItemIdUpdated = false;

                    if (!NoRecordsError && CurrentOrderDetails != null & CurrentOrderDetails.LineItemBOs.Count > 0) //After deleting the Item from Cart, for Noncat items to map new id based on Index, done only at initial,
                    {
                        CurrentOrderDetails.LineItemBOs.ForEach(x =>
                        {
                            // Renumbers every line whose ID is blank or contains "noncat" by its
                            // list position. A non-catalog line now at index 2 becomes "NONCAT-3".
                            if (string.IsNullOrWhiteSpace(x.ItemID) || x.ItemID.ToLower().Contains("noncat"))
                            {
                                x.ItemID = "NONCAT-" + Convert.ToString(CurrentOrderDetails.LineItemBOs.IndexOf(x) + 1);
                                isItemIdUpdated = true;
                            }
                        });
                    }

                    // The whole list is written back to the database only when at least one ID was
                    // renumbered.
                    if (isItemIdUpdated)
                        App.Database.UpdateLineItem(CurrentOrderDetails.LineItemBOs);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while removing line item from cart: {0}", ex), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.Aninternalexceptionoccured);
            }
        }

        /// <summary>
        /// Sets the mismatch flags to true when the line's supplier name or ID differs from the
        /// view model's values. It never sets them back to false.
        /// </summary>
        public void CheckForSameSupplierAndSupplierID(OrderLineItemBO item)
        {
            try
            {
                if (item.Supplier != SupplierName)
                {
                    SupplierNameNotSame = true;
                }

                // A blank SupplierID on the line counts as a mismatch even when the view model's
                // SupplierID is blank too.
                if (string.IsNullOrWhiteSpace(item.SupplierID) || item.SupplierID != SupplierID) 
                {
                    SupplierIDNotSame = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async Task SetPickUpOptions(bool FromBindData)
        {
            try
            {
                // Common fields
                SupplierNotSame = SupplierIDNotSame && SupplierNameNotSame;
                // Suppliers count as different only when both the name flag and the ID flag are
                // raised. A line that differs by name alone still counts as the same supplier.
                IsSameSuplier = SupplierNotSame;
                var pickupvendorlist = App.Database.GetPickupVendors();
                var orderheader = App.Database.GetOrderHeader();
                // Hall visibility is refreshed first because the delivery-option visibility at the
                // end depends on it.
                CheckForHalVisible();
                if (FromBindData)
                {
                    // With FromBindData, pickup is enabled only for a single supplier on an
                    // editable work order. The checks below can still override this.
                    IsPickupEnabled = !SupplierNotSame && IsWorkOrderReadOnly;
                    if (!SupplierNotSame)
                    {
                        
                        // With one supplier, the first line's SupplierID represents the whole
                        // cart. The list must therefore hold at least one line, or the exception
                        // is logged by the catch below.
                        if (CurrentOrderDetails.LineItemBOs[0].SupplierID == "W000000091")
                        {
                            SCScreen.AllItemsLowes = true;
                            PickupVisible = true;
                            SCScreen.CheckPickup();
                            IsPickupEnabled = false;
                            SCScreen.DisappearPickupErrorLabel();
                        }
                            else if (orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo) && bentonvillestorelist.Where(x => x.StoreId == orderheader.ShipTo).Count() > 0 && SupplierID == bentonvillestorelist[0].VendorId)
                            {
                                PickupVisible = true;
                                IsPickupEnabled = IsWorkOrderReadOnly;
                                IsBentonStoreWarehouse = true;
                            }
                            
                            else if ((string.IsNullOrWhiteSpace(SupplierName) && string.IsNullOrWhiteSpace(SupplierID)) || pickupvendorlist.Where(pickup => (!string.IsNullOrWhiteSpace(SupplierName) && pickup.VendorName.Trim().ToLower() == SupplierName.Trim().ToLower()) || (!string.IsNullOrWhiteSpace(SupplierID) && pickup.VendorId.Trim().ToLower() == SupplierID.Trim().ToLower())).Count() == 0)
                            {
                                // In the bind path, pickup is hidden when both supplier name and
                                // ID are blank, or when no pickup vendor matches the name or ID
                                // after trimming and ignoring case.
                                PickupVisible = false;
                                IsPickupEnabled = IsWorkOrderReadOnly;
                            }
                        else if (CartItemsContains_Refrigerant)
                        {
                            // Refrigerant carts get pickup shown, checked and locked so that it
                            // cannot be switched off.
                            PickupVisible = true;
                            SCScreen.CheckPickup();
                            IsPickupChecked = true;
                            IsPickupEnabled = false;
                            SCScreen.DisappearPickupErrorLabel();
                        }
                    }
                }
                else
                {
                    if (!SupplierNotSame)
                    {
                        // Outside the bind path, this supplier forces pickup on and locks it, the
                        // same as in the bind path above.
                        if (CurrentOrderDetails.LineItemBOs[0].SupplierID == "W000000091")
                        {
                            SCScreen.AllItemsLowes = true;
                            PickupVisible = true;
                            SCScreen.CheckPickup();
                            IsPickupEnabled = false;
                            SCScreen.DisappearPickupErrorLabel();
                        }
                        else if (CurrentOrderDetails.LineItemBOs[0].SupplierID == "W000000036" && CurrentOrderDetails.LineItemBOs.Count(x => x.ItemType == LineItemType.CatalogItem) == CurrentOrderDetails.LineItemBOs.Count)
                        {
                            PickupVisible = true;
                            IsPickupEnabled = IsWorkOrderReadOnly;
                        }
                        else if(orderheader != null && !string.IsNullOrWhiteSpace(orderheader.ShipTo) && bentonvillestorelist.Where(x => x.StoreId == orderheader.ShipTo).Count() > 0 && SupplierID == bentonvillestorelist[0].VendorId)
                        {
                            PickupVisible = true;
                            IsPickupEnabled = IsWorkOrderReadOnly;
                            IsBentonStoreWarehouse = true;
                        }
                        else if (pickupvendorlist.Where(pickup => !string.IsNullOrWhiteSpace(SupplierName) && !string.IsNullOrWhiteSpace(SupplierID) && pickup.VendorName.ToLower().Trim() == SupplierName.ToLower().Trim() || pickup.VendorId == SupplierID).Count() == 0)
                        {
                            // Outside the bind path, a vendor whose VendorId matches exactly
                            // counts on its own. A name match counts only when both supplier name
                            // and ID are non-blank.
                            PickupVisible = false;
                            IsPickupEnabled = IsWorkOrderReadOnly;
                        }
                        else if (CartItemsContains_Refrigerant)
                        {
                            PickupVisible = true;
                            IsPickupChecked = true;
                            SCScreen.CheckPickup();
                            IsPickupEnabled = false;
                            SCScreen.DisappearPickupErrorLabel();
                        }
                        else
                        {
                            // When no special case applies, nearest stores are looked up before
                            // pickup is enabled according to whether the work order is editable.
                            await CalculateNearestStores(false,null);
                            IsPickupEnabled = IsWorkOrderReadOnly;
                        }
                    }

                    // Pickup is unchecked for any supplier whose name contains "quavarix", after
                    // the choice above has been made.
                    if (!string.IsNullOrWhiteSpace(SupplierName) && SupplierName.ToLower().Contains("quavarix"))
                    {
                        SCScreen.UncheckPickup();
                    }
                }

                // Refrigerant submit stays enabled unless the cart holds refrigerant items from
                // more than one supplier.
                if (CartItemsContains_Refrigerant)
                {
                    IsRefrigerantSubmitEnabled = true;
                    if (SupplierNotSame)
                    {
                        IsRefrigerantSubmitEnabled = false;
                    }
                }
                else
                {
                    IsRefrigerantSubmitEnabled = true;
                }

                // Recomputed here so that delivery options show only when the hall section is
                // hidden and suppliers differ.
                IsDeliveryOptionVisible = !IsHallVisible && SupplierNotSame;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
