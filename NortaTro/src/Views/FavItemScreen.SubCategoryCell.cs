/*
 * Builds a subcategory header cell for a list in code, with no XAML. A bold label bound to the
 * item's grouped subcategory text sits in a horizontal stack, inside a rounded, bordered frame and
 * a content view. The cell gets its own name scope that holds the cell and the label.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NortaTro.BOs;

namespace NortaTro.Views
{
    public partial class FavItemScreen : ContentPage
    {
        private static DraggableViewCell CreateSubCategoryCell()
        {
            var subcatLabel = new Label
            {
                Margin = new Thickness(15, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = "RobotoBold",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "SubcatLabel"
            };
            // The binding path resolves against the cell's BindingContext, so each row's item must
            // expose a FavItemGroupedSubCategory property.
            subcatLabel.SetBinding(Label.TextProperty, nameof(FavItemSubCategory.FavItemGroupedSubCategory));

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackLayout.Children.Add(subcatLabel);

            var frame = new Frame
            {
                HasShadow = false,
                HeightRequest = 22,
                CornerRadius = 10f,
                Margin = new Thickness(10, 0),
                Padding = new Thickness(5, 10, 15, 10),
                BackgroundColor = Color.FromHex("#FFF9F0"),
                IsVisible = true,
                BorderColor = Color.FromHex("#F3C963"),
                Content = stackLayout
            };

            var contentView = new ContentView
            {
                Margin = new Thickness(0),
                Content = frame
            };

            // IsDraggable is false, so this header cell itself cannot be dragged.
            var cell = new DraggableViewCell
            {
                IsDraggable = false,
                StyleId = "DraggableViewCell",
                View = contentView
            };

            // The cell gets a fresh scope, so each cell built here keeps its own names. The names
            // registered below match the StyleId values set above, so a name lookup on this cell
            // returns its own label.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("DraggableViewCell", cell);
            ((INameScope)nameScope).RegisterName("SubcatLabel", subcatLabel);

            return cell;
        }
    }
}
