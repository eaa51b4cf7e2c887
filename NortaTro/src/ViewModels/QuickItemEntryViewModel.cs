/*
 * Shows one chosen item with a quantity field and, on submit, validates the quantity and adds one
 * quick-entry line to the local cart. The constructor copies the item fields from the passed model
 * and wires the cancel and submit commands. OnSubmitTapped picks a different alert for each kind
 * of bad input.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// This class is used to Handle QuickItemEntry View and bind Properties and Commands to the View
    /// </summary>
    public class QuickItemEntryViewModel : QuickItemEntryModel
    {
        public ICommand CancelCmd { get; set; }

        public ICommand SubmitCmd { get; set; }
        public QuickItemEntryViewModel(QuickItemEntryModel obj)
        {
            ItemID = obj.ItemID;
            ItemDesc = obj.ItemDesc;
            Manufacturer = obj.Manufacturer;
            ManufacturerPartNo = obj.ManufacturerPartNo;
            // A blank UOM defaults to "EA" and a blank on-hand quantity to "-". Quantity starts
            // empty so the user has to type a value.
            UOM = string.IsNullOrWhiteSpace(obj.UOM) ? "EA" : obj.UOM;
            QuantityOnHand = string.IsNullOrWhiteSpace(obj.QuantityOnHand) ? "-" : obj.QuantityOnHand;
            Quantity = "";
            SupplierID = obj.SupplierID;
            CancelCmd = new Command(OnCancelTapped);
            SubmitCmd = new Command(OnSubmitTapped);
        }

        public async void OnCancelTapped()
        {
            await Shell.Current.Navigation.PopAsync();
        }
        /// <summary>
        /// Returns true only when every character is a digit from 0 to 9; an empty string also
        /// returns true, but OnSubmitTapped rejects blank input before calling this.
        /// </summary>
        private bool IsNumericOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }
        public void OnSubmitTapped()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Quantity))
                {
                    // Only whole numbers that fit in Int32 get past this test, so "007" is
                    // accepted as 7. "0" and "-3" parse but fail the check below and show
                    // EnterValidQty.
                    if (Int32.TryParse(Quantity, out int _qty))
                    {
                        if (Convert.ToInt64(Quantity) > 0)
                        {
                            var newItem = new Tables.OrderLineItemsTable
                            {

                                ImageURL = "",//for color coating image from local device to cart screen 
                                ItemDesc = ItemDesc,
                                MfgName = Manufacturer,
                                MfgPartNo = ManufacturerPartNo,
                                UOM = UOM,
                                Quantity = Convert.ToDouble(Quantity),
                                ItemType = BOs.LineItemType.QuickItemEntry,
                                ItemID = ItemID,
                                SupplierPartNum = ItemID,//Non-Formatter Item num
                                SupplierID = SupplierID,
                            };
                            // The item ID is stored both as ItemID and as SupplierPartNum.
                            App.Database.AddToCart(newItem);
                            Application.Current.Properties["LocalOrder"] = true;
                            // The pop is not awaited, so the confirmation alert appears while the
                            // page is closing.
                            Shell.Current.Navigation.PopAsync();
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.Item + " " + ItemID + " " + AppResources.addedtocart);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                        }
                    }
                    else
                    {
                        // Handles input that failed the integer parse: "2.5" gets the decimal
                        // message, "ab" gets the numeric-only message, and anything else gets the
                        // generic one.
                        if (Double.TryParse(Quantity, out double temp))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.DecimalInValidText);
                        }
                        else if (!IsNumericOnly(Quantity))
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.NumericValidText);
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.EnterValidQty);
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.PlsEnterQty);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
    }
}
