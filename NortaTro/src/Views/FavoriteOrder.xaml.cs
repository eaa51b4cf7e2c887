/*
 * Shows the favourite-orders page and hands its data work to a FavouriteOrderVM, which is set as
 * the binding context. Either constructor builds that view model, with or without an order number,
 * and resizes the collection view each time its items source is set. On appearing, the page resets
 * view-model flags and loads favourites for the user. It then sets the heart icon from the
 * database and runs a search seeded with the stored order number. Search, checkbox and header-tap
 * events each forward to a view-model method.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.Essentials;
using Newtonsoft.Json;
using NortaTro.BOs;
using Xamarin.Forms.Xaml;
/// <summary>
/// Used for favourites page screen.
/// </summary>
namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteOrder : ContentPage
    {
        /// <summary>
        /// Gets or sets an orderno.
        /// </summary>
        public string orderno { get; set; }
        /// <summary>
        /// Shared by every handler below; the constructors assign it before any handler can run.
        /// </summary>
        FavouriteOrderVM vm;
        /// <summary>
        ///Intializes a new instance of the <see cref="FavoriteOrder"/> class.
        /// </summary>
        public FavoriteOrder()
        {
            try
            {
                vm = new FavouriteOrderVM();
                // The binding context is set before InitializeComponent so the XAML bindings find
                // the view model when the page is built.
                BindingContext = vm;
                orderno = string.Empty;
                InitializeComponent();
                // Whenever ItemsSource is assigned and not null, the list height is the page
                // content height minus 150, so a content height of 800 gives 650.
                SharpnadoCollectionView.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "ItemsSource")
                    {
                        try
                        {
                            if (SharpnadoCollectionView.ItemsSource != null)
                            {
                                SharpnadoCollectionView.HeightRequest = Content.Height - 150;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandling.writeExceptionData(ex.ToString(), false);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Intialzes a new instance of the <see cref="FavoriteOrder"/> class.
        /// </summary>
        /// <param name="OrdNo">ordNo.</param>
        public FavoriteOrder(string OrdNo)
        {
            try
            {
                vm = new FavouriteOrderVM(OrdNo);
                BindingContext = vm;
                // Kept so the first OnAppearing can search for this order number.
                orderno = OrdNo;
                InitializeComponent();
                SharpnadoCollectionView.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "ItemsSource")
                    {
                        try
                        {
                            if (SharpnadoCollectionView.ItemsSource != null)
                            {
                                SharpnadoCollectionView.HeightRequest = Content.Height - 150;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandling.writeExceptionData(ex.ToString(), false);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        ///loadinng the progress bar while appearing the page.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;
                vm.AreAllItemsChecked = false;
                vm.IsListEmpty = false;
                vm.ShowCategoryList = false;
                // The progress bar is shown before loading starts and hidden only after the search
                // and list rebuild finish.
                await  vm.progressBar.ShowProgressBar();
                base.OnAppearing();
                // Favourites must be loaded before the search below filters them.
                await vm.GetFavOrderBO(vm.user);
                vm.IsFavPage = App.Database.IsFavPage("FavoriteOrder");
                vm.HeartIcon = vm.IsFavPage ? "filled_heart" : "empty_heart";
                vm.MultiSelectMode = false;
                // The stored order number becomes the search text, which is empty when the
                // parameterless constructor was used.
                vm.Searchtext = orderno;
                await Task.Run(() => { vm.Searchitem(); });
                // Cleared after one use, so later appearances of the page search with empty text.
                orderno = string.Empty;
                if ((Device.RuntimePlatform == "Android") && vm.NewFavOrderList != null && vm.NewFavOrderList.Count > 0)
                {
                    // On Android the list is replaced by a new collection holding the same items,
                    // so the property receives a new instance.
                    vm.NewFavOrderList = new Sharpnado.CollectionView.ViewModels.ObservableRangeCollection<Common.ISharpnadoCollectionView>(vm.NewFavOrderList);
                }
                await vm.progressBar.HideProgressBar();
                // Reset last, so checkbox events are ignored until loading and rebuilding have
                // finished.
                vm.IsScrolled = false;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        //This method has the event handler to search the item
        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Filtering uses the view model's own search text rather than anything read from the
            // event arguments.
            vm.Searchitem();
        }
        #region Event Handlers

        //Event that handles the Checkbox Changes
        void ItemCheckBoxChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {

            // While IsScrolled is true, checkbox changes do not update the view model.
            if (!vm.IsScrolled)
            {
                vm.ItemCheckboxChanged();
            }
        }
        #endregion

        #region grouping heading methods
        /// <summary>
        /// This method has the tap gesture to expand the subcategory view based on your selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                bool IsSubVisible = false;
                string subcat = string.Empty;
                string maincat = string.Empty;
                // The tapped Frame is expected to hold a StackLayout whose first child is the
                // subcategory label and whose second is the main category label; otherwise both
                // names stay empty.
                var elem = ((Frame)sender).Content;
                if (elem.GetType() == typeof(StackLayout))
                {
                    var innerelement = ((StackLayout)elem).Children;
                    var labelElement = innerelement[0];
                    var element = labelElement.GetType();
                    var element1 = innerelement[1];
                    var lblelemt = labelElement.GetType();
                    if (element == typeof(Label))
                    {
                        var lblchildelem = (Label)labelElement;
                        subcat = lblchildelem.Text;
                        var lblchildelem1 = (Label)element1;
                        maincat = lblchildelem1.Text;
                    }
                }
                // If any row of this category pair already shows its sub-list, the tap collapses
                // it; otherwise it expands. For example, one visible row gives true, so false is
                // passed below.
                IsSubVisible = vm.templist1.Where(x => x.OrderCategory == maincat && x.OrderSubCategory == subcat).Any(x => x.SubListVisible);

                vm.expandsubview(maincat, subcat, !IsSubVisible);
            }
            catch (Exception)
            {
                // Any failure in reading the header ends the tap without logging, unlike the other
                // handlers.
                return;
            }
        }
        #endregion
    }
}
