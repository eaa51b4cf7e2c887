/*
 * Builds the shell's footer in code: a thin gray divider, then a row with a tappable scan entry
 * and an info icon, then a row with a tappable launch entry. Each tap command, and the info icon's
 * color, binds to a property of the shell's own BindingContext, so they only resolve once that
 * context is set. Label text comes from Translate bindings, and both labels share the MediumText
 * resource style. The gap between icon and label in the two entries depends on the runtime
 * platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Views;

namespace NortaTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        /// <summary>
        /// A new view tree is built on each call, and nothing is cached.
        /// </summary>
        View LoadFooterTemplate()
        {
            var footer = new StackLayout
            {
                Padding = new Thickness(15, 12, 15, 0),
                Spacing = 10
            };

            footer.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Color = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            });

            var scanRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 12,
                Margin = new Thickness(0, 0, 0, 8),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var scanButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = PlatformSpacing()
            };
            var scanTap = new TapGestureRecognizer();
            // With source set to the shell, the path "BindingContext.OpenQRScanercmd" follows
            // whatever object is the shell's BindingContext, even if it changes later, rather than
            // the footer's inherited context.
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenQRScanercmd", source: this));
            // The recognizer sits on the whole horizontal stack, so a tap on the icon or the label
            // area runs the command.
            scanButton.GestureRecognizers.Add(scanTap);
            scanButton.Children.Add(new Image
            {
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = new FontImageSource
                {
                    Glyph = "\uF206",
                    FontFamily = "MaterialDesignIcons",
                    Color = Color.Black
                }
            });
            var scanLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            scanLabel.SetBinding(Label.TextProperty, Translate("ScanQRCode"));
            scanLabel.Style = MediumTextStyle();
            scanButton.Children.Add(scanLabel);
            scanRow.Children.Add(scanButton);

            var infoGlyph = new FontImageSource
            {
                Glyph = "\uE88E",
                FontFamily = "MaterialDesignIcons"
            };
            // The color is not fixed here: it comes from InfoIconColor, so the bound object can
            // change it at runtime.
            infoGlyph.SetBinding(FontImageSource.ColorProperty, new Binding("BindingContext.InfoIconColor", source: this));
            // The glyph size of 25 lines up with the 25 by 25 launch icon below.
            infoGlyph.Size = 25;
            var infoIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = infoGlyph
            };
            var infoTap = new TapGestureRecognizer();
            infoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.InfoIconcmd", source: this));
            infoIcon.GestureRecognizers.Add(infoTap);
            scanRow.Children.Add(infoIcon);
            footer.Children.Add(scanRow);

            var launchRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = PlatformSpacing()
            };
            // One tap is already the default, so this setting only makes the requirement explicit.
            var launchTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            launchTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenZenrilinMMCmd", source: this));
            launchRow.GestureRecognizers.Add(launchTap);
            launchRow.Children.Add(new Image
            {
                Source = "ZenrilinMMIcon",
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            });
            var launchLabel = new Label();
            launchLabel.SetBinding(Label.TextProperty, Translate("LaunchZenrilinMMApp"));
            launchLabel.Style = MediumTextStyle();
            launchLabel.VerticalOptions = LayoutOptions.Center;
            launchRow.Children.Add(launchLabel);
            footer.Children.Add(launchRow);

            return footer;
        }

        /// <summary>
        /// Android returns 30 and iOS returns 15. Any other platform returns 0, so its icons sit
        /// flush against their labels.
        /// </summary>
        static double PlatformSpacing()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return 30;
                case Device.iOS:
                    return 15;
                default:
                    return 0;
            }
        }

        static Style MediumTextStyle()
        {
            // The lookup throws if the application resources lack a "MediumText" entry or if that
            // entry is not a Style.
            return (Style)Application.Current.Resources["MediumText"];
        }
    }
}
