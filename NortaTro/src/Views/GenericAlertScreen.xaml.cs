/*
 * Shows an alert page whose image and text are chosen by an icon key, pairing a
 * MaterialDesignIcons font glyph with a localized message.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Resources;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GenericAlertScreen : ContentPage
	{
		public GenericAlertScreen(string icon, string message)
		{
			// Must run first so AlertImage and AlertText exist before the switch assigns them.
			InitializeComponent();

			switch (icon)
			{
				case "WifiOff":
					AlertImage.Source = new FontImageSource
					{
						Glyph = "\uE648",
						FontFamily = "MaterialDesignIcons",
						Color = Color.White
					};
					AlertText.Text = AppResources.CheckInternetConnection;
					break;
				case "BadCertificate":
					AlertImage.Source = new FontImageSource
					{
						Glyph = "\uF012",
						FontFamily = "MaterialDesignIcons",
						Color = Color.White
					};
					AlertText.Text = AppResources.CheckInternetConnection;
					break;
				// Any other key, null included, leaves the XAML defaults.
				default:
					break;
			}
		}
	}
}
