/*
 * Builds the data template for a non-draggable Sharpnado collection cell holding a centred, bold,
 * medium-sized black message. The message text comes from a binding that TranslateExtension
 * provides for the NoRecFound key, and its visibility follows the bound IsListEmpty value.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.Views
{
    public partial class FavoriteOrder : ContentPage
    {
        // Cell shown in place of the list when there are no favourite orders.
        private DataTemplate CreateEmptyListTemplate()
        {
            // The factory runs on each instantiation, so every cell gets its own label and layout
            // rather than sharing one view.
            return new DataTemplate(() =>
            {
                var message = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.Black
                };
                var translation = new TranslateExtension { Text = "NoRecFound" };
                // ProvideValue is called with a null service provider, and its result is applied
                // as the label's text binding.
                message.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)translation).ProvideValue(null));
                message.SetBinding(VisualElement.IsVisibleProperty, "IsListEmpty");

                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 12d
                };
                layout.Children.Add(message);

                // IsDraggable is false, so this placeholder cell cannot be dragged.
                return new DraggableViewCell
                {
                    IsDraggable = false,
                    View = layout
                };
            });
        }
    }
}
