/*
 * Shows a popup page, via the Rg.Plugins.Popup library, whose layout is declared in XAML and
 * compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPopup : PopupPage
    {
        public ForgotPasswordPopup()
        {
            // Builds the XAML layout; named elements are unset until this call.
            InitializeComponent();
        }

        private void CancelButton_ClickedEvent(object sender, EventArgs e)
        {

        }

        private void OkayButton_ClickedEvent(object sender, EventArgs e)
        {

        }
    }
}
