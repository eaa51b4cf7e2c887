/*
 * Shows a popup with a store's opening hours. The constructor binds the popup to the shopping-cart
 * view model, puts the store name in a label and hands the hours list to that view model for
 * display. A tap closes the popup.
 */
using NortaTro.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreHours : Popup
    {
        public ShoppingCartViewModel shellVM;
        private string v;

        public StoreHours(ShoppingCartViewModel shoppingCartViewModel, ObservableCollection<storeHours> storeHours, string storeName)
        {
            InitializeComponent();
            shellVM = shoppingCartViewModel;
            BindingContext = shellVM;
            Store.Text = storeName;
            shoppingCartViewModel.StoreHoursList = storeHours;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Closes the popup and returns "close" as its result.
            Dismiss("close");
        }
    }
}
