/*
 * Supplier order entry page that sets up its list template and view model on construction, and on
 * each appearance either resets the view model and asks for a work order or loads the saved order.
 * Both constructors do the same setup and differ only in how the favourites flag is set.
 * OnAppearing does nothing further when the application properties hold an "orderid" or "screen"
 * key. Exceptions during setup or appearance are logged through ExceptionHandling instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedSupplierOrderEntry : ContentPage
    {
        /// <summary>
        /// One instance serves as both the BindingContext and the target of OnAppearing's updates,
        /// so changes made there show in the bound UI.
        /// </summary>
        AdvancedSupplierOrderEntryViewModel advancedsupplierOrderEntryViewModel;
        bool IsFromFavourites;
        /// <summary>
        /// A call with no argument resolves to the parameterless constructor, so this one runs only
        /// when the flag is passed explicitly.
        /// </summary>
        public AdvancedSupplierOrderEntry(bool isFromFavourties = false)
        {
            try
            {
                InitializeComponent();
                // POList exists only after InitializeComponent, so the template has to be assigned
                // after that call.
                POList.ItemTemplate = new DataTemplate(new PODetailsItemTemplate().LoadDataTemplate);
                advancedsupplierOrderEntryViewModel = new AdvancedSupplierOrderEntryViewModel();
                BindingContext = advancedsupplierOrderEntryViewModel;
                IsFromFavourites = isFromFavourties;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public AdvancedSupplierOrderEntry()
        {
            try
            {
                InitializeComponent();
                POList.ItemTemplate = new DataTemplate(new PODetailsItemTemplate().LoadDataTemplate);
                advancedsupplierOrderEntryViewModel = new AdvancedSupplierOrderEntryViewModel();
                BindingContext = advancedsupplierOrderEntryViewModel;
                IsFromFavourites = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Because this is async void, the page does not wait for the prompt or the data load to
        /// finish.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                App.IsPushNotificationAndroid = true;
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationPage.SetHasNavigationBar(this, false);
                    await Task.Delay(100);
                }
                // If either key is present, the view model keeps its earlier state.
                if (!Application.Current.Properties.ContainsKey("orderid") && !Application.Current.Properties.ContainsKey("screen"))
                {
                    App.IsPushNotificationAndroid = true;

                    advancedsupplierOrderEntryViewModel.IsFavPage = App.Database.IsFavPage("AdvancedSupplierOrderEntry");
                    advancedsupplierOrderEntryViewModel.VendorName = AppResources.Select;
                    advancedsupplierOrderEntryViewModel.DDownVisible = false;
                    // The list is replaced with an empty collection before the work-order check
                    // runs.
                    advancedsupplierOrderEntryViewModel.AdvancedSupplierOrderList = new System.Collections.ObjectModel.ObservableCollection<BOs.PODetailsBO>();
                    advancedsupplierOrderEntryViewModel.HeartIcon = advancedsupplierOrderEntryViewModel.IsFavPage ? "filled_heart" : "empty_heart";
                    OrderDetailsTable orderDetailsTable = App.Database.GetOrderHeader();
                    // A missing header and a blank work order, such as "  ", both lead to the
                    // prompt.
                    if (orderDetailsTable == null ||  string.IsNullOrWhiteSpace(orderDetailsTable.WorkOrder))
                    {
                        advancedsupplierOrderEntryViewModel.WorkOrder = string.Empty;
                        if (IsFromFavourites)
                        {
                            // Pages opened from favourites wait 500 ms before prompting.
                            await Task.Delay(500);
                        }
                        await advancedsupplierOrderEntryViewModel.AskForWorkOrder();
                    }
                    else
                    {
                        List<WOPartsTable> woPartsData = App.Database.GetWOParts();
                        // The history button is shown only when there is at least one stored
                        // WOParts row. A null or empty result hides it.
                        if (woPartsData != null && woPartsData.Count > 0)
                        {
                            advancedsupplierOrderEntryViewModel.ShowHistoryBTnVisible = true;
                        }
                        else
                        {
                            advancedsupplierOrderEntryViewModel.ShowHistoryBTnVisible = false;
                        }
                        await advancedsupplierOrderEntryViewModel.BindData();
                       
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void Favpage_Tapped(object sender, EventArgs e)
        {
            advancedsupplierOrderEntryViewModel.OnFavPageTapped();
        }
    }
}
