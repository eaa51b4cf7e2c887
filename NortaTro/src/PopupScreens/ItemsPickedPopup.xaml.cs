/*
 * A popup that binds to a view model built from a pick-to-deliver request and passes that view
 * model's confirmation strings on to its own subscribers. The "No" button and the close tap both
 * raise the event with "No" before dismissing. Any exception in setup or in either handler is
 * logged rather than rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using Xamarin.CommunityToolkit.UI.Views;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPickedPopup : Popup
    {

        public event EventHandler<string> ConfirmItemPicked;
        public ItemPickedVM itemPickedVM { get; set; }
        public ItemsPickedPopup(PickToDeliverReq pickToDeliverReqs)
        {
            try
            {
                InitializeComponent();
                itemPickedVM = new ItemPickedVM(pickToDeliverReqs, this);
                this.BindingContext = itemPickedVM;
                // The sender is replaced with this popup, so subscribers only need to attach here
                // and not to the view model.
                itemPickedVM.ConfirmItemPicked += (e, s) =>
                {
                    ConfirmItemPicked?.Invoke(this, s);
                };
            }
            catch (Exception Msg)
            {
                // If setup fails, the popup can still open with no binding context set.
                ExceptionHandling.writeExceptionData(Msg.ToString(), false);
            }
        }
        private void NO_Clicked(object sender, EventArgs e)
        {
            try
            {
                ConfirmItemPicked.Invoke(this, "No");
                Dismiss("No");
            }
            catch (Exception Msg)
            {
                ExceptionHandling.writeExceptionData(Msg.ToString(), false);
            }
        }
        private void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                ConfirmItemPicked.Invoke(this, "No");
                // The event text matches the "No" button, but the dismiss result is "close", so
                // only code awaiting the popup's result can tell the two apart.
                Dismiss("close");
            }
            catch (Exception Msg)
            {
                ExceptionHandling.writeExceptionData(Msg.ToString(), false);
            }
        }
    }
}
