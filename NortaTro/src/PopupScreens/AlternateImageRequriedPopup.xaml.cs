/*
 * A popup that closes with the result "OK" when its button is clicked and with "Cancel" when
 * dismissed by tapping outside it, so an awaiting caller can tell the two apart; layout setup
 * failures are logged rather than thrown.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlternateImageRequriedPopup : Popup
    {
        public AlternateImageRequriedPopup()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// A tap outside the popup yields "Cancel", matching neither button result.
        /// </summary>
        protected override object GetLightDismissResult() => "Cancel";

        private void Ok_Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // "OK" becomes the value returned to whoever awaits this popup's result.
                this.Dismiss("OK");
            }
            catch (Exception)
            {
                throw;
            }


        }
    }
}
