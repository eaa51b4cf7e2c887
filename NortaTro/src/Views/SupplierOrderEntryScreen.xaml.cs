/*
 * Code-behind for the supplier order entry page, which builds a SupplierOrderEntryViewModel, binds
 * it, and drives it from page events. Each time the page appears it either clears the asset fields
 * and prompts for a work order, or rebinds the current one. Two text entries, vendor address and
 * ship-to, offer filtered suggestion lists whose height grows by 35 per match up to a cap of 300.
 * The handlers share the hashSet field and use the ship-to map loaded in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        /// <summary>
        /// Ship-to records, loaded once at construction with an empty filter. Only the values are
        /// searched and shown in the suggestion list.
        /// </summary>
        Dictionary<string, string> shiptolist;
        SupplierOrderEntryViewModel supplierOrderEntryViewModel;
        /// <summary>
        /// Scratch set reused by both text-changed handlers. It is rebuilt on every keystroke,
        /// which also drops duplicate entries.
        /// </summary>
        HashSet<string> hashSet;
        public SupplierOrderEntryScreen()
        {
            InitializeComponent();
            supplierOrderEntryViewModel = new SupplierOrderEntryViewModel();
            supplierOrderEntryViewModel.ShipToListVisible = false;
            shiptolist = App.Database.GetShipToRecords("");
            BindingContext = supplierOrderEntryViewModel;
        }

        public SupplierOrderEntryScreen(bool ismenuvisible)
        {
            InitializeComponent();
            // Only this overload changes the Shell flyout. It opens or closes it according to the
            // caller's flag before the page is built.
            Shell.Current.FlyoutIsPresented = ismenuvisible;
            supplierOrderEntryViewModel = new SupplierOrderEntryViewModel();
            supplierOrderEntryViewModel.ShipToListVisible = false;
            shiptolist = App.Database.GetShipToRecords("");
            BindingContext = supplierOrderEntryViewModel;
        }

        protected async override void OnAppearing()
        {
            // Tells the title view to refresh its cart and unread-notification counts on every
            // appearance.
            MessagingCenter.Send("TitleView", "UpdateCartCount");
            MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
            supplierOrderEntryViewModel.IsFavPage = App.Database.IsFavPage("SupplierOrderEntryScreen");
            supplierOrderEntryViewModel.HeartIcon = supplierOrderEntryViewModel.IsFavPage ? "filled_heart" : "empty_heart";
            var orderHeader = App.Database.GetOrderHeader();
            // With no header or a blank work order, the asset and work-order fields are cleared so
            // that no values from an earlier order stay on screen. The user is then asked for a
            // work order after a 500 ms pause.
            if (orderHeader == null || string.IsNullOrWhiteSpace(orderHeader.WorkOrder))
            {
                supplierOrderEntryViewModel.Make= string.Empty;
                supplierOrderEntryViewModel.ASSETID= string.Empty;
                supplierOrderEntryViewModel.MODEL= string.Empty;
                supplierOrderEntryViewModel.SERIALNO= string.Empty;
                supplierOrderEntryViewModel.WOStore= string.Empty;
                supplierOrderEntryViewModel.WORKORDER= string.Empty;
                supplierOrderEntryViewModel.userID = string.Empty;
                await Task.Delay(500);
                await supplierOrderEntryViewModel.AskForWorkOrder();
            }
            else
            {
                // Coming back from the camera skips BindData, so the fields keep what the user had
                // entered.
                if(!supplierOrderEntryViewModel.IsReturnFromCamera)
                    await supplierOrderEntryViewModel.BindData();
            }
            // The camera flag is reset here on both paths, so only the first appearance after the
            // camera skips rebinding.
            supplierOrderEntryViewModel.IsReturnFromCamera = false;
            // The history button is shown only when the database holds work-order parts. With a
            // blank work order, the button keeps its previous state.
            if (!string.IsNullOrWhiteSpace(supplierOrderEntryViewModel.WORKORDER))
            {
                var parts = App.Database.GetWOParts();
                if (parts != null && parts.Count > 0)
                {
                    supplierOrderEntryViewModel.ShowHistoryBTnVisible = true;
                }
                else
                {
                    supplierOrderEntryViewModel.ShowHistoryBTnVisible = false;
                }
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                Shell.Current.GoToAsync($"//{nameof(HomePageScreen)}");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Returning true consumes the back press. An open dropdown is closed instead of the page
        /// being left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (supplierOrderEntryViewModel.DDownVisible == true)
            {
                supplierOrderEntryViewModel.DDownVisible = false;
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private void Favpage_Tapped(object sender, EventArgs e)
        {
            supplierOrderEntryViewModel.OnFavPageTapped();
        }
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // While IsPageLoad is set, the first text change is ignored so that loading does
                // not pop up the list. The flag is cleared after the try block, even if an
                // exception was logged.
                if (!supplierOrderEntryViewModel.IsPageLoad)
                {
                    if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        // Only enabled addresses are candidates for suggestions.
                        hashSet = new HashSet<string>(supplierOrderEntryViewModel.AddrList?.Where(it => it.IsEnabled).Select(it => it.Address).ToList());
                        // The match is a case-sensitive substring test on the typed text.
                        var matchingAddresses = hashSet.Where(x => x.Contains(e.NewTextValue));
                        if (matchingAddresses.Count() > 0)
                        {
                            supplierOrderEntryViewModel.AddressListVisible = true;
                            // Each row is sized at 35. For example, 4 matches give 140, while 9
                            // matches would give 315, so 300 is used.
                            if (matchingAddresses.Count() * 35 <= 300)
                            {
                                supplierOrderEntryViewModel.AddressListHeight = matchingAddresses.Count() * 35;
                            }
                            else
                            {
                                supplierOrderEntryViewModel.AddressListHeight = 300;
                            }
                            // The list is fed the lazy query directly. It is evaluated again
                            // whenever the list enumerates it.
                            addressListView.ItemsSource = matchingAddresses;
                        }
                        else
                        {
                            supplierOrderEntryViewModel.AddressListHeight = 0;
                            supplierOrderEntryViewModel.AddressListVisible = false;
                        }
                    }
                    else
                    {
                        supplierOrderEntryViewModel.AddressListHeight = 0;
                        supplierOrderEntryViewModel.AddressListVisible = false;
                    }
                    // The phone number section is shown only when the entered text exactly equals
                    // a known address that has a non-blank phone number. This check runs for every
                    // non-load keystroke, including when the text is cleared.
                    var addrObj = supplierOrderEntryViewModel.AddrList.Where(x => x.Address == supplierOrderEntryViewModel.VendorAddr)?.FirstOrDefault();
                    if (addrObj != null && !string.IsNullOrWhiteSpace(addrObj.PhoneNumber))
                    {
                        supplierOrderEntryViewModel.PhoneNumberStack = true;
                    }
                    else
                    {
                        supplierOrderEntryViewModel.PhoneNumberStack = false;
                    }
                    // Records which dropdown is active; the ship-to handler sets this to
                    // "ShipToList".
                    supplierOrderEntryViewModel.SelectedDropDown= "VendorAddress";
                }
                
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            // Cleared outside the try block so that a failure during the skipped first change
            // cannot leave filtering disabled.
            supplierOrderEntryViewModel.IsPageLoad = false;
        }
        private void ShipTo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    // An empty ship-to map yields an empty set, so any typed text hides the list.
                    hashSet = shiptolist.Count > 0 ? new HashSet<string>(shiptolist.Values) : new HashSet<string>();
                    var namelist = hashSet.Where(x => x.Contains(e.NewTextValue));
                    if (namelist.Count() > 0)
                    {
                        supplierOrderEntryViewModel.ShipToListVisible = true;
                        // Uses the same 35-per-row sizing with a 300 cap as the vendor address
                        // list.
                        if (namelist.Count() * 35 <= 300)
                        {
                            supplierOrderEntryViewModel.ShipToListHeight = namelist.Count() * 35;
                        }
                        else
                        {
                            supplierOrderEntryViewModel.ShipToListHeight = 300;
                        }
                        shiptoListView.ItemsSource = namelist;
                    }
                    else
                    {
                        supplierOrderEntryViewModel.ShipToListHeight = 0;
                        supplierOrderEntryViewModel.ShipToListVisible = false;
                    }
                }
                else
                {
                    supplierOrderEntryViewModel.ShipToListHeight = 0;
                    supplierOrderEntryViewModel.ShipToListVisible = false;
                }
                // Set on every ship-to change, including when the text is cleared.
                supplierOrderEntryViewModel.SelectedDropDown = "ShipToList";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                supplierOrderEntryViewModel.ShipToListVisible = false;
            }
        }

        private void shiptoListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Items are the plain ship-to strings. A blank selection leaves SHIPTO unchanged
                // but still closes the list.
                string strString = e.SelectedItem as string;
                if (!string.IsNullOrWhiteSpace(strString))
                {
                    supplierOrderEntryViewModel.SHIPTO = strString;
                }
                // The selection is cleared afterward so that tapping the same entry again raises
                // ItemSelected.
                supplierOrderEntryViewModel.ShipToListVisible = false;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                supplierOrderEntryViewModel.ShipToListVisible = false;
            }
        }

        private void BorderlessEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Repeats the phone number check from the text handler. This covers text that was
                // set without a keystroke passing that check, such as input made while IsPageLoad
                // was set.
                var addrObj = supplierOrderEntryViewModel.AddrList.Where(x => x.Address == supplierOrderEntryViewModel.VendorAddr)?.FirstOrDefault();
                if (addrObj != null && !string.IsNullOrWhiteSpace(addrObj.PhoneNumber))
                {
                    supplierOrderEntryViewModel.PhoneNumberStack = true;
                }
                else
                {
                    supplierOrderEntryViewModel.PhoneNumberStack = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
