/*
 * Code-behind for a Xamarin.Forms page that collects a sourced non-catalog request. The
 * constructor binds a NonCatReqViewModel that receives the page itself, copies named XAML elements
 * into public fields and sets the list item templates. Each time the page appears, OnAppearing
 * resets the validation flags, fills the supplier and unit-of-measure lists from the local
 * database or the API, and picks a default unit. Typing in the supplier entry filters the sorted
 * supplier list to drive the dropdown and the vendor errors, and the back button is handled only
 * when the view model's IsUOMOrDDClosed check passes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using NortaTro;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.Tables;
using System.Collections.ObjectModel;
using System.Linq;
using NortaTro.Models;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SourcedNoncatEntry : ContentPage
    {
        #region Variables
        /// <summary>
        /// Created once in the constructor and used as the binding context; every handler on this
        /// page reads and writes flags on this one instance.
        /// </summary>
        NonCatReqViewModel objNoncatReqViewModel;
        /// <summary>
        /// These public fields point at named XAML elements so any code holding the page can reach
        /// them.
        /// </summary>
        public ScrollView scrollView;
        public Frame _MfgNoFrame;
        public Frame _MfgNameFrame;
        public Frame _QtyFrame;
        public Frame _DescFrame;
        public Frame _DeliveryDTFrame;
        public Frame _SuppPartNoFrame;
        public Frame _PriceFrame;
        public Frame _SupplierFrame;
        /// <summary>
        /// Filled from the local database in OnAppearing and used only to rebuild the view model's
        /// supplier list.
        /// </summary>
        List<SupplierTable> SuppliersListObj;
        List<UOMTable> UOMListObj;
        public DatePicker DatePicker;
        #endregion

        #region Constructor
        public SourcedNoncatEntry(bool Tabbarvisible)
        {
            try
            {
                // The binding context is set before InitializeComponent, so bindings created while
                // the XAML loads resolve against this view model.
                objNoncatReqViewModel = new NonCatReqViewModel(this);
                objNoncatReqViewModel.Tabbarvisible = Tabbarvisible;
                BindingContext = objNoncatReqViewModel;
                InitializeComponent();
                // These copies must come after InitializeComponent, because the named elements are
                // null before the XAML is loaded.
                scrollView = scroll;
                _MfgNoFrame = MFGNO_Frame;
                _MfgNameFrame = MFG_Name_Frame;
                _QtyFrame = Qty_Frame;
                _DescFrame = Desc_Frame;
                _DeliveryDTFrame = DeliveryDate_Frame;
                _SuppPartNoFrame = SupplierPartNumber_Frame;
                _PriceFrame = Price_Frame;
                _SupplierFrame = Supplier_Frame;
                DatePicker = dtduedate;
                supplierListView.ItemTemplate = CreateSupplierItemTemplate();
                fileListView.ItemTemplate = CreateFileNameItemTemplate();
                // One UomRowTemplate instance, given this page as its parent value, is shared by
                // every row, and LoadDataTemplate runs once for each cell created.
                var uomTemplate = new UomRowTemplate { parentValues = new object[] { this } };
                uomListView.ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)uomTemplate.LoadDataTemplate() });
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the page still builds, though the fields
                // set after the failing step stay null.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// This method will get call on the appearance of the page.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
              
                App.IsPushNotificationAndroid = true;
                base.OnAppearing();
                // The error flags are reset on every appearance, so errors from an earlier visit
                // do not show on return.
                objNoncatReqViewModel.MFGNameError = false;
                objNoncatReqViewModel.MFGNumError = false;
                objNoncatReqViewModel.DescError = false;
                objNoncatReqViewModel.QtyError = false;
                objNoncatReqViewModel.PriceError = true;
                objNoncatReqViewModel.PriceEmptyError = false;
                objNoncatReqViewModel.VendorError = false;
                objNoncatReqViewModel.InvalidVendorError = false;
                objNoncatReqViewModel.DelDateErrorVisible = false;
                objNoncatReqViewModel.SupplierPartNoError = false;
                objNoncatReqViewModel.IsSourcedNoncatalog = true;
                objNoncatReqViewModel.SupplierlistDDVisible = false;
                objNoncatReqViewModel.SupplierDDVisible = false;
                // The delivery date defaults to today in MM/dd/yyyy form, the same format the date
                // picker handler writes.
                objNoncatReqViewModel.Deliverydate = DateTime.Now.ToString("MM/dd/yyyy");
                dtduedate.DateSelected += (sender, e) =>
                {
                    txtDueDate.Text = e.NewDate.ToString("MM/dd/yyyy");
                    if (!string.IsNullOrEmpty(txtDueDate.Text))
                    {
                        objNoncatReqViewModel.DelDateErrorVisible = false;
                    }
                };
                // The favourite state is looked up by the page's title string, and the heart icon
                // follows it.
                objNoncatReqViewModel.IsFavPage = App.Database.IsFavPage("Sourced Non-Catalog Entry");
                objNoncatReqViewModel.HeartIcon = objNoncatReqViewModel.IsFavPage ? "filled_heart" : "empty_heart";
                SuppliersListObj = App.Database.GetSupplierList();
                // If the local cache is null or empty, suppliers are fetched from the API and
                // awaited; otherwise each cached row is copied with only VendorId and Description.
                if (SuppliersListObj == null || SuppliersListObj.Count == 0)
                {
                    await objNoncatReqViewModel.getSupplierfromAPI();
                }
                else
                {
                    objNoncatReqViewModel.SupplierList.Clear();
                    foreach (var supp in SuppliersListObj)
                    {
                        objNoncatReqViewModel.SupplierList.Add(new SupplierTable
                        {
                            VendorId = supp.VendorId,
                            Description = supp.Description
                        });
                    }
                }

                UOMListObj = App.Database.GetUOMList();
                if (UOMListObj == null || UOMListObj.Count == 0)
                {
                    // This call is not awaited, and the EA default below is applied only when the
                    // list comes from the cache.
                    objNoncatReqViewModel.GetFromAPI();
                }
                else
                {
                    objNoncatReqViewModel.UOMList.Clear();
                    foreach (var uom in UOMListObj)
                    {
                        objNoncatReqViewModel.UOMList.Add(new UOMData
                        {
                            UOMString = uom.UnitofMeasure,
                            Desc = uom.Description
                        });
                    }
                    // An exact, case-sensitive "EA" code is preferred; for codes [BX, EA, PK],
                    // EAIndex becomes 1 and UOM takes EA's description.
                    UOMData uomdata = objNoncatReqViewModel.UOMList.Where(x => x.UOMString.Equals("EA")).FirstOrDefault();
                    if (uomdata != null)
                    {
                        objNoncatReqViewModel.ContainsEA = true;
                        objNoncatReqViewModel.EAIndex = objNoncatReqViewModel.UOMList.IndexOf(uomdata);
                        objNoncatReqViewModel.UOM = objNoncatReqViewModel.UOMList[objNoncatReqViewModel.EAIndex].Desc;
                        objNoncatReqViewModel.SelectedUOMCode = objNoncatReqViewModel.UOMList[objNoncatReqViewModel.EAIndex].UOMString;
                    }
                    else
                    {
                        // The cached list had at least one row to reach this branch, so index 0
                        // exists.
                        objNoncatReqViewModel.UOM = objNoncatReqViewModel.UOMList[0].Desc;
                        objNoncatReqViewModel.SelectedUOMCode = objNoncatReqViewModel.UOMList[0].UOMString;
                    }
                }
                // The list is replaced by a new collection sorted by Description rather than
                // sorted in place, and because this runs after the awaited fetch, both branches
                // end up sorted.
                objNoncatReqViewModel.SupplierList = new ObservableCollection<SupplierTable>(
               objNoncatReqViewModel.SupplierList.OrderBy(supplier => supplier.Description).ToList());
                // These messages ask the title view to refresh its cart count and its unread
                // notification count.
                MessagingCenter.Send("TitleView", "UpdateCartCount");
                MessagingCenter.Send("TitleView", "UpdateNotificationUnReadCount");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override async void OnDisappearing()
        {
            
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // A back press goes to the base handler only when the check returns true;
                // returning true otherwise consumes the press and keeps the page.
                if (objNoncatReqViewModel.IsUOMOrDDClosed())
                    return base.OnBackButtonPressed();
                else
                    return true;
            }
            catch (Exception ex)
            {
                // On an exception, returning false leaves the back press to the system.
                return false;
            }
        }
        private void PickDueDateTapped(object sender, EventArgs e)
        {
            try
            {
                // The picker is reset to today before it takes focus, so it always opens at the
                // current date.
                dtduedate.Date = DateTime.Now;
                dtduedate.IsEnabled = true;
                dtduedate.Focus();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles text changes in the supplier entry: blank text clears the supplier and VendorID
        /// and shows the required error, an exact name sets VendorID, a partial match opens the
        /// dropdown, and no match shows the invalid-vendor error.
        /// </summary>
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if(string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    objNoncatReqViewModel.SupplierlistDDVisible = false;
                    objNoncatReqViewModel.Supplier = "";
                    objNoncatReqViewModel.VendorID = "";
                    objNoncatReqViewModel.VendorError = true;
                    objNoncatReqViewModel.InvalidVendorError = false;

                }
                else
                {
                    objNoncatReqViewModel.VendorError = false;
                    // An exact match is checked first, because an exact name would also appear
                    // among the partial matches and would otherwise reopen the dropdown.
                    SupplierTable supplier = objNoncatReqViewModel.SupplierList.Where(x => x.Description.ToLower() == e.NewTextValue.ToLower()).FirstOrDefault();
                    // Both comparisons lower-case each side, so matching ignores case.
                    List<string> filteredSuppliers = objNoncatReqViewModel.SupplierList.Where(i => i.Description.ToLower().Contains(e.NewTextValue.ToLower())).OrderBy
                                                 (s => s.Description).Select(x => x.Description).ToList();

                    if (supplier != null && !String.IsNullOrWhiteSpace(supplier.Description))
                    {
                        objNoncatReqViewModel.SupplierlistDDVisible = false;
                        objNoncatReqViewModel.InvalidVendorError = false;
                        objNoncatReqViewModel.VendorID = supplier.VendorId;
                    }
                    else if (filteredSuppliers.Count() > 0)
                    {
                        objNoncatReqViewModel.SupplierlistDDVisible = true;
                        objNoncatReqViewModel.InvalidVendorError = false;
                        // Each row is 27 high, capped at 300: 5 matches give 135, and 12 matches
                        // give 324, which is capped to 300.
                        objNoncatReqViewModel.SupplierHeight = filteredSuppliers.Count() * 27 <= 300 ? filteredSuppliers.Count() * 27 : 300;
                        // The dropdown is given description strings, not SupplierTable objects.
                        supplierListView.ItemsSource = filteredSuppliers;
                    }
                    else
                    {
                        objNoncatReqViewModel.InvalidVendorError = true;
                        objNoncatReqViewModel.SupplierlistDDVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // After logging, the dropdown is hidden so a half-updated list is not left open.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                objNoncatReqViewModel.SupplierlistDDVisible = false;
            }
        }

        #endregion
    }

}
