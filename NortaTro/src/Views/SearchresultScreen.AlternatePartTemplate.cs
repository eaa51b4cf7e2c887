/*
 * Builds a Xamarin.Forms data template that shows each bound item's ItemID as a small bold label
 * inside a rounded, gray-bordered frame, while the constructor only loads the page's XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using NortaTro.BOs;
using NortaTro.Common;
using Xamarin.Essentials;

namespace NortaTro.Views
{
    public partial class SearchresultScreen : ContentPage
    {
        public SearchresultScreen()
        {
            InitializeComponent();
        }

        private DataTemplate CreateAlternatePartTemplate()
        {
            // The factory runs once per rendered item, so every item gets its own label and frame.
            return new DataTemplate(() =>
            {
                var itemLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = "RobotoBold",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The binding path is the ItemID property name, so items lacking that property
                // show empty text.
                itemLabel.SetBinding(Label.TextProperty, nameof(RecommendedItems.ItemID));

                object textColor;
                // The page's own TextColor resource takes priority over the application-wide one;
                // if neither defines it, the label keeps its default color.
                if (Resources != null && Resources.TryGetValue("TextColor", out textColor))
                {
                    itemLabel.TextColor = (Color)textColor;
                }
                else if (Application.Current != null && Application.Current.Resources.TryGetValue("TextColor", out textColor))
                {
                    itemLabel.TextColor = (Color)textColor;
                }

                return new Frame
                {
                    CornerRadius = 13f,
                    HeightRequest = 20,
                    BorderColor = Color.Gray,
                    HasShadow = false,
                    Padding = new Thickness(20, 7),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Content = itemLabel
                };
            });
        }
    }
}
