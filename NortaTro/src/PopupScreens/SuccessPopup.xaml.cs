/*
 * Shows a success message that reads differently for order-level and item-level approval. Tapping
 * Done closes the popup, then raises DoneClick with true. Errors are logged, not rethrown.
 */
using Rg.Plugins.Popup.Pages;
using System;
using NortaTro.Common;
using NortaTro.Resources;

namespace NortaTro.PopupScreens
{
    public partial class SuccessPopup : PopupPage
    {
        public event EventHandler<bool> DoneClick;

        public SuccessPopup(bool IsOrderLevelApproval)
        {
            try
            {
                InitializeComponent();
                if (IsOrderLevelApproval)
                {
                    AcceptContentLabel.Text = AppResources.SuccessPopupOrder;
                }
                else
                {
                    AcceptContentLabel.Text = AppResources.SuccessItemPopupOrder;
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        private async void Done_ClickAsync(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so a second tap during the awaited close cannot pop another page.
                DoneButton.IsEnabled = false;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                // Raised only after the close finishes; if PopAsync throws, subscribers are never
                // notified.
                DoneClick?.Invoke(this, true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
