/*
 * Shows a list of ASN results in a popup sized by result count, opens a tapped tracking link in
 * the browser, and closes when OK is tapped, logging handler exceptions instead of rethrowing
 * them.
 */
using System;
using System.Collections.Generic;
using NortaTro.Common;
using NortaTro.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASNPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        public ASNPopup(List<AsnResultBO> asnResult)
        {
            InitializeComponent();
            ASNList.ItemsSource = asnResult;
            // One result gives 350x310 and two give 350x425; any other count keeps the existing
            // Size.
            if (asnResult.Count == 1)
                Size = new Size(350, 310);
            else if (asnResult.Count == 2)
                Size = new Size(350, 425);
        }



        public async void TrackingNum_Tapped(object sender, EventArgs e)
        {
            string TrackingUrl = string.Empty;
            try
            {
                // Reads the URL from the first recognizer's CommandParameter; any other sender or
                // recognizer type throws into the catch below.
                TrackingUrl = (string)((TapGestureRecognizer)((Label)sender).GestureRecognizers[0]).CommandParameter;

                // Empty or "-" values open nothing.
                if (!string.IsNullOrEmpty(TrackingUrl) && TrackingUrl != "-")
                {
                    await Browser.OpenAsync(TrackingUrl);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public async void OK_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Closes with an empty-string result.
                Dismiss("");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
