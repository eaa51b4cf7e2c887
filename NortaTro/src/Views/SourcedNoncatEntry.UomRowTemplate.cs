/*
 * Builds one row view for a data template: a vertically stacked label bound to the item's Desc
 * value, followed by a thin divider line. The label's text colour comes from a resource lookup
 * that searches the label, the row layout, then parentValues, and finally the application's
 * resources.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class SourcedNoncatEntry : ContentPage
    {
        private sealed partial class UomRowTemplate
        {
            /// <summary>
            /// Must be set before LoadDataTemplate runs, because Concat throws on a null sequence;
            /// any entry that is not a VisualElement is skipped during lookup.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    Spacing = 0d
                };

                var descLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                descLabel.SetBinding(Label.TextProperty, new Binding("Desc"));
                // The layout is passed explicitly because the label has not been added to it yet.
                descLabel.TextColor = (Color)FindStaticResource("TextColor", descLabel, layout);
                descLabel.FontSize = 14d;
                descLabel.FontFamily = "RobotoMedium";
                descLabel.Margin = new Thickness(0d, 12d);
                layout.Children.Add(descLabel);

                var divider = new BoxView
                {
                    HeightRequest = 0.5,
                    BackgroundColor = Color.FromHex("#AAB0BE")
                };
                // Added after the label, so the divider draws as a 0.5-unit line under each row's
                // text.
                layout.Children.Add(divider);

                return layout;
            }

            /// <summary>
            /// Looks the key up in the given elements first, then in parentValues, and returns the
            /// first match, so a nearer owner wins. If no owner has the key, the lookup falls
            /// back to the application dictionary.
            /// </summary>
            private object FindStaticResource(string key, params object[] elements)
            {
                foreach (var owner in elements.Concat(parentValues))
                {
                    if (owner is VisualElement provider
                        && provider.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                // The application dictionary's indexer throws if the key is missing there too.
                return Application.Current.Resources[key];
            }
        }
    }
}
