/*
 * Toggles a tip element, restores the page's data when the search bar is cleared, and forwards
 * sort taps to the order status view model. State comes from OrderStatusViewModel.Instance rather
 * than from fields of the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    #region This class defines the data and behaviors of UI for Pages/OrderStatusScreen
    /// <summary>
    /// This class defines the data and behaviours of UI for Pages/OrderStatusScreen
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderStatusScreen : ContentPage
    {
        #region
        /// <summary>
        /// Intializes the component
        /// </summary>
        public OrderStatusScreen()
        {
            // Creates the XAML-named elements such as tip2 and Searchbar, so it must run before
            // any handler uses them.
            InitializeComponent();
        }
        private void Tip_Tapped(object sender, EventArgs e)
        {
            // Each tap flips the tip: hidden becomes shown and shown becomes hidden.
            if (tip2.IsVisible == false)
            {
                tip2.IsVisible = true;
            }
            else
            {
                tip2.IsVisible = false;
            }
        }
        void Searchbar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only null or empty text rebinds the page, to the item list itself; any other text
            // leaves the binding unchanged here.
            if (string.IsNullOrEmpty(Searchbar.Text))
            {
                this.BindingContext = OrderStatusViewModel.Instance.OrderStatusObj.ItemList;
            }
        }
        #endregion

        private void Sortorder_Clicked(object sender, EventArgs e)
        {
            // The tapped control is passed as the command parameter.
            OrderStatusViewModel.Instance.SortOrderTapCmd.Execute(sender);
        }
    }
    #endregion
}
