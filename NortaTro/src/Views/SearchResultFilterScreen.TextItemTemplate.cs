/*
 * Builds a template that shows each item as a left-aligned label bound to the item, styled by
 * "NormalText" when available.
 */
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class SearchResultFilterScreen : ContentPage
    {
        private DataTemplate CreateTextItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0, 2)
                };
                // Path "." binds to the item itself, not to one of its properties.
                label.SetBinding(Label.TextProperty, ".");

                object style;
                // Page resources win; application resources are the fallback. If neither has the
                // key, the label keeps its default style.
                if (Resources.TryGetValue("NormalText", out style)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("NormalText", out style)))
                {
                    label.Style = (Style)style;
                }

                return label;
            });
        }
    }
}
