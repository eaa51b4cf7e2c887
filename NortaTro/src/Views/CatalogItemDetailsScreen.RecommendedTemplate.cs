/*
 * Builds the card template for a horizontal list of recommended catalog items: each card is a
 * 160-wide vertical stack of a rounded, framed image, a part-number label and a grey
 * manufacturer-name label. Every binding is resolved against the card's item, and tapping anywhere
 * on the card runs that item's navigation command.
 */
using NortaTro.BOs;
using NortaTro.ViewModels;
using Xamarin.Forms;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen : ContentPage
    {
        private DataTemplate CreateRecommendedItemTemplate()
        {
            // The factory lambda runs once per displayed item, so each card gets its own fresh set
            // of views and gesture recognizer.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    WidthRequest = 160
                };

                var itemTap = new TapGestureRecognizer();
                itemTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(RecommendedItems.GoToCatItemViewCmd));
                // The "." path binds the parameter to the whole bound item, so the command
                // receives the tapped recommendation itself.
                itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemLayout.GestureRecognizers.Add(itemTap);

                var itemImage = new Image
                {
                    Aspect = Aspect.AspectFit
                };
                itemImage.SetBinding(Image.SourceProperty, nameof(RecommendedItems.ImgURL));

                // Clipping to bounds makes the image follow the 16-unit rounded corners, and the
                // fixed 80 height keeps every card's image row the same size.
                var imageFrame = new Frame
                {
                    BorderColor = Color.LightGray,
                    CornerRadius = 16,
                    IsClippedToBounds = true,
                    HasShadow = false,
                    HeightRequest = 80,
                    Content = itemImage
                };
                itemLayout.Children.Add(imageFrame);

                var partNumLabel = new Label
                {
                    FontFamily = "RobotoMedium",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.Black
                };
                partNumLabel.SetBinding(Label.TextProperty, nameof(RecommendedItems.MfgPartNum));
                itemLayout.Children.Add(partNumLabel);

                object greyColor;
                // The page's own resources are checked first, and the application-wide dictionary
                // only when the page has no "Grey" entry.
                if (!Resources.TryGetValue("Grey", out greyColor))
                {
                    Application.Current.Resources.TryGetValue("Grey", out greyColor);
                }

                var mfgNameLabel = new Label
                {
                    FontFamily = "RobotoRegular",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = (Color)greyColor,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                mfgNameLabel.SetBinding(Label.TextProperty, nameof(RecommendedItems.MfgName));
                itemLayout.Children.Add(mfgNameLabel);

                return itemLayout;
            });
        }
    }
}
