/*
 * A popup that shows a caller-supplied message and a text entry, closes itself when Yes or No is
 * tapped, and then raises DoneClick with true or false so the caller can read PopupText.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomDisplayAlertPopup : PopupPage
	{
		/// <summary>
		/// Raised only after the pop completes, so handlers run once the popup has left the popup
		/// stack.
		/// </summary>
		public event EventHandler<bool> DoneClick;
		/// <summary>
		/// The text the user typed (the favourite order's title).
		/// </summary>
		public string PopupText => PopupEntry.Text;
		public CustomDisplayAlertPopup(string Message)
		{
			InitializeComponent();
            MessageLabel.Text = Message;
        }

        private async void No_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            DoneClick?.Invoke(this, false);
        }

        private async void Yes_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
                DoneClick?.Invoke(this, true);
            }
            catch ( Exception Ex)
            {
                // Failures from the pop or from DoneClick handlers are written to the exception
                // log here instead of escaping the async void handler.
                Common.ExceptionHandling.writeExceptionData(Ex.ToString(), false);
            }
        }
    }
}
