using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        public SupplierOrderEntryScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks in the page's own resources first so a page-level entry overrides the app-wide
        /// one; if neither holds the key, the indexer on Application.Current.Resources throws
        /// KeyNotFoundException.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateDropDownItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own label and style
            // lookup.
            return new DataTemplate(() =>
            {
                var itemLabel = new Label();
                itemLabel.SetBinding(Label.TextProperty, ".");
                itemLabel.Style = (Style)GetStaticResource("NormalText");
                itemLabel.VerticalOptions = LayoutOptions.Center;

                return new ViewCell { View = itemLabel };
            });
        }

        private DataTemplate CreateAddressItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    HeightRequest = 14d,
                    Margin = new Thickness(0d, 10d),
                    Orientation = StackOrientation.Vertical
                };

                var tapGesture = new TapGestureRecognizer();
                // The cell's BindingContext is the address itself, so the command has to be read
                // from the list view's BindingContext (the screen's view model), not from the
                // cell.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.AddressListCmd", source: addressListView));
                // "." passes the whole bound address as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemLayout.GestureRecognizers.Add(tapGesture);

                var addressLabel = new Label();
                addressLabel.SetBinding(Label.TextProperty, ".");
                addressLabel.TextColor = Color.Black;
                addressLabel.FontSize = 12d;
                itemLayout.Children.Add(addressLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    Color = (Color)GetStaticResource("CartSeparatorColor")
                };
                itemLayout.Children.Add(separator);

                return new ViewCell { View = itemLayout };
            });
        }
    }
}
