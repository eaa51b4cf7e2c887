/*
 * Shows a shipment result popup whose content depends on the tracking number given: with one, the
 * tracking row is shown and filled and both mail labels hidden; when null, empty or whitespace,
 * the reverse. Tapping copy puts the stored number on the clipboard with a short alert, and the
 * done button closes the popup; both handlers log exceptions instead of rethrowing.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using NortaTro.Resources;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShipmentResponsePopup : PopupPage
    {
        #region constants
        #endregion
        #region private fields
        /// <summary>
        /// Kept after construction so Copy_Tapped copies the same value that was displayed.
        /// </summary>
        private string TrackingNum = string.Empty;
        #endregion
        #region constructors
        public ShipmentResponsePopup(string TrackingNumber)
        {
            InitializeComponent();
            TrackingNum = TrackingNumber;
            if (!string.IsNullOrWhiteSpace(TrackingNum))
            {
                TrackingNumberStk.IsVisible = true;
                Tracking.Text = TrackingNum;
                MailTxt1.IsVisible = false;
                MailTxt2.IsVisible = false;
            }
            else
            {
                MailTxt1.IsVisible = true;
                MailTxt2.IsVisible = true;
                TrackingNumberStk.IsVisible = false;
            }
        }
        #endregion
        #region delegates

        #endregion
        #region events

        private async void Done_ClickAsync(object sender, EventArgs e)
        {
            try
            {
                // Disabled before awaiting the animated pop so repeated taps do not start another
                // pop.
                OKButton.IsEnabled = false;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private async void Copy_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Same test as the constructor, so without a tracking number the tap does nothing
                // and no alert appears.
                if (!string.IsNullOrWhiteSpace(TrackingNum))
                {
                    await Clipboard.SetTextAsync(TrackingNum);
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Trackingcopy);
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        #endregion
        #region proper     
        #endregion
        #region private methods
        #endregion
    }
}
