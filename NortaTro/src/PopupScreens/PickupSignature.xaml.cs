using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    /// <summary>
    /// Asks the person picking up an item to sign with their name. Submit hands the name to the
    /// caller's positive handler and closes the popup; Cancel runs the caller's negative handler,
    /// which closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickupSignature : PopupPage
    {
        private readonly EventHandler<string> OnPositive;
        private readonly EventHandler OnNegative;

        public PickupSignature(EventHandler<string> onPositive, EventHandler onNegative)
        {
            InitializeComponent();
            OnPositive = onPositive;
            OnNegative = onNegative;
        }

        private async void Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                SignatureError.IsVisible = string.IsNullOrWhiteSpace(SignatureEntry.Text);
                if (SignatureError.IsVisible)
                {
                    return;
                }
                OnPositive?.Invoke(this, SignatureEntry.Text.Trim());
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            OnNegative?.Invoke(this, EventArgs.Empty);
        }
    }
}
