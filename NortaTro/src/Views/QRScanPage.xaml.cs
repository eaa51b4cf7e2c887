/*
 * Scans a QR code with a ZXing scanner view on a modal page, stores the decoded text in
 * Application.Current.Properties under "QRCode", then closes the page. A flash button toggles the
 * scanner's torch and swaps the button's icon between two glyphs; on iOS it also switches the
 * Xamarin.Essentials flashlight. Both exits stop scanning, pop the modal, then turn the flashlight
 * off. Errors are logged through ExceptionHandling.writeExceptionData instead of being rethrown.
 */
using ZXing;
using Xamarin.Forms;
using System;
using NortaTro.Common;
using Plugin.Fingerprint;


namespace NortaTro.Views
{
	public partial class QRScanPage : ContentPage
	{ 
        public QRScanPage ()
		{
			try
			{
				this.InitializeComponent();
				// This glyph stands for the torch-off state, and the flash handler sets it again
				// whenever the torch turns off.
				flashlight.Source = new FontImageSource { Glyph = "\uF00A", Size = 40, Color = Color.White, FontFamily = "MaterialDesignIcons" };
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
			}
		}

		async void ZXingScannerView_OnScanResult(Result result)
		{
			try {
                // The body touches Scanner and Navigation, so it is run on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Several results can be queued before scanning stops; checking IsScanning
                        // and clearing it at once means only the first non-empty result is stored
                        // and the page is popped once.
                        if (!string.IsNullOrEmpty(result.Text) && Scanner.IsScanning)
                        {
                            Scanner.IsScanning = false;

                            // A later scan overwrites any value stored here.
                            Application.Current.Properties["QRCode"] = result.Text;

                            await Navigation.PopModalAsync();

                            
                            // This runs after the pop, so if turning the flashlight off fails, the
                            // error is only logged and the page is already closed.
                            await Xamarin.Essentials.Flashlight.TurnOffAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData("Flashlight unsupported maybe: " + ex.ToString(), false);
                    }
                });
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
		}

        private async void scannerOverlay_FlashButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The torch state is flipped first, and the branch below reads the new value.
                Scanner.IsTorchOn = !Scanner.IsTorchOn;
                if (Scanner.IsTorchOn)
                {
                    if (Device.RuntimePlatform == "iOS") await Xamarin.Essentials.Flashlight.TurnOnAsync();
                    flashlight.Source = new FontImageSource { Glyph = "\uF00B", Size = 40, Color = Color.White, FontFamily = "MaterialDesignIcons" };
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS") await Xamarin.Essentials.Flashlight.TurnOffAsync();
                    flashlight.Source = new FontImageSource { Glyph = "\uF00A", Size = 40, Color = Color.White, FontFamily = "MaterialDesignIcons" };
                    
                }
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
            {
                // Only these two exception types show the user an alert; all others are only
                // logged.
                DependencyService.Get<IMessage>().ShortAlert("Flashlight Unsupported");
                ExceptionHandling.writeExceptionData(fnsEx.ToString(), false);
            }
            catch (Xamarin.Essentials.PermissionException pEx)
            {
                DependencyService.Get<IMessage>().ShortAlert("Please grant full camera permissions");
                ExceptionHandling.writeExceptionData(pEx.ToString(), false);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Scanning stops before the pop, so the result handler cannot fire while the page
                // closes.
                Scanner.IsScanning = false;

                await Navigation.PopModalAsync();

                await Xamarin.Essentials.Flashlight.TurnOffAsync();

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
