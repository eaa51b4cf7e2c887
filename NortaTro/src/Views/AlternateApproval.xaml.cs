/*
 * Page code that builds its view model, binds to it, and on each appearance reloads it and
 * collapses both lists. Typing in the approver entry narrows the view model's DDownList into the
 * Approvallist view. Every handler logs exceptions through ExceptionHandling instead of letting
 * them propagate.
 */
using System;
using System.Linq;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlternateApproval : ContentPage
    {
        AlternateApprovalVM alternateApprovalVM;
        public AlternateApproval(bool tabbarvisible)
        {
            try
            {
                alternateApprovalVM = new AlternateApprovalVM();
                alternateApprovalVM.TabbarVisible = tabbarvisible;
                // Assigned before InitializeComponent, so bindings created while the XAML loads
                // already resolve against the view model.
                BindingContext = alternateApprovalVM;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }


        protected override void OnAppearing()
        {

            base.OnAppearing();
            try
            {
                // Runs on every appearance, not only the first, and the two lists are hidden
                // afterwards.
                alternateApprovalVM.pageload();
                alternateApprovalVM.Showlistvisible = false;
                alternateApprovalVM.ApprovorListVisible = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void ApproverName_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    // Case-insensitive substring match, so typing "ANN" keeps "Joanna". The query
                    // is lazy and is enumerated when the list view reads it.
                    var items = alternateApprovalVM.DDownList.Where(s => s.ToLower().Contains(e.NewTextValue.ToLower()));
                    Approvallist.ItemsSource = items;
                }
                else
                {
                    // Cleared text restores the full unfiltered list.
                    Approvallist.ItemsSource = alternateApprovalVM.DDownList;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
