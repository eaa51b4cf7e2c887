/*
 * Prepares the cart's CurrentOrderDetails for the server and sends it through the
 * Mobile_SubmitOrder call, either to place the order or to save it. ProccedToOrder first drops
 * core-charge lines and encodes attachment files as Base64. It then stamps pickup, HAL, note,
 * employee, trade, category, session and machine fields onto the order and its lines. On the
 * placing path the reply may ask for a reorder reason and cause one resubmission, after which the
 * method shows the order number, clears the cart and goes home (after an optional survey), or
 * reports failure. On the saving path a successful reply writes the header and lines to the local
 * database, and any exception ends in a log entry and a short retry alert.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Tables;
using NortaTro.Models;
using NortaTro.Common;
using NortaTro.Resources;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.Dependencies;
using Newtonsoft.Json;
using Xamarin.Essentials;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.PopupScreens;

namespace NortaTro.ViewModels
{
    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
        /// <summary>
        /// isdraftCheck is compared case-insensitively with "true". That value takes the placing
        /// path with its confirmation, cart clearing and survey, and any other value takes the
        /// saving path. It is sent unchanged to the server in every request.
        /// </summary>
        public async Task ProccedToOrder(string isdraftCheck)
        {
            try
            {
                await progressBar.HideProgressBar();
                await progressBar.ShowProgressBar();
                Console.WriteLine(JsonConvert.SerializeObject(CurrentOrderDetails));
                // Lines whose description contains "core charge" in any letter case are removed
                // before anything else, so they are never encoded, stamped or sent. The collection
                // is rebuilt as a new ObservableCollection rather than edited in place.
                CurrentOrderDetails.LineItemBOs = new ObservableCollection<OrderLineItemBO>(CurrentOrderDetails.LineItemBOs.Where(x => !x.ItemDesc.ToLower().Contains("core charge")).ToList());
                string PCNumber = string.Empty;
                // Selects the lines whose files must be encoded here: non-catalog lines with a
                // blank or "noncat" ItemID and an image path, or any line whose image path ends in
                // ".pdf". In both cases FilePath must be empty. This filter reads ItemType before
                // the loop further down sets every line to NonCatItem.
                CurrentOrderDetails.LineItemBOs.Where(item => ((item.ItemType == LineItemType.NonCatItem &&
                                                                       (string.IsNullOrWhiteSpace(item.ItemID)
                                                                           || item.ItemID.ToLower().Contains("noncat")) && !string.IsNullOrWhiteSpace(item.ItemImagePath))
                                                                           || (!string.IsNullOrWhiteSpace(item.ItemImagePath) && item.ItemImagePath.EndsWith(".pdf"))) && item.FilePath.Count == 0).ToList()
                                                                                .ForEach(x =>
                                                                                {
                                                                                    x.HasAttachment = true;
                                                                                    x.ByteArray = new List<Dictionary<string, string>>();
                                                                                    // ItemImagePath can hold several paths joined by
                                                                                    // '|', and each part is handled on its own. The
                                                                                    // empty part produced by a leading '|' is skipped by
                                                                                    // the blank check below.
                                                                                    string[] image = x?.ItemImagePath?.Split('|');
                                                                                    image?.ForEach(y =>
                                                                                    {
                                                                                        // The file name is the text after the last '/', so
                                                                                        // "/a/b/photo.heic" gives "photo.heic".
                                                                                        string fileName = y.Split('/').LastOrDefault();
                                                                                        if (!string.IsNullOrWhiteSpace(y))
                                                                                        {
                                                                                            Dictionary<string, string> imageData = new Dictionary<string, string>();
                                                                                            // Names ending in heic, heif or webp are sent with a
                                                                                            // jpg extension, so "photo.heic" becomes
                                                                                            // "photo.jpg". Only the name changes; the content is
                                                                                            // still read from the original path y.
                                                                                            if (fileName.ToLower().EndsWith("heic") || fileName.ToLower().EndsWith("heif") || fileName.ToLower().EndsWith("webp"))
                                                                                            {
                                                                                                string[] file = fileName.Split('.');
                                                                                                file[1] = "jpg";
                                                                                                fileName = string.Join(".", file);
                                                                                            }
                                                                                            // Each dictionary holds a single entry mapping the
                                                                                            // file name to the Base64 text that
                                                                                            // ConvertImageFileToBase64 returns for the full
                                                                                            // path. ByteArray therefore ends up with one
                                                                                            // dictionary per non-blank path part.
                                                                                            imageData.Add(fileName, ConvertImageFileToBase64(y));
                                                                                            x.ByteArray.Add(imageData);
                                                                                        }
                                                                                    });
                                                                                });
                await progressBar.ShowProgressBar();
                // A third-party company ID of "0" is sent as an empty string instead.
                if (user.Session_THIRDPARTY_COMP_ID == "0")
                    user.Session_THIRDPARTY_COMP_ID = string.Empty;
                // The purchase number comes from the application properties when present;
                // otherwise the empty string set above is sent.
                if (Application.Current.Properties.ContainsKey("PurchaseNumber"))
                {
                    PCNumber = Convert.ToString(Application.Current.Properties["PurchaseNumber"]);
                }
                CurrentOrderDetails.PurchaseNumber = PCNumber;
                // The header is read before the order is changed and is used only on the saving
                // path, where InsertWOandShipTo writes it back.
                var orderHeaderData = App.Database.GetOrderHeader();
                CurrentOrderDetails.NTE = NTE;
                // Pickup stamping applies only when delivery is not split. Every line gets
                // USER_CHAR2 "PU", and Location2 is then chosen for all lines together.
                if (IsPickupChecked && !CurrentOrderDetails.isSplitDelivery)
                {
                    CurrentOrderDetails.LineItemBOs.ForEach(x => { x.USER_CHAR2 = "PU"; });
                    if (SCScreen.AllItemsLowes)
                    {
                        CurrentOrderDetails.LineItemBOs.ForEach(x => { x.Location2 = " "; });
                    }
                    else
                    {
                        // Location2 becomes the literal "C0W10" when the SCScreen pickup-store
                        // flag is set. Otherwise it is the Vendor_Loc of the first store in
                        // storeList whose StoreAddress equals SelShop.
                        CurrentOrderDetails.LineItemBOs.ForEach(x => { x.Location2 = SCScreen.IsBentonPickupStore ? "C0W10" : storeList.Where(a => a.StoreAddress == SelShop).FirstOrDefault().Vendor_Loc; });
                    }
                }
                // For a non-split order with HAL checked, the HAL block takes the order's business
                // unit and employee name and is flagged "Y".
                if (IsHALChecked && !CurrentOrderDetails.isSplitDelivery)
                {
                    CurrentOrderDetails.HALDetailsBOs.Business_Unit = CurrentOrderDetails.BusinessUnit;
                    CurrentOrderDetails.HALDetailsBOs.Name1 = CurrentOrderDetails.EmployeeName;
                    CurrentOrderDetails.HALDetailsBOs.ISA_FDX_HAL = "Y";
                }
                CurrentOrderDetails.LineItemBOs.ForEach(x =>
                 {
                     if (x.FilePath != null && x.FilePath.Count > 0)
                     {
                         // Catalog lines (ItemID set and not containing "noncat") keep at most
                         // their first two attached paths. With five paths, indices 4, 3 and 2 are
                         // removed and 0 and 1 remain; non-catalog lines keep all of their paths.
                         if (!string.IsNullOrWhiteSpace(x.ItemID) && !x.ItemID.ToLower().Contains("noncat") && x.FilePath.Count > 2)
                         {
                             // Removing from the end keeps the indices still to be visited valid.
                             for (int i = x.FilePath.Count - 1; i >= 2; i--)
                             {
                                 x.FilePath.RemoveAt(i);
                             }
                         }
                         // Each path not already present is appended with a leading '|', the
                         // same separator that is split on above.
                         x.FilePath.ForEach(x.AppendImagePath);
                     }
                     // Every line is sent as NonCatItem. This happens after the attachment filter
                     // above, which still saw the original types.
                     x.ItemType = LineItemType.NonCatItem;
                     // A blank SupplierPartNumber is filled from ItemID unless ItemID starts with
                     // "noncat". For example, ItemID "ABC123" gives "ABC123", while "noncat-1"
                     // leaves the part number blank; a part number that is already set is kept.
                     x.SupplierPartNumber = string.IsNullOrWhiteSpace(x?.SupplierPartNumber) ? (x?.ItemID
                                                    ?.ToLower().StartsWith("noncat") ?? false ? x?.SupplierPartNumber
                                                                        : x?.ItemID) : x?.SupplierPartNumber;
                     if (!string.IsNullOrWhiteSpace(x.CustomerNotes) || !string.IsNullOrWhiteSpace(CurrentOrderDetails.CustomerNotes))
                     {
                         // The order-level notes are appended after " ---- ". Line notes "Rush"
                         // with order notes "Gate 3" give "Rush ---- Gate 3", and blank line notes
                         // give " ---- Gate 3".
                         x.CustomerNotes += " ---- " + CurrentOrderDetails.CustomerNotes;
                     }

                     x.ISA_USER2 = store;
                     // A line marked for pickup on its own gets "C0W10", overriding any Location2
                     // set by the order-level pickup block.
                     x.Location2 = x.LnPickupchecked ? "C0W10" : x.Location2;
                     // This runs over the whole list on every iteration, so the first pass already
                     // fills every line that lacks both name and ID. Lines with either value set
                     // keep theirs.
                     CurrentOrderDetails.LineItemBOs?.Where(e => string.IsNullOrWhiteSpace(e.EmployeeName) && string.IsNullOrWhiteSpace(e.EmployeeID)).ToList()
                        .ForEach(f => { f.EmployeeName = CurrentOrderDetails.EmployeeName; f.EmployeeID = CurrentOrderDetails.EmployeeID; });
                 });
                // Trade and category come from the stored user dictionary, and a single space is
                // sent when an entry is missing or blank.
                var trade = App.Database.GetUserDictionary("Trade");
                if (trade != null && !string.IsNullOrWhiteSpace(trade.Value))
                {
                    CurrentOrderDetails.Trade = trade.Value;
                }
                else
                {
                    CurrentOrderDetails.Trade = " ";
                }
                var category = App.Database.GetUserDictionary("Category");
                if (category != null && !string.IsNullOrWhiteSpace(category.Value))
                {
                    CurrentOrderDetails.WOCategory = category.Value;
                }
                else
                {
                    CurrentOrderDetails.WOCategory = " ";
                }
                // The session ID falls back to a single space when no SESSION_ID property exists.
                CurrentOrderDetails.Session_ID = Application.Current.Properties.ContainsKey("SESSION_ID") ? Application.Current.Properties["SESSION_ID"].ToString() : " ";
                CurrentOrderDetails.Source = NortaTro.Common.APPConstants.Source;
                // MachineNo is cut to 45 characters and an empty value becomes a single space. A
                // 50-character value keeps its first 45.
                CurrentOrderDetails.MachineNo = CurrentOrderDetails.MachineNo.Length > 45 ? CurrentOrderDetails.MachineNo.Substring(0, 45) : CurrentOrderDetails.MachineNo.Length == 0 ? " " : CurrentOrderDetails.MachineNo;
                var resultString = string.Empty;
                // iOS sends through the platform's IBackgroundThreadAPICall service, and other
                // platforms use APIHelper. Both send the same payload with the property names
                // Orderdetails, Isdraftcheck and userprofile.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    resultString = await DependencyService.Get<IBackgroundThreadAPICall>().BackgroundAPICall(moduleNames.Mobile, methodNames.Mobile_SubmitOrder, new { Orderdetails = CurrentOrderDetails, Isdraftcheck = isdraftCheck, userprofile = user }, NortaTro.Enums.APIType.GARDETRAMobileSecure);
                }
                else
                {
                    resultString = await NortaTro.Common.APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Mobile_SubmitOrder, new { Orderdetails = CurrentOrderDetails, Isdraftcheck = isdraftCheck, userprofile = user }, NortaTro.Enums.APIType.GARDETRAMobileSecure, true);
                }
                // IsSubmittingOrder is cleared as soon as a reply arrives, before parsing. This
                // means it is also cleared on the cancel and failure paths below.
                Application.Current.Properties["IsSubmittingOrder"] = false;
                // The reply is a JSON string holding JSON. It is decoded once to a string here and
                // then again into a response object.
                var jsonstrdata = (string)JsonConvert.DeserializeObject(resultString);
                if (isdraftCheck.ToLower().Equals("true"))
                {
                    var shoppingCartResponse = JsonConvert.DeserializeObject<ShoppingCarTResponseBO>(jsonstrdata);
                    // All three values come from the first OrderNumber entry of the first reply.
                    // IsInvalidQty is not re-read after a resubmission.
                    bool IsInvalidQty = shoppingCartResponse.OrderNumber.FirstOrDefault().isinvalidQTY;
                    bool IsReorder = shoppingCartResponse.OrderNumber.FirstOrDefault().isreorder;
                    var reorderReasons = shoppingCartResponse.OrderNumber.FirstOrDefault()?.Reasons;

                    if (IsReorder && reorderReasons != null)
                    {
                        await progressBar.HideProgressBar();
                        // The popup lists the reason texts and returns a Tuple. Item1 is either
                        // "Cancel" or the chosen text, and Item2 holds the typed notes.
                        var popup = await Shell.Current.Navigation.ShowPopupAsync(new ReorderReasonsPopup(reorderReasons.Select(x => x.ReorderReason).ToList()));
                        var reasons = ((Tuple<string, string>)popup);
                        if (reasons.Item1 == "Cancel")
                        {
                            // Cancelling leaves the cart and order as they are, with the progress
                            // bar already hidden and no alert shown.
                            return;
                        }

                        await progressBar.ShowProgressBar();
                        // When the current order had HAL details, the server's HAL details are
                        // kept on the replaced order. When it had none, the replaced order gets a
                        // fresh empty HALDetailsBO.
                        HALDetailsBO existingHalDetails = new HALDetailsBO();
                        if (CurrentOrderDetails.HALDetailsBOs != null)
                            existingHalDetails = shoppingCartResponse.OrderNumber.FirstOrDefault().Orderdetails.HALDetailsBOs;
                        // The server's copy of the order replaces the local one. The stamping done
                        // above is not repeated; only MachineNo is trimmed again before resending.
                        CurrentOrderDetails = shoppingCartResponse.OrderNumber.FirstOrDefault().Orderdetails;
                        if (existingHalDetails != null)
                            CurrentOrderDetails.HALDetailsBOs = existingHalDetails;
                        // The chosen text is mapped back to its field value, which is null when no
                        // reason text matches.
                        CurrentOrderDetails.ReorderReason = reorderReasons.Where(x => x.ReorderReason == reasons.Item1).Select(x => x.ReorderReasonFieldValue).FirstOrDefault();
                        CurrentOrderDetails.ReorderNotes = reasons.Item2;
                        CurrentOrderDetails.MachineNo = CurrentOrderDetails.MachineNo.Length > 45 ? CurrentOrderDetails.MachineNo.Substring(0, 45) : CurrentOrderDetails.MachineNo.Length == 0 ? " " : CurrentOrderDetails.MachineNo;
                        if (Device.RuntimePlatform == Device.iOS)
                        {

                            resultString = await DependencyService.Get<IBackgroundThreadAPICall>().BackgroundAPICall(moduleNames.Mobile, methodNames.Mobile_SubmitOrder, new { Orderdetails = CurrentOrderDetails, Isdraftcheck = isdraftCheck, userprofile = user }, NortaTro.Enums.APIType.GARDETRAMobileSecure);
                        }
                        else
                        {
                            resultString = await NortaTro.Common.APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.Mobile_SubmitOrder, new { Orderdetails = CurrentOrderDetails, Isdraftcheck = isdraftCheck, userprofile = user }, NortaTro.Enums.APIType.GARDETRAMobileSecure, true);
                        }
                        // Only shoppingCartResponse is refreshed from the second reply; the
                        // quantity flag read earlier still applies.
                        jsonstrdata = (string)JsonConvert.DeserializeObject(resultString);
                        shoppingCartResponse = JsonConvert.DeserializeObject<ShoppingCarTResponseBO>(jsonstrdata);

                    }
                    await progressBar.HideProgressBar();
                    if (IsInvalidQty)
                    {
                        await progressBar.HideProgressBar();
                        await Shell.Current.DisplayAlert(AppResources.Error, AppResources.EnterValidQty, AppResources.Ok);
                    }
                    if (!IsInvalidQty)
                    {
                        // The order counts as placed when either NONSTOCK or sReqIdPriced is
                        // non-blank. NONSTOCK is preferred as the order number shown.
                        if (!string.IsNullOrWhiteSpace(shoppingCartResponse?.OrderNumber?.FirstOrDefault().NONSTOCK) || !string.IsNullOrWhiteSpace(shoppingCartResponse?.OrderNumber?.FirstOrDefault().sReqIdPriced))
                        {
                            Application.Current.Properties["UniqueGuid"] = "";
                            var OrderNumber = !string.IsNullOrWhiteSpace(shoppingCartResponse?.OrderNumber?.FirstOrDefault().NONSTOCK)
                                ? shoppingCartResponse?.OrderNumber?.FirstOrDefault().NONSTOCK
                                : shoppingCartResponse?.OrderNumber?.FirstOrDefault().sReqIdPriced;
                            // A line without ItemID that is not non-catalog is only logged with
                            // the full order JSON; placement still continues.
                            if (CurrentOrderDetails.LineItemBOs.Where(x => string.IsNullOrWhiteSpace(x.ItemID) && x.ItemType != LineItemType.NonCatItem).FirstOrDefault() != null)
                            {
                                ExceptionHandling.writeExceptionData($"ItemID missing - {OrderNumber}// Mobile End // JSON- {JsonConvert.SerializeObject(CurrentOrderDetails)}", false);
                            }
                            // Favorite orders end the message with FavOrders and other orders with
                            // Placed. In each case the duplicate and non-duplicate branches show
                            // the same text.
                            if (CurrentOrderDetails.IsFavoriteOrder)
                            {
                                if (shoppingCartResponse.OrderNumber.FirstOrDefault().isduplicate)
                                {
                                    await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Confirmation, NortaTro.Resources.AppResources.OrdNum + " " +
                                    OrderNumber + " " + NortaTro.Resources.AppResources.FavOrders, NortaTro.Resources.AppResources.Ok);
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Confirmation, NortaTro.Resources.AppResources.OrdNum + " " +
                                    OrderNumber + " " + NortaTro.Resources.AppResources.FavOrders, NortaTro.Resources.AppResources.Ok);
                                }
                            }
                            else
                            {
                                if (shoppingCartResponse.OrderNumber.FirstOrDefault().isduplicate)
                                {
                                    await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Confirmation, NortaTro.Resources.AppResources.OrdNum + " " +
                                     OrderNumber + " " + NortaTro.Resources.AppResources.Placed, NortaTro.Resources.AppResources.Ok);
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.Confirmation, NortaTro.Resources.AppResources.OrdNum + " " +
                                   OrderNumber + " " + NortaTro.Resources.AppResources.Placed, NortaTro.Resources.AppResources.Ok);
                                }

                            }
                            // After the confirmation is dismissed, the cart, pickup-supplier
                            // preference, current order and stored Trade and Category are all
                            // reset.
                            App.Database.ClearShoppingCart(true);
                            Preferences.Set("IspickupSupplier", PreferenceState.NotSelected.ToString());
                            IsOrderPlaced = true;
                            CurrentOrderDetails = new OrderDetailsBO();
                            App.Database.RemoveUserDictionary("Trade");
                            App.Database.RemoveUserDictionary("Category");
                            var QuesitonsList = new List<FeedBackQuestionBO>();
                            if (shoppingCartResponse != null && shoppingCartResponse.SurveyQues != null && shoppingCartResponse.SurveyQues.Count > 0)
                            {
                                // Each survey entry becomes a FeedBackQuestionBO with QUESTIONNO
                                // converted to an integer.
                                shoppingCartResponse.SurveyQues.ForEach(x =>
                                QuesitonsList.Add(new FeedBackQuestionBO
                                {
                                    QuestionNo = Convert.ToInt32(x.QUESTIONNO),
                                    Question = x.QUESTION,
                                })
                                );
                                if (QuesitonsList != null && QuesitonsList.Count() > 0)
                                {
                                    var page = new FeedBackPopUp(QuesitonsList);
                                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page, true);
                                    // The handler is attached after the popup is pushed.
                                    // Navigation to the home page waits until the popup raises
                                    // SaveEvent.
                                    page.SaveEvent += async (object s, string e) =>
                                    {
                                        await progressBar.ShowProgressBar();
                                        await Shell.Current.GoToAsync("///HomePageScreen");
                                        await progressBar.HideProgressBar();
                                    };
                                    // Clearing this local variable does not detach the handler or
                                    // close the popup.
                                    page = null;
                                }
                                else
                                {
                                    await progressBar.ShowProgressBar();
                                    await Shell.Current.GoToAsync("///HomePageScreen");
                                    await progressBar.HideProgressBar();
                                }
                            }
                            else
                            {
                                await progressBar.ShowProgressBar();
                                await Shell.Current.GoToAsync("///HomePageScreen");
                                await progressBar.HideProgressBar();
                            }
                        }
                        else
                        {
                            // A reply with neither order number is shown as a failure, and the
                            // decoded reply is logged.
                            await progressBar.HideProgressBar();
                            await Shell.Current.DisplayAlert(AppResources.Error, AppResources.UnabletoPlaceyourOrder, AppResources.Ok);
                            ExceptionHandling.writeExceptionData($"Unable to place: {jsonstrdata}", true);
                        }
                    }
                    shoppingCartResponse = null;
                    reorderReasons = null;
                }
                else
                {
                    // Saving succeeds when the first _FlagDt entry's is_Success equals "true" in
                    // any case. Otherwise nothing is stored and no message is shown.
                    if (JsonConvert.DeserializeObject<SaveOrderResponseBO>(jsonstrdata)._FlagDt.FirstOrDefault().is_Success.ToLower().Equals("true"))
                    {
                        // The header read before stamping and the stamped line items are written
                        // to the local database.
                        App.Database.InsertWOandShipTo(orderHeaderData);
                        App.Database.UpdateLineItem(CurrentOrderDetails.LineItemBOs);
                        DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.OrderSaved);
                    }
                }

                PCNumber = null; orderHeaderData = null; jsonstrdata = null;
            }
            catch (Exception e)
            {
                // Any exception hides the progress bar, is logged and ends in a retry alert. An
                // empty string stands in if the resource text is null.
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(e.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(NortaTro.Resources.AppResources.PleaseTryAgainLater ?? "");
            }
        }
    }
}
