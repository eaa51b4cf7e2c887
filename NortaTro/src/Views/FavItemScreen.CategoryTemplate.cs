/*
 * Builds the row template for category entries in the page's favourite-items collection view. Each
 * row is a rounded frame holding a bold category label and a checkbox, wrapped in a
 * DraggableViewCell. Checking or unchecking the box updates the item's IsSelected and, through a
 * behavior, runs CategoryCheckboxcmd on the collection view's binding context with the category
 * item as its argument.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class FavItemScreen : ContentPage
    {
        private DataTemplate CreateFavItemCategoryTemplate()
        {
            // Views are built inside the factory rather than once, so every instantiated row gets
            // its own label, checkbox and behavior instances.
            return new DataTemplate(() =>
            {
                var categoryLabel = new Label
                {
                    Margin = new Thickness(12, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "RobotoBold",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                categoryLabel.SetBinding(Label.TextProperty, nameof(FavItemCategory.FavItemGroupedCategory));

                var checkedBehavior = new EventToCommandBehavior
                {
                    EventName = "CheckedChanged"
                };
                // Binding to "." sends the row's whole binding context, the category item, as the
                // command parameter.
                checkedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
                // The command sits on the page-level view model, so it is resolved through the
                // collection view's BindingContext rather than the row's own context, which is the
                // category item.
                checkedBehavior.SetBinding(EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.CategoryCheckboxcmd", source: SharpnadoCollectionView));

                var categoryCheckBox = new CheckBox
                {
                    Color = Color.White,
                    Margin = new Thickness(0, 0, 4, 0),
                    AutomationId = "FavItemGrpCategorycheckBox"
                };
                categoryCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(FavItemCategory.IsSelected));
                categoryCheckBox.Behaviors.Add(checkedBehavior);

                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                itemLayout.Children.Add(categoryLabel);
                itemLayout.Children.Add(categoryCheckBox);

                var itemFrame = new Frame
                {
                    HasShadow = false,
                    HeightRequest = 22,
                    CornerRadius = 15,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0, 7),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    AutomationId = "CategoryItemFrame",
                    Content = itemLayout
                };

                object darkYellow;
                // Page resources are checked first and application resources only when the page
                // lacks the key. If neither has it, the frame keeps its default background. A
                // found value that is not a Color makes the cast throw.
                if (Resources.TryGetValue("DarkYellow", out darkYellow)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("DarkYellow", out darkYellow)))
                {
                    itemFrame.BackgroundColor = (Color)darkYellow;
                }

                // The cell is built with dragging switched off, so category rows cannot be
                // dragged.
                var cell = new DraggableViewCell
                {
                    StyleId = "DraggableViewCell",
                    IsDraggable = false,
                    View = itemFrame
                };
                return cell;
            });
        }
    }
}
