/*
 * Both handlers write a newly picked date into txtDueDate as two-digit month and day and
 * four-digit year.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        private void dtduedate_DateSelected(object sender, DateChangedEventArgs e) => 
            txtDueDate.Text = e.NewDate.ToString("MM/dd/yyyy");

        /// <summary>
        /// The "/" in the format is replaced by the current culture's date separator.
        /// </summary>
        private void DueDate_DateSelected(object sender, DateChangedEventArgs e) => txtDueDate.Text = e.NewDate.ToString("MM/dd/yyyy");
    }
}
