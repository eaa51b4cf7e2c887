/*
 * Builds a page in code that shows a header, a bound description and a bound supplier list, backed
 * by a view model created in the constructor. The constructor relays the view model's add event to
 * AddTapped, and each time the page appears it signals the title view to refresh its counts and
 * resets each listed item's favourite state from the local database.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSupplierList : ContentPage
    {
        private SupplierListPopupVM supplierListPopupVM;
        PopupScreens.ProgressBarView progressBar;

        public EventHandler<string> AddTapped;

        private CollectionView SupplierList;

        public ItemSupplierList(SearchBO catItemDetailsBO,bool isfav)
        {
            progressBar = new PopupScreens.ProgressBarView();
            try
            {
                InitializeComponent();
                BindingContext = supplierListPopupVM = new SupplierListPopupVM(catItemDetailsBO,isfav);
                // Any add raised by the view model is passed on to the page's caller, if it
                // listens, with the fixed text "success", whatever string the view model sent.
                supplierListPopupVM.AddEvent += (e, str) => {
                    AddTapped?.Invoke(e, "success");

                };
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the page still constructs, possibly
                // without a view model.
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void InitializeComponent()
        {
            Shell.SetTitleView(this, new Controls.TitleView());

            var headerLabel = new Label
            {
                Text = "Updated to Contoso Preferred Item(s)",
                VerticalOptions = LayoutOptions.Start,
                FontFamily = "RobotoBold",
                TextColor = (Color)Application.Current.Resources["TextColor"],
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 20, 0, 20),
                Padding = new Thickness(10, 0)
            };

            var descriptionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["NormalText"],
                FontSize = 15,
                Margin = new Thickness(0, 0, 0, 30),
                Padding = new Thickness(10, 0)
            };
            descriptionLabel.SetBinding(Label.TextProperty, "LongDesc");

            SupplierList = new CollectionView
            {
                StyleId = "SupplierList",
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = new DataTemplate(LoadSupplierTemplate)
            };
            SupplierList.SetBinding(ItemsView.ItemsSourceProperty, "SupplierList");
            SupplierList.SetBinding(VisualElement.IsVisibleProperty, "IsSupplierListVisile");

            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 0)
            };
            layout.Children.Add(headerLabel);
            layout.Children.Add(descriptionLabel);
            layout.Children.Add(SupplierList);

            Content = layout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sends the sender string "TitleView" with two messages, for subscribers to refresh
            // their counts.
            MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
            MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");
            if (supplierListPopupVM.SupplierList != null && supplierListPopupVM.SupplierList.Count > 0)
            {
                foreach (SearchListBO item in supplierListPopupVM.SupplierList)
                {
                    // Icon name and IsFav both come from the same database check, so they match.
                    item.Favicon = App.Database.IsFavItem(item.Manufacturer, item.MFGPartNumber, item.SupplierId, item.ItemId) ? "filled_heart" : "empty_heart";
                    item.IsFav = App.Database.IsFavItem(item.Manufacturer, item.MFGPartNumber, item.SupplierId, item.ItemId);
                }
            }
        }
    }
}
