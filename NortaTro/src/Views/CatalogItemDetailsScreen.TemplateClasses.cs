/*
 * Builds, in code, the controls that the catalog item details page's data templates produce for
 * each bound item. Each LoadDataTemplate call creates a new set of controls and returns it as
 * object. The controls get their text from bindings on the item's binding context. They get their
 * color or style from dynamic resources, so theme changes reach them without rebuilding.
 */
namespace NortaTro.Views {
    using Xamarin.Forms;
    
    
    public partial class CatalogItemDetailsScreen : ContentPage {
        private sealed partial class RecommendedItemTemplate {
            internal object LoadDataTemplate() {
                var label = new Label {
                    FontSize = 12,
                    FontFamily = "RobotoBold",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, "ItemID");
                // A dynamic resource follows later changes to the TextColor entry instead of
                // copying the color once.
                label.SetDynamicResource(Label.TextColorProperty, "TextColor");

                // The frame wraps the label to draw a rounded gray border; padding of 20
                // horizontally and 7 vertically sizes the chip around the text.
                var frame = new Frame {
                    CornerRadius = 13f,
                    HasShadow = false,
                    BorderColor = Color.Gray,
                    Padding = new Thickness(20, 7),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Content = label
                };
                return frame;
            }
        }
        private sealed class AttributeRowTemplate {
            internal object[] parentValues;
            internal CatalogItemDetailsScreen root;
            public AttributeRowTemplate() {
            }
            internal object LoadDataTemplate() {
                var grid = new Grid();
                // Two star columns split the row width equally: a 300-unit row gives 150 to the
                // name and 150 to the value.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "AttributeName");
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, "AttributeValue");
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
                Grid.SetColumn(valueLabel, 1);
                grid.Children.Add(valueLabel);

                return grid;
            }
        }
        private sealed partial class DetailTemplate {
            internal object[] parentValues;
            internal CatalogItemDetailsScreen root;
            public DetailTemplate() {
            }
        }
    }
}
