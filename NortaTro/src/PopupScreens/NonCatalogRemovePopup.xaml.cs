/*
 * Confirmation popup that closes with the string "Remove" or "Cancel", which the caller awaiting
 * the popup receives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Xamarin.CommunityToolkit.UI.Views;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonCatalogRemovePopup: Popup
    {
        public NonCatalogRemovePopup()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A failure while building the XAML layout is logged instead of thrown, so
                // construction still completes.
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void Remove_Button_Clicked(object sender, EventArgs e)
        {
            Dismiss("Remove");        
        }

        private void Change_Button_Clicked(object sender, EventArgs e)
        {
            // The Change button returns "Cancel", so callers must compare against that string
            // rather than "Change".
            Dismiss("Cancel");
        }
    }
}
