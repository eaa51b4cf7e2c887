/*
 * Defines a Xamarin Community Toolkit popup built from its XAML, whose button handler closes it.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetPopup : Popup
    {
        public NoInternetPopup()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Closes the popup, so any caller awaiting its result receives null.
            Dismiss(null);
        }
    }
}
