/*
 * Hosts the order status filter page. The constructor wraps the incoming response, filter model
 * and status list in a view model, binds the page to it, and relays the view model's SelFilter
 * event outward as SendSelFilter. Code-behind handlers keep the from and to date labels in step
 * with their date pickers, narrow the employee list as text is typed, and pass checkbox changes to
 * the view model. Every handler except the two DateSelected ones logs exceptions through
 * ExceptionHandling instead of letting them escape.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sharpnado.MaterialFrame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdStatFilterScreen : ContentPage
    {
        public OrdStatFilterViewModel ordStatFilterViewModel;
        public OrdStatFilterScreen(OSPgLoadResponseBO oSAPIResponseBO, OrdStatFilterModel ordStatFilterModel, ObservableCollection<string> orderstatuslist)
        {
            try
            {
                InitializeComponent();

                // Both store collections start empty, and the view model gets fresh instances
                // rather than lists shared with the caller.
                ordStatFilterViewModel = new OrdStatFilterViewModel(oSAPIResponseBO, ordStatFilterModel, new ObservableCollection<OrdStatStoreList>(), new ObservableCollection<OrdStatStoreList>(), orderstatuslist);

                this.BindingContext = ordStatFilterViewModel;

                // This runs after BindingContext is set, so the checkbox starts from the view
                // model's current AllowUserToPickCustomDate value.
                allowCustomDatePick.IsChecked = ordStatFilterViewModel.AllowUserToPickCustomDate;

                ordStatFilterViewModel.whichfilterpage = "ORFS";

                // Subscribers to SendSelFilter see this page as sender, not the view model, and
                // receive the same filter model the view model raised.
                ordStatFilterViewModel.SelFilter += (s, filter) =>
                {
                    SendSelFilter?.Invoke(this, filter);
                };
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public event EventHandler<OrdStatFilterModel> SendSelFilter;

        private void EmployeeTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // This is a case-insensitive substring match: typing "an" matches both "Dan" and
                // "ANNA". A null NewTextValue throws here, and the exception is logged.
                var matchingEmployees = ordStatFilterViewModel.EmpHashSet.Where(i => i.EmpName.ToLower().Contains(e.NewTextValue.ToLower()));
                // With no matches, the list keeps its previous items instead of going empty.
                if (matchingEmployees.Count() > 0)
                {
                    EmpList.ItemsSource = matchingEmployees;
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void OrderFromDateTapped(object sender, EventArgs e)
        {
            try
            {
                // The label gets the picker's current date as MM/dd/yyyy on tap, so a date shows
                // even if the picker is dismissed without a choice.
                dtorderFromdate.Focus();
                dtorderFromdate.IsEnabled = true;
                OrderFromDate.Text = dtorderFromdate.Date.ToString("MM/dd/yyyy");

            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }
        private void OrdersToDatesTapped(object sender, EventArgs e)
        {
            try
            {
                dtorderTodate.Focus();
                dtorderTodate.IsEnabled = true;
                OrderTODate.Text = dtorderTodate.Date.ToString("MM/dd/yyyy");

            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        private void dtorderFromdate_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                // This keeps the label in the same MM/dd/yyyy form that the tap handler writes.
                OrderFromDate.Text = dtorderFromdate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {

            }
        }
        private void dtorderTodate_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                OrderTODate.Text = dtorderTodate.Date.ToString("MM/dd/yyyy");
            }
            catch (Exception ex)
            {

            }
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var chckbox = (CheckBox)sender;
                // The checkbox must inherit this page's view model as its binding context. Any
                // other context makes the cast throw, and the change is only logged.
                var vm = (OrdStatFilterViewModel)chckbox.BindingContext;
                vm.Checkbox_EventInvoked(chckbox);
            }
            catch(Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
