/*
 * Shows a popup whose XAML bindings read from the shell view model passed in, and closes with the
 * result "close" when its tap gesture fires.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetInfoPopup : Popup
    {
        public AppShellViewModel shellVM;
        public AssetInfoPopup(AppShellViewModel appShellViewModel)
        {
            InitializeComponent();
            shellVM = appShellViewModel;
            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // shell view model.
            BindingContext = shellVM;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Code that awaits this popup's result receives the string "close".
            Dismiss("close");
        }
    }
}
