/*
 * Builds the cell template for the category filter list. Each generated cell is a non-draggable
 * DraggableViewCell holding a checkbox and a bold label, bound to the item's IsChecked and
 * FavItemGroupedCategory, followed by a thin separator line. Visibility and tap handling bind
 * through FilterList's binding context instead of the item, so that context decides whether the
 * rows show and receives the tapped item.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class FavItemScreen : ContentPage
    {
        private DataTemplate CreateCategoryFilterTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own controls,
            // bindings and gesture recognizer.
            return new DataTemplate(() =>
            {
                // The accent colour is looked up in the page's resources first and then in the
                // application's resources; there is no further fallback if neither defines the
                // key.
                var categoryCheckBox = new CheckBox
                {
                    HeightRequest = 40d,
                    VerticalOptions = LayoutOptions.Center,
                    Color = (Color)(Resources.TryGetValue("GARDETRAAccentYellow", out var accentColor)
                        ? accentColor
                        : Application.Current.Resources["GARDETRAAccentYellow"])
                };
                // CheckBox.IsChecked binds two-way by default, so ticking a row writes straight
                // back to the item's IsChecked.
                categoryCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsChecked");

                var categoryLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = "RobotoBold",
                    FontSize = 15d,
                    TextColor = Color.Black
                };
                categoryLabel.SetBinding(Label.TextProperty, "FavItemGroupedCategory");

                var categoryRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10d, 4d),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                categoryRow.Children.Add(categoryCheckBox);
                categoryRow.Children.Add(categoryLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.FromHex("#AAB0BE")
                };

                var cellLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Each cell binds its visibility to ShowCategoryList on the filter list's binding context rather than
                // to its own item, so all category rows show or hide together with the list.
                cellLayout.SetBinding(IsVisibleProperty, new Binding("BindingContext.ShowCategoryList", source: FilterList));

                var categoryTap = new TapGestureRecognizer();
                // The command comes from FilterList's binding context, while the "." parameter
                // passes this cell's own item, so one command serves every row.
                categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CategorySelectTapped", source: FilterList));
                categoryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                cellLayout.GestureRecognizers.Add(categoryTap);

                cellLayout.Children.Add(categoryRow);
                cellLayout.Children.Add(separator);

                // IsDraggable is false, so these category rows stay fixed in place.
                var draggableViewCells = new DraggableViewCell
                {
                    StyleId = "DraggableViewCells",
                    IsDraggable = false,
                    View = cellLayout
                };
                return draggableViewCells;
            });
        }
    }
}
