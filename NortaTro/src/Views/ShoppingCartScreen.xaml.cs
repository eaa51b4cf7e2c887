/*
 * Code-behind for the shopping cart page. It wires the page's controls to a ShoppingCartViewModel
 * and turns typed text and list picks into changes on the view model's current order and its line
 * items. Both constructors build the same wiring and load ship-to and employee names from the
 * local database into in-memory sets that back the autocomplete lists. OnAppearing either reloads
 * the line items or refreshes them, depending on the view model's CartUpdated flag, unless a
 * reload flag asks it to skip one pass. Picking a ship-to asks the view model for a distance check
 * and asks the user before accepting a failing one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.PopupScreens;
using NortaTro.Tables;
using NortaTro.ViewModels;
using static System.Environment;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartScreen : ContentPage
    {
        public CollectionView colview;
        public ScrollView scrollView;
        public Label Workorder;
        public Label PickupError;
        ShoppingCartViewModel shoppingCartViewModel;
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Ship-to display names from the database, used for autocomplete; building a set collapses
        /// duplicate names.
        /// </summary>
        public HashSet<string> hashSet;
        /// <summary>
        /// Employee names for the order-level autocomplete; LineitemEmpHashset holds a separate set
        /// built from the same records for the line-level fields.
        /// </summary>
        HashSet<string> Emphashset;
        HashSet<string> LineitemEmpHashset;
        public Location location { get; set; }
        Position position;
        /// <summary>
        /// Row most recently touched by LineEmpIDTapped or LineitemEmpId_TextChanged;
        /// Lineitem_EmployeeIDListView_ItemSelected writes to this row, so one of those must run
        /// first.
        /// </summary>
        public OrderLineItemBO lineitem;
        public bool AllItemsLowes;
        /// <summary>
        /// When IsPageReload is true, the next OnAppearing skips loading and clears the flag.
        /// </summary>
        public bool IsPageload, IsPageReload;
        public bool IsBentonPickupStore;
        /// <summary>
        /// These initializers query the database on every construction and run before the
        /// constructor body, so an exception here is not caught by the constructor's try block.
        /// </summary>
        UserDictionaryTable userDictionary = App.Database.GetUserDictionary("BentonStoreAddr");
        Geocoder geoCoder = new Geocoder();
        List<BentonvilleStoreListTable> bentonvilleStoreList = App.Database.GetBentanvilleStores();
        OrderDetailsTable orderheader = App.Database.GetOrderHeader();
        public bool IsHal = true;
        CancellationTokenSource cts = new CancellationTokenSource();
        public bool HasEnteredZipCode = true;
        public ShoppingCartScreen()
        {
            try
            {
                InitializeComponent();
                // Each store row template gets this page as its parent value.
                QuavarixDDList.ItemTemplate = new DataTemplate(new QuavarixStoreRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
                ShowTableDelivery();
                colview = ColView;
                scrollView = lstlistview;
                PickupError = PickupLbl;
                Workorder = WO;
                // The view model receives this page and also becomes the binding context for the
                // XAML bindings.
                BindingContext = shoppingCartViewModel = new ShoppingCartViewModel(this);
                var shiptoDict = App.Database.GetShipToRecords("");
                var employeedict = App.Database.GetEmployeeRecords();

                // Only the dictionary values (display names) go into the set; the keys are found
                // again later by reverse lookup in the view model's collections.
                hashSet = shiptoDict.Count > 0 ?new HashSet<string>(shiptoDict.Values): new HashSet<string>();
                Emphashset = employeedict.Count > 0 ?new HashSet<string>(employeedict.Values): new HashSet<string>();
                LineitemEmpHashset = employeedict.Count > 0 ? new HashSet<string>(employeedict.Values) : new HashSet<string>();
                PickupLabel.IsVisible = false;
                PickupShopDDown.IsVisible = false;
                shoppingCartViewModel.ShipToListVisible = false;
                // The hidden date picker writes its date as MM/dd/yyyy text into the visible due
                // date entry.
                dtduedate.DateSelected += (sender, e) => { txtDueDate.Text = e.NewDate.ToString("MM/dd/yyyy"); };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Same setup as the parameterless constructor, except that it sets the flyout's open state
        /// from menu and leaves scrollView, PickupError and Workorder unassigned.
        /// </summary>
        public ShoppingCartScreen(bool menu)
        {
            try
            {
                InitializeComponent();
                QuavarixDDList.ItemTemplate = new DataTemplate(new QuavarixStoreRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
                ShowTableDelivery();
                colview = ColView;
                Shell.Current.FlyoutIsPresented = menu;
                BindingContext = shoppingCartViewModel = new ShoppingCartViewModel(this);
                var shiptoDict = App.Database.GetShipToRecords("");
                var employeedict = App.Database.GetEmployeeRecords();

                hashSet = shiptoDict.Count > 0 ? new HashSet<string>(shiptoDict.Values) : new HashSet<string>();
                Emphashset = employeedict.Count > 0 ? new HashSet<string>(employeedict.Values) : new HashSet<string>();
                LineitemEmpHashset = employeedict.Count > 0 ? new HashSet<string>(employeedict.Values) : new HashSet<string>();
                PickupLabel.IsVisible = false;
                PickupShopDDown.IsVisible = false;
                shoppingCartViewModel.ShipToListVisible = false;
                dtduedate.DateSelected += (sender, e) => { txtDueDate.Text = e.NewDate.ToString("MM/dd/yyyy"); };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public void CheckPickup()
        {
            Pickup.IsChecked = true;
        }

        public void UncheckPickup()
        {
            Pickup.IsChecked = false;
            shoppingCartViewModel.IsStorePhNumberVisible = false;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Asks the title view to refresh its cart and unread notification counts each time
                // the page shows.
                MessagingCenter.Send("TitleView", "UpdateCartCount");
                MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
                if (!shoppingCartViewModel.SCScreen.IsPageReload)
                {
                    // The flag is set to true just before it is tested, so the condition on the
                    // next line always passes here.
                    Application.Current.Properties["IsSCPageload"] = true;
                    if (!Application.Current.Properties.ContainsKey("IsSCPageload") || (Application.Current.Properties.ContainsKey("IsSCPageload") && Convert.ToBoolean(Application.Current.Properties["IsSCPageload"])))
                    {
                        shoppingCartViewModel.SCScreen.IsPageload = true;
                        if (!shoppingCartViewModel.CartUpdated)
                        {
                            // Fire-and-forget load, so exceptions thrown after its first await are
                            // not caught by this try block.
                            _ = shoppingCartViewModel.OrderLineItemBOsLoad();
                        }
                        else
                        {
                            // If any line item has a CoreCharge that parses as a number, the list
                            // is rebuilt through IterateLineItemBO; an empty result keeps the
                            // existing list.
                            if (shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.Where(x => Double.TryParse(x.CoreCharge, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out double d)).Count() > 0)
                            {
                                var Collection = shoppingCartViewModel.IterateLineItemBO();
                                shoppingCartViewModel.CurrentOrderDetails.LineItemBOs = Collection.Count > 0 ? Collection : shoppingCartViewModel.CurrentOrderDetails.LineItemBOs;
                            }
                        }
                        if (shoppingCartViewModel.CartUpdated)
                        {
                            // After a cart update, each heart icon is recomputed from the
                            // favorites table using maker, part number, supplier and item ID.
                            shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.ForEach(x =>
                            {
                                x.FavIcon = App.Database.IsFavItem(x.MfgName, x.MfgPartNo, x.SupplierID, x.ItemID) ? "filled_heart" : "empty_heart";
                            });
                        }
                        // Cleared so that the next appearance, without a new update, takes the
                        // full load path.
                        shoppingCartViewModel.CartUpdated = false;
                    }
                }
                else
                {
                    // Consumes the one-shot reload flag so that the following appearance loads
                    // normally.
                    shoppingCartViewModel.SCScreen.IsPageReload = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void OrderHeaderTapped(object sender, EventArgs e)
        {
            OrderHeaderContent.IsVisible = !OrderHeaderContent.IsVisible;
            // The arrow points to 270 degrees when the header is open and 90 when it is closed;
            // the rotation animation is not awaited.
            HeaderArrow.RotateTo(OrderHeaderContent.IsVisible ? 270 : 90);
        }

        private void PickDueDateTapped(object sender, EventArgs e)
        {
            try
            {
                // The date picker is enabled and focused to open its dialog from the tapped frame;
                // its DateSelected handler fills the text.
                dtduedate.IsEnabled = true;
                dtduedate.Focus();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void LnPickDueDateTapped(object sender, EventArgs e)
        {
            try
            {
                // The picker is looked up by name in the frame's parent and the entry inside the
                // frame, so both belong to the tapped row's template.
                var lndtduedate = ((Frame)sender).Parent.FindByName<DatePicker>("dtlnduedate");
                var txtlnduedate = ((Frame)sender).FindByName<BorderlessEntry>("txtlnDueDate");
                // The chosen date is written as MM/dd/yyyy into that row's entry.
                lndtduedate.DateSelected += (senderobj, eobj) => { txtlnduedate.Text = eobj.NewDate.ToString("MM/dd/yyyy"); };
                lndtduedate.IsEnabled = true;
                lndtduedate.Focus();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Formats with two decimals and drops a trailing ".00": 3 becomes "3.00" and then "3",
        /// while 3.5 stays "3.50".
        /// </summary>
        public static string Doublestring(double myNumber)
        {
            var strNum = string.Format("{0:0.00}", myNumber);
            if (strNum.EndsWith(".00"))
            {
                return strNum.Substring(0, strNum.LastIndexOf(".00"));
            }
            return strNum;
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // Flips the model flag on each event instead of reading e.Value, then sets the
                // checkbox to match the model.
                shoppingCartViewModel.CurrentOrderDetails.IsPriority = !shoppingCartViewModel.CurrentOrderDetails.IsPriority;
                Prioritycheckbox.IsChecked = shoppingCartViewModel.CurrentOrderDetails.IsPriority;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public void DisappearPickupErrorLabel()
        {
            PickupErrorLabel.IsVisible = false;
        }

        private void LineEmpIDTapped(object sender, EventArgs e)
        {
            try
            {
                // The tapped frame's binding context is the row's line item; when it is not one,
                // nothing happens.
                var sendobj = sender as Frame;
                lineitem = (OrderLineItemBO)sendobj.BindingContext;
                if (lineitem != null)
                {
                    try
                    {
                        shoppingCartViewModel.selectedLineItem = lineitem;
                        // The shared dropdown is switched to line-level employee mode and filled
                        // with a copy of the employee list for the selected row.
                        shoppingCartViewModel.DropdownValueType = Models.DropDownType.LinelevelEmp;
                        shoppingCartViewModel.DropdownList = new ObservableCollection<string>(shoppingCartViewModel.EmployeeDropdownList);
                        shoppingCartViewModel.DropdownVisibility = true;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void EmployeeID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Clearing the field clears the order's employee name and ID and shows the
                // required-field error, unless the order is already placed.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    shoppingCartViewModel.EmployeeIDListVisible = false;
                    shoppingCartViewModel.CurrentOrderDetails.EmployeeName = "";
                    shoppingCartViewModel.CurrentOrderDetails.EmployeeID = "";
                    if (!shoppingCartViewModel.IsOrderPlaced)
                        shoppingCartViewModel.EmployeeIDErrorVisible = true;
                }
                else
                {
                    // Case-insensitive substring match; the query is lazy, so each Count() call
                    // and the ListView binding enumerate the set again.
                    var list = Emphashset.Where(i => i.ToLower().Contains(e.NewTextValue.ToLower()));
                    if (list.Count() > 0)
                    {
                        shoppingCartViewModel.EmployeeIDListVisible = true;
                        // Each row takes 27 units, capped at 300: 5 matches give 135, while 12
                        // matches give 324, which is cut to 300.
                        shoppingCartViewModel.EmployeeIDHeight = (list.Count() * 27 <= 300) ? list.Count() * 27 : 300;
                        EmployeeIDListView.ItemsSource = list;
                        shoppingCartViewModel.EmployeeIDErrorVisible = false;
                    }
                    else
                        shoppingCartViewModel.EmployeeIDListVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                shoppingCartViewModel.EmployeeIDListVisible = false;
            }
        }

        private void EmployeeIDListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var selectedItem = e.SelectedItem as string;
                if (!String.IsNullOrWhiteSpace(selectedItem))
                {
                    shoppingCartViewModel.CurrentOrderDetails.EmployeeName = selectedItem;
                    // The ID is the key of the first collection entry whose value equals the
                    // chosen name, so two employees with the same name resolve to the first one.
                    shoppingCartViewModel.CurrentOrderDetails.EmployeeID = shoppingCartViewModel.EmployeeListCollection.FirstOrDefault(x => x.Value == selectedItem).Key;
                }
                // Clearing the selection lets the same name be picked again; the resulting null
                // selection is skipped by the whitespace check above.
                shoppingCartViewModel.EmployeeIDListVisible = false;
                ((ListView)sender).SelectedItem = null; //clears selection
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void Lineitem_EmployeeIDListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var selectedItem = e.SelectedItem as string;
                if (!String.IsNullOrWhiteSpace(selectedItem))
                {
                    // Writes to the row stored in lineitem, not to the list's own row, and relies
                    // on the earlier tap or text change having set it.
                    lineitem.EmployeeName = selectedItem;
                    lineitem.EmployeeID = shoppingCartViewModel.EmployeeListCollection.FirstOrDefault(x => x.Value == selectedItem).Key;
                }
                ((ListView)sender).SelectedItem = null; //clears selection
                // Hides the suggestions for that row even when the selection was empty.
                lineitem.Lineitem_EmployeeIDListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void LineitemEmpId_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With empty text, the row's suggestion list is hidden and the stored employee is
                // left as it is.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    // The line item is the row the field belongs to.
                    lineitem = ((BindableObject)sender).BindingContext as OrderLineItemBO;
                    lineitem.Lineitem_EmployeeIDListVisible = false;
                }
                else
                {
                    lineitem = ((BindableObject)sender).BindingContext as OrderLineItemBO;
                    // An exact match with any line's employee name, including the text just set by
                    // a selection, hides the suggestions instead of reopening them.
                    if (shoppingCartViewModel.CurrentOrderDetails.LineItemBOs.Any(x => x.EmployeeName == e.NewTextValue))
                    {
                        lineitem.Lineitem_EmployeeIDListVisible = false;
                        return;
                    }
                    lineitem.Lineitem_EmployeeIDListVisible = true;
                    // Same filter and height rule as the order-level employee field, applied to
                    // the row's own list.
                    var liste = LineitemEmpHashset.Where(i => i.ToLower().Contains(e.NewTextValue.ToLower()));
                    if (liste.Count() > 0)
                    {
                        lineitem.Lineitem_EmployeeIDHeight = (liste.Count() * 27 <= 300) ? liste.Count() * 27 : 300;
                        lineitem.Lineitem_empIdlist = new ObservableCollection<string>(liste);
                    }
                    else
                        lineitem.Lineitem_EmployeeIDListVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        private void Shipto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty text hides the ship-to suggestions but leaves the order's current ship-to
                // unchanged.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    shoppingCartViewModel.ShipToListVisible = false;
                }
                else
                {
                    shoppingCartViewModel.ShipToListVisible = true;
                    // Case-insensitive substring match over the ship-to names; the height uses the
                    // same 27-per-row, 300-cap rule.
                    var list = hashSet.Where(i => i.ToLower().Contains(e.NewTextValue.ToLower()));
                    if (list.Count() > 0)
                    {
                        shoppingCartViewModel.ShipToListHeight = (list.Count() * 27 <= 300) ? list.Count() * 27 : 300;
                        shiptoListView.ItemsSource = list;
                    }
                    else
                        shoppingCartViewModel.ShipToListVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                shoppingCartViewModel.ShipToListVisible = false;
            }
        }

        private async void shiptoListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var selectedItem = e.SelectedItem as string;

                if (!String.IsNullOrWhiteSpace(selectedItem))
                {
                    // Reverse lookup from display name to ship-to key; the first entry with that
                    // name wins.
                    var selectedShipTo = shoppingCartViewModel.ShipToCollection.FirstOrDefault(x => x.Value == selectedItem).Key;

                    // When the view model's distance check passes, the ship-to is accepted at
                    // once; otherwise the user must confirm it in an alert.
                    if (shoppingCartViewModel.CheckDistance(selectedShipTo))
                    {
                        shoppingCartViewModel.CurrentOrderDetails.ShipToDisplayName = selectedItem;
                        shoppingCartViewModel.CurrentOrderDetails.ShipTo = selectedShipTo;
                        shoppingCartViewModel.ShipToListVisible = false;
                        shoppingCartViewModel.ShipToErrorVisible = false;
                        // With the HAL box checked, a new ship-to triggers a fresh HAL store
                        // check.
                        if (HALcheckbox.IsChecked)
                        {
                            await CheckHALStores();
                        }
                    }
                    else
                    {
                        bool answer = await Shell.Current.DisplayAlert(NortaTro.Resources.AppResources.RequestingConfirmation, NortaTro.Resources.AppResources.DistanceDoyouwanttoproceed, NortaTro.Resources.AppResources.Ok,
                             NortaTro.Resources.AppResources.Cancel);
                        // Cancelling leaves the order's previous ship-to and the open suggestion
                        // list unchanged.
                        if (answer)
                        {
                            shoppingCartViewModel.CurrentOrderDetails.ShipToDisplayName = selectedItem;
                            shoppingCartViewModel.CurrentOrderDetails.ShipTo = selectedShipTo;
                            shoppingCartViewModel.ShipToListVisible = false;
                            shoppingCartViewModel.ShipToErrorVisible = false;
                            if (HALcheckbox.IsChecked)
                            {
                                await CheckHALStores();
                            }
                        }
                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
            // Runs after the try block, so the entry loses focus even when an exception was
            // logged.
            shipto_entry.Unfocus();
        }

    }
}
