/*
 * Builds, in code, the view for one supplier entry: an expander whose header is a rounded frame
 * holding the supplier name, a tappable favourite icon and an arrow, with the body made by
 * CreateSearchItemTemplate. Every binding path is relative, so the view expects a binding context
 * exposing IsExpanded, Supplier, FavIconVisible, Favicon and AddFavCmd. The header colours and the
 * arrow's rotation are switched by data triggers on that same IsExpanded value.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class ItemSupplierList
    {
        /// <summary>
        /// Each call builds a new view tree, so no controls are shared between entries.
        /// </summary>
        private View LoadSupplierTemplate()
        {
            var layout = new StackLayout();

            var expander = new Expander
            {
                Padding = new Thickness(0)
            };
            // IsExpanded drives both this expander and the triggers below, so the header styling
            // and the arrow follow the same value.
            expander.SetBinding(Expander.IsExpandedProperty, "IsExpanded");

            var header = new Frame
            {
                HasShadow = false,
                Margin = new Thickness(1, 4),
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 8,
                HeightRequest = 40,
                Padding = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.Fill
            };

            // The colours come only from this trigger pair, since the frame sets no background or
            // border itself; when IsExpanded matches neither trigger, the frame keeps its default
            // colours.
            var headerExpanded = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsExpanded"),
                Value = "true"
            };
            headerExpanded.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#FAA915") });
            headerExpanded.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.FromHex("#FFF9F0") });
            header.Triggers.Add(headerExpanded);

            var headerCollapsed = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsExpanded"),
                Value = "false"
            };
            headerCollapsed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#FFF9F0") });
            headerCollapsed.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.FromHex("#F3C963") });
            header.Triggers.Add(headerCollapsed);

            var headerContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // The page's own resources are checked first, then the application's; if neither has
            // the key, the application indexer throws, and the cast below fails if the value is
            // not a Color.
            object textColor;
            if (!Resources.TryGetValue("TextColor", out textColor))
                textColor = Application.Current.Resources["TextColor"];

            // A single line with tail truncation keeps long names inside the 40-unit header
            // height.
            var supplierLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = "RobotoBold",
                TextColor = (Color)textColor,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            supplierLabel.SetBinding(Label.TextProperty, "Supplier");
            headerContent.Children.Add(supplierLabel);

            var favIconFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(6, 6),
                CornerRadius = 12,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding the frame rather than the image hides the icon together with its padded
            // background.
            favIconFrame.SetBinding(VisualElement.IsVisibleProperty, "FavIconVisible");

            var favIcon = new Image();
            favIcon.SetBinding(Image.SourceProperty, "Favicon");
            var favTap = new TapGestureRecognizer();
            favTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddFavCmd");
            // The "." path passes the entry's own binding context, so the command receives the
            // supplier that was tapped.
            favTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            favIcon.GestureRecognizers.Add(favTap);
            IconTintColorEffect.SetTintColor(favIcon, Color.Red);
            favIconFrame.Content = favIcon;
            headerContent.Children.Add(favIconFrame);

            // EndAndExpand takes the leftover width, pushing the arrow to the right edge after the
            // name and icon.
            var arrow = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "downarrow"
            };

            var arrowExpanded = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsExpanded"),
                Value = "true"
            };
            // The image shows unrotated when expanded and is turned 270 degrees when collapsed.
            arrowExpanded.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0d });
            arrow.Triggers.Add(arrowExpanded);

            var arrowCollapsed = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsExpanded"),
                Value = "false"
            };
            arrowCollapsed.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 270d });
            arrow.Triggers.Add(arrowCollapsed);

            headerContent.Children.Add(arrow);

            header.Content = headerContent;
            expander.Header = header;
            // The expander creates its body from this template rather than from a fixed view.
            expander.ContentTemplate = CreateSearchItemTemplate();

            layout.Children.Add(expander);
            return layout;
        }
    }
}
