/*
 * Builds the drop-down row template for the supplier order entry page, styling each row's label
 * with a resource looked up on the page before the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        private object GetStaticResource(string key)
        {
            // Page resources override application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateDropDownItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLabel = new Label();
                // The "." path binds the label to the whole item, not to one of its properties.
                itemLabel.SetBinding(Label.TextProperty, ".");
                itemLabel.Style = (Style)GetStaticResource("NormalText");
                itemLabel.VerticalOptions = LayoutOptions.Center;

                return new ViewCell { View = itemLabel };
            });
        }
    }
}
