using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchresultScreen : ContentPage
    {
        public SearchresultScreen()
        {
            InitializeComponent();
        }

        private object FindResource(string key)
        {
            // Looks in the page's own resources first, then the application's, so a page-level key
            // hides an app-level one with the same name. Returns null when neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateAlternatePartTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each call of the template factory builds a new label and frame, so every item
                // gets its own view.
                var partLabel = new Label
                {
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = "RobotoBold",
                    VerticalOptions = LayoutOptions.Center
                };
                partLabel.SetBinding(Label.TextProperty, nameof(RecommendedItems.ItemID));
                // The pattern check leaves the label's default color when the resource is missing
                // or is not a Color.
                if (FindResource("TextColor") is Color textColor)
                    partLabel.TextColor = textColor;

                // A height of 35 leaves 29 for the 12-point text after 3 of padding top and
                // bottom.
                return new Frame
                {
                    CornerRadius = 11f,
                    HeightRequest = 35d,
                    BorderColor = Color.Gray,
                    HasShadow = false,
                    Padding = new Thickness(20d, 3d),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = partLabel
                };
            });
        }

        private DataTemplate CreateTextLineTemplate()
        {
            return new DataTemplate(() =>
            {
                var lineLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    MaxLines = 1,
                    Padding = new Thickness(0d, 2d),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0d, 2d)
                };
                // Binds to the item itself, so the items are expected to be plain strings.
                lineLabel.SetBinding(Label.TextProperty, ".");
                // The style is applied after the inline settings. Any of the same properties that
                // it sets take the style's value.
                if (FindResource("NormalText") is Style normalText)
                    lineLabel.Style = normalText;
                return lineLabel;
            });
        }
    }
}
