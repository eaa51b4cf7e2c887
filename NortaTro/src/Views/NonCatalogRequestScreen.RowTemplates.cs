/*
 * Builds two kinds of list row views in code: a rounded pill that shows a file name next to a
 * tappable image wired to a removal command, and a centered "Desc" text above a thin divider line.
 * Each LoadDataTemplate call returns a new view tree whose bindings resolve against the row item
 * set as its BindingContext. The second template takes its text color from the owning screen's
 * resources first, then from the application's.
 */
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class NonCatalogRequestScreen : ContentPage
    {
        private sealed class FileNameTemplate
        {
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(12d, 0d),
                    CornerRadius = 20f,
                    BackgroundColor = new Color(0.9490196108818054, 0.9490196108818054, 0.9490196108818054, 1d)
                };

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };

                var fileNameLabel = new Label
                {
                    FontSize = 14d,
                    TextColor = new Color(0.43529412150382996, 0.43529412150382996, 0.43529412150382996, 1d),
                    FontFamily = "RobotoRegular",
                    VerticalOptions = LayoutOptions.Center
                };
                // The text comes from the row item's FileName property.
                fileNameLabel.SetBinding(Label.TextProperty, new Binding("FileName"));
                layout.Children.Add(fileNameLabel);

                // The image is rotated 45 degrees and serves as the tap target for the removal
                // command.
                var removeImage = new Image
                {
                    Source = ImageSource.FromFile("plus"),
                    Rotation = 45d,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 45d,
                    WidthRequest = 30d
                };

                var removeTap = new TapGestureRecognizer();
                // The command is read from the row item itself, so the item must expose
                // DelFileCmd; if it doesn't, the binding leaves the command null and taps do
                // nothing.
                removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DelFileCmd"));
                // The "." path passes the whole row item as the parameter, so the command knows
                // which entry was tapped.
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                removeImage.GestureRecognizers.Add(removeTap);
                layout.Children.Add(removeImage);

                frame.Content = layout;
                return frame;
            }
        }

        private sealed class UomTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// Set this before LoadDataTemplate runs if colors from the screen's own resources
            /// should apply; while it is null, lookups go straight to the application.
            /// </summary>
            internal NonCatalogRequestScreen root;

            public UomTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    Spacing = 0d
                };

                var descriptionLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Desc"));
                // The color is resolved once when the row is built, so later changes to the
                // resource do not reach rows that already exist.
                descriptionLabel.TextColor = FindColor("TextColor");
                descriptionLabel.FontSize = 14d;
                descriptionLabel.FontFamily = "RobotoMedium";
                descriptionLabel.Margin = new Thickness(0d, 12d);
                layout.Children.Add(descriptionLabel);

                var divider = new BoxView
                {
                    HeightRequest = 0.5d,
                    BackgroundColor = new Color(0.6666666865348816, 0.6901960968971252, 0.7450980544090271, 1d)
                };
                layout.Children.Add(divider);

                return layout;
            }

            /// <summary>
            /// Lookup order is screen resources, then application resources, then Color.Default. A
            /// key found holding a non-Color value makes the cast throw instead of falling through.
            /// </summary>
            private Color FindColor(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return (Color)value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return (Color)value;
                return Color.Default;
            }
        }
    }
}
