/*
 * A Xamarin.Forms page that lists an order's items and binds to an ItemListViewModel built from
 * either an order details object or a dictionary of order numbers. The view model gets the page
 * itself, so it can call back into it, such as ShowDeclineReasonPopup. Each time the page appears,
 * every item's check is cleared. When it disappears, the view model's reload flag and updated
 * order details go to subscribers. Each handler logs exceptions through ExceptionHandling and does
 * not rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Services.Common;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.PopupScreens;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemListScreen : ContentPage
	{
		/// <summary>
		/// Set by either constructor; it stays null if InitializeComponent or the view model
		/// constructor throws, which is why OnAppearing tests it for null.
		/// </summary>
		ItemListViewModel itemListViewModel;

        /// <summary>
        /// Raised from OnDisappearing with the view model's IsReload value.
        /// </summary>
        public event EventHandler<bool> ApplyReload;
        public event EventHandler<OrderDetailsBO> updatedOrderDetails;
		public ItemListScreen (string Title, OrderDetailsBO orderDetailsBO)
		{
            try {
                InitializeComponent ();
                BindingContext = itemListViewModel = new ItemListViewModel(Title, orderDetailsBO, this);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public ItemListScreen(string Title, Dictionary<string, string> OrderNumber)
        {
            try{
                InitializeComponent();
                BindingContext = itemListViewModel = new ItemListViewModel(Title, OrderNumber, this);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        protected override void OnAppearing()
        {
            try{
                base.OnAppearing();


                // Runs the reset only when the view model and its list exist and the list has at
                // least one item.
                if (itemListViewModel !=null && itemListViewModel.ItemList != null && itemListViewModel.ItemList.Count() > 0)
                {

                    itemListViewModel.ItemList.ForEach(x => { x.IsChecked = false; });
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        protected override void OnDisappearing()
        {
            try{
                // Both events fire on every disappearance, so listeners get the state left by the
                // user's actions on this page.
                ApplyReload?.Invoke(this, itemListViewModel.IsReload);
                updatedOrderDetails?.Invoke(this, itemListViewModel.updatedOrderDetailsBO);
                base.OnDisappearing();
            }
            catch (Exception e) {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        private void Selection_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try{
                // Each checkbox toggle is passed to the view model, which holds the selection
                // logic.
                itemListViewModel.OnCheckedChanged();
            }
            catch (Exception ex) {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public async System.Threading.Tasks.Task<bool> ShowDeclineReasonPopup()
        {
            try
            {
                // A null or non-bool popup result makes the cast throw, so it is logged and the
                // method returns false.
                return (bool)(await Navigation.ShowPopupAsync(new ReqAprDeclineReasonPopup(itemListViewModel)));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                return false;
            }
        }

    }
}
