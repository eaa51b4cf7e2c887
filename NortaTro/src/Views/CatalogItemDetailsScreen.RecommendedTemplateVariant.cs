/*
 * Defines the screen's constructor and a factory for the template that draws each recommended item
 * as a fixed-width card. Each card forwards taps to a command found on the item itself, shows a
 * framed image, a part number and a two-line description. The description colour comes from a
 * "Grey" resource, looked up on the page first and then on the application.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogItemDetailsScreen
    {
        public CatalogItemDetailsScreen()
        {
            // Builds the page from its XAML, including any page-level resources that the Grey
            // lookup below reads.
            this.InitializeComponent();
        }

        // Card shown for each recommended item: image, part number and short description.
        private DataTemplate CreateRecommendedItemTemplate()
        {
            // The factory runs once per displayed item, so each card gets its own controls whose
            // bindings resolve against that item.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    WidthRequest = 160d
                };

                var tapGesture = new TapGestureRecognizer();
                // The path resolves against the item, so each item object must expose this
                // command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "GoToCatItemViewCmd");
                // Path "." passes the whole item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemLayout.GestureRecognizers.Add(tapGesture);

                var itemImage = new Image
                {
                    Aspect = Aspect.AspectFit
                };
                itemImage.SetBinding(Image.SourceProperty, "ImgURL");

                var imageFrame = new Frame
                {
                    BorderColor = Color.LightGray,
                    CornerRadius = 16f,
                    IsClippedToBounds = true,
                    HasShadow = false,
                    HeightRequest = 80d,
                    Content = itemImage
                };
                itemLayout.Children.Add(imageFrame);

                var partNumLabel = new Label
                {
                    FontFamily = "RobotoMedium",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.Black
                };
                partNumLabel.SetBinding(Label.TextProperty, "MfgPartNum");
                itemLayout.Children.Add(partNumLabel);

                var shortDescLabel = new Label
                {
                    FontFamily = "RobotoRegular",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                shortDescLabel.SetBinding(Label.TextProperty, "ShortDesc");

                object grey;
                // Page resources win; if neither the page nor the application defines "Grey", grey
                // stays null.
                if (!Resources.TryGetValue("Grey", out grey))
                {
                    Application.Current?.Resources.TryGetValue("Grey", out grey);
                }
                // A missing or non-Color value leaves the label's default text colour.
                if (grey is Color greyColor)
                {
                    shortDescLabel.TextColor = greyColor;
                }
                itemLayout.Children.Add(shortDescLabel);

                return itemLayout;
            });
        }
    }
}
