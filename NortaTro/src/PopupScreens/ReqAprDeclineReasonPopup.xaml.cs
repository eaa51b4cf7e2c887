/*
 * Presents a decline-reason prompt: each constructor binds the given list view model and keeps the
 * decline button disabled until a reason is picked, and the shared click handler closes the popup
 * with false for Cancel and true for any other button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReqAprDeclineReasonPopup
    {

        public ReqAprDeclineReasonPopup(ItemListViewModel ItemListVM)
        {
            InitializeComponent();
            BindingContext = ItemListVM;
            // Starts disabled so the popup cannot be closed with a true result before a reason is
            // chosen.
            DeclineBtn.IsEnabled = false;
        }

        public ReqAprDeclineReasonPopup(OrderListViewModel ItemListVM)
        {
            InitializeComponent();
            BindingContext = ItemListVM;
            DeclineBtn.IsEnabled = false;
        }

        private void CancelOrDeclineClicked(object sender, EventArgs e)
        {
            // The result depends on the button's displayed text, so changing the Cancel label
            // changes which result is returned.
            if (((Button)sender).Text == "Cancel")
            {
                Dismiss(false);
            }
            else
            {
                Dismiss(true);
            }
        }

        private void ReasonPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection leaves the button's state unchanged.
            if (((Picker)sender).SelectedItem != null)
            {
                DeclineBtn.BackgroundColor = Color.Red;
                DeclineBtn.IsEnabled = true;
            }


        }
    }
}
