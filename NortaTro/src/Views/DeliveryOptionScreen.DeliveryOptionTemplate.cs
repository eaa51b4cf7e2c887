/*
 * Builds delivery option rows as cells holding one centered label bound to the item itself, styled
 * with a NormalText style from page resources, else application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class DeliveryOptionScreen : ContentPage
    {
        private DataTemplate CreateDeliveryOptionTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = FindStyle("NormalText"),
                    VerticalOptions = LayoutOptions.Center
                };
                // The path "." binds to the whole row item, not to one of its properties.
                label.SetBinding(Label.TextProperty, ".");

                return new ViewCell { View = label };
            });
        }

        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // A null here, or from a non-Style value above, leaves the label with default styling.
            return null;
        }
    }
}
