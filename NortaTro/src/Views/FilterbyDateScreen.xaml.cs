/*
 * A date-filter page whose two constructors prepare it either for the order-status screen, with
 * from/to pickers for the order, N and R dates, or for the order screen, with only the order
 * from/to pickers. In both cases the view model's SelFilter event is passed on as ApplyDateFilter,
 * so whoever opened the page receives the chosen filter. Each picker writes its date into a paired
 * entry, and tapping an entry focuses its picker. On every appearance the page copies the saved
 * date strings from the filter model back into the view model.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterbyDateScreen : ContentPage
    {
        /// <summary>
        /// Created by whichever constructor runs and set as BindingContext; every handler below
        /// goes through it.
        /// </summary>
        private OrdStatFilterViewModel ordStatFilterViewModel;
        /// <summary>
        /// The field initializer is replaced by the constructor argument, which may be null;
        /// OnAppearing skips the copy in that case.
        /// </summary>
        private OrdStatFilterModel ordStatFilter = new OrdStatFilterModel();
        /// <summary>
        /// Raised with the filter object that the view model hands to its SelFilter event.
        /// </summary>
        public event EventHandler<OrdStatFilterModel> ApplyDateFilter;

        #region New OrdStat screen
        /// <summary>
        /// FromAndToDateInfo is dynamic, so its OrderFromDate and OrderToDate members are looked up
        /// at run time. A missing member throws inside the try below and is logged there.
        /// </summary>
        public FilterbyDateScreen(OSPgLoadResponseBO oSPgLoadResponseBO,OrdStatFilterModel ordStatFilterModel, System.Collections.ObjectModel.ObservableCollection<OrdStatStoreList> installstorelist, System.Collections.ObjectModel.ObservableCollection<OrdStatStoreList> deliverstorelist, dynamic FromAndToDateInfo)
        {
            InitializeComponent();
            // The last argument is a new empty collection, so the view model starts this screen
            // with no items in that list.
            ordStatFilterViewModel = new OrdStatFilterViewModel(oSPgLoadResponseBO,ordStatFilterModel, installstorelist, deliverstorelist, new System.Collections.ObjectModel.ObservableCollection<string>());
            ordStatFilter = ordStatFilterModel;
            BindingContext = ordStatFilterViewModel;
            // The two order entries are bound by property name to PostOFromDate and PostOToDate.
            // Text written by the picker handlers therefore reaches the view model through the
            // binding.
            OrderFromDate.SetBinding(Entry.TextProperty, nameof(ordStatFilterViewModel.PostOFromDate));
            OrderTODate.SetBinding(Entry.TextProperty, nameof(ordStatFilterViewModel.PostOToDate));
            ordStatFilterViewModel.whichfilterpage = "FBDS";
            ordStatFilterViewModel.SelFilter += (s, filter) =>
            {
                ApplyDateFilter?.Invoke(this, filter);
            };
            // Every DateSelected handler writes the new date into its paired entry as a two-digit
            // month, a two-digit day and a four-digit year, separated by slashes.
            dtorderFromdate.DateSelected += (sender, e) =>
            {
                OrderFromDate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };
            dtorderTodate.DateSelected += (sender, e) =>
            {
                OrderTODate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };
            dtorderNFromdate.DateSelected += (sender, e) =>
            {
                OrderNFromDate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };
            dtorderNTodate.DateSelected += (sender, e) =>
            {
                OrderNToDate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };
            dtorderRFromDate.DateSelected += (sender, e) =>
            {
                OrderRFromDate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };
            dtorderRRToDate.DateSelected += (sender, e) =>
            {
                OrderRRToDate.Text = e.NewDate.ToString("MM/dd/yyyy");
            };

            // If the first parse fails, no bound is set. If the second fails, only the minimum is
            // set. In either case the entry texts below are skipped and the exception is logged.
            try
            {
                // Both order pickers share one minimum and one maximum. Each is parsed in
                // invariant culture against the patterns in APPConstants.formats.
                dtorderFromdate.MinimumDate = dtorderTodate.MinimumDate =
                        DateTime.ParseExact(FromAndToDateInfo.OrderFromDate, APPConstants.formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
                dtorderFromdate.MaximumDate = dtorderTodate.MaximumDate =
                    DateTime.ParseExact(FromAndToDateInfo.OrderToDate, APPConstants.formats, CultureInfo.InvariantCulture, DateTimeStyles.None);


                // A null filter or a null date gives empty text, and the binding passes it on to
                // the view model.
                OrderFromDate.Text = ordStatFilter?.PostOFromDate ?? "";
                OrderTODate.Text = ordStatFilter?.PostOToDate ?? "";
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }



        /// <summary>
        /// Focusing opens the picker. The entry shows the picker's current date at once, before the
        /// user chooses anything, and a later selection overwrites it through the DateSelected
        /// handler.
        /// </summary>
        private void OrderFromDateTapped(Object sender, EventArgs e)
        {
            try
            {
                dtorderFromdate.Focus();
                dtorderFromdate.IsEnabled = true;
                OrderFromDate.Text = dtorderFromdate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        private void OrdersToDatesTapped(Object sender, EventArgs e)
        {
            try
            {
                dtorderTodate.Focus();
                dtorderTodate.IsEnabled = true;
                OrderTODate.Text = dtorderTodate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #endregion

        #region OrderScreen
        /// <summary>
        /// This constructor binds the entries to OFromDate and OToDate and wires only the two order
        /// pickers. It sets no minimum or maximum dates.
        /// </summary>
        public FilterbyDateScreen(bool OrderListFilterVisiblity, string screenName, OrdStatFilterModel ordStatFilterModel)
        {
            try
            {
                InitializeComponent();
                ordStatFilter = ordStatFilterModel;
                ordStatFilterViewModel = new OrdStatFilterViewModel(OrderListFilterVisiblity, screenName, ordStatFilterModel);
                BindingContext = ordStatFilterViewModel;
                OrderFromDate.SetBinding(Entry.TextProperty, nameof(ordStatFilterViewModel.OFromDate));
                OrderTODate.SetBinding(Entry.TextProperty, nameof(ordStatFilterViewModel.OToDate));

                ordStatFilterViewModel.SelFilter += (s, filter) =>
                {
                    ApplyDateFilter?.Invoke(this, filter);
                };
                dtorderFromdate.DateSelected += (sender, e) =>
                {
                    OrderFromDate.Text = e.NewDate.ToString("MM/dd/yyyy");
                };
                dtorderTodate.DateSelected += (sender, e) =>
                {
                    OrderTODate.Text = e.NewDate.ToString("MM/dd/yyyy");
                };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// The copy runs on every appearance, so the six view-model dates are reset to the filter's
        /// values each time the page is shown. On the order screen this also sets the PostO, N and
        /// R properties, even though its entries are bound to OFromDate and OToDate.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (null != ordStatFilter)
                {
                    ordStatFilterViewModel.NFromDate = ordStatFilter.NFromDate;
                    ordStatFilterViewModel.NToDate = ordStatFilter.NToDate;
                    ordStatFilterViewModel.PostOFromDate = ordStatFilter.PostOFromDate;
                    ordStatFilterViewModel.PostOToDate = ordStatFilter.PostOToDate;
                    ordStatFilterViewModel.RFromDate = ordStatFilter.RFromDate;
                    ordStatFilterViewModel.RToDate = ordStatFilter.RToDate;

                }
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Once a picker wired to this handler reports a date, the placeholder is hidden; nothing
        /// in this class sets it back to true.
        /// </summary>
        private void BorderlessDatePicker_DateSelected(object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            try
            {
                ordStatFilterViewModel.Placeholdervisibility = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        #region OrdStat
        /// <summary>
        /// Works like OrderFromDateTapped, but for the N from-date picker and its entry.
        /// </summary>
        private void OrderNFromDateTapped(object sender, EventArgs e)
        {
            try
            {
                dtorderNFromdate.Focus();
                dtorderNFromdate.IsEnabled = true;
                OrderNFromDate.Text = dtorderNFromdate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        private void OrderNToDateTapped(object sender, EventArgs e)
        {
            try
            {
                dtorderNTodate.Focus();
                dtorderNTodate.IsEnabled = true;
                OrderNToDate.Text = dtorderNTodate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        /// <summary>
        /// Works the same way for the R pair; the to-date handler below pairs dtorderRRToDate with
        /// the OrderRRToDate entry.
        /// </summary>
        private void OrderRFromDateTapped(object sender, EventArgs e)
        {
            try
            {
                dtorderRFromDate.Focus();
                dtorderRFromDate.IsEnabled = true;
                OrderRFromDate.Text = dtorderRFromDate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        private void OrderRToDateTapped(object sender, EventArgs e)
        {
            try
            {
                dtorderRRToDate.Focus();
                dtorderRRToDate.IsEnabled = true;
                OrderRRToDate.Text = dtorderRRToDate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on each text change. The new text in e is not passed on; the view model is only
        /// told that a change happened.
        /// </summary>
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ordStatFilterViewModel.SearchTextOnchange();
        }
        #endregion

        /// <summary>
        /// Together with the unfocus handler below, this keeps ButtonSpaceVisible true only while
        /// an entry wired to these handlers has focus.
        /// </summary>
        private void BorderlessEntry_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ordStatFilterViewModel.ButtonSpaceVisible = true;
        }

        private void BorderlessEntry_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ordStatFilterViewModel.ButtonSpaceVisible = false;
        }
    }
}
