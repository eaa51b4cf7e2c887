/*
 * Sets up the page from its XAML markup, keeps content inside the iOS safe area and takes the page
 * title from the binding context's PageTitle property.
 */
using NortaTro.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Behaviors;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using NortaTro.Models;
using NortaTro.Common;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace NortaTro.Views
{
    public partial class EditFavItemScreen : ContentPage
    {


        public EditFavItemScreen()
        {
            InitializeComponent();
            // This only takes effect on iOS and keeps content clear of the notch and home
            // indicator.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            // With no explicit source, this binding resolves against whatever BindingContext is
            // assigned later.
            this.SetBinding(Xamarin.Forms.Page.TitleProperty, new Binding("PageTitle"));
        }
    }

}
