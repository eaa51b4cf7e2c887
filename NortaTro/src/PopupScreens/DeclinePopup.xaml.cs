/*
 * Shows a popup telling the user an order was declined; tapping Done raises DoneClick with true
 * and then closes the popup. Failures in setup or the tap handler are logged, not thrown.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Resources;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeclinePopup : PopupPage
    {
        /// <summary>
        /// Raised only by DoneClicked, always with true, before the popup is popped.
        /// </summary>
        public event EventHandler<Boolean> DoneClick;

        public DeclinePopup(bool IsOrderLevelDecline)
        {
            try
            {
                InitializeComponent();

                if (IsOrderLevelDecline)
                {
                    DeclineContentLabel.Text = AppResources.Yourorderdeclined;
                }
                else
                {
                    DeclineContentLabel.Text = AppResources.Yourorderdeclined;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }

        private void DoneClicked(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button first stops a second tap from raising DoneClick again.
                DoneButton.IsEnabled = false;
                DoneClick?.Invoke(this, true);
                // This is not awaited, so the handler returns before the popup has finished
                // closing.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
