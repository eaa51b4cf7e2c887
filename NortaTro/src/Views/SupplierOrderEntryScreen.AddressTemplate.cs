/*
 * Builds the row template for the supplier order screen's address list: each row is a tappable
 * vertical stack holding a centred, single-line address label and a thin separator line beneath
 * it. Tapping a row sends that row's item to the page's AddrDDTap command, and the label turns
 * light gray while the item's IsEnabled value is false.
 */
using Plugin.Fingerprint;
using Plugin.Media;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.ViewModels;
using Acr.UserDialogs;
using ZXing.Net.Mobile.Forms;
using ZXing;

namespace NortaTro.Views
{
    public partial class SupplierOrderEntryScreen : ContentPage
    {
        /// <summary>
        /// The lambda runs once for each row that is realized, so every row gets its own gesture,
        /// label, trigger and separator.
        /// </summary>
        private DataTemplate CreateAddressItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var tapGesture = new TapGestureRecognizer();
                // Each row's binding context is the address item, so the command is read from
                // the page's context instead; the row itself is passed as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddrDDTap", source: this));
                // The "." path binds to the row's whole binding context, so the command receives
                // the address item itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemLayout.GestureRecognizers.Add(tapGesture);

                var addressLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 14d,
                    FontFamily = "RobotoMedium",
                    Margin = new Thickness(0d, 8d),
                    HorizontalTextAlignment = TextAlignment.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.MiddleTruncation
                };
                // MiddleTruncation together with MaxLines 1 keeps both ends of a long address
                // visible on one line.
                addressLabel.SetBinding(Label.TextProperty, new Binding("Address"));

                object textColor;
                // Page resources are checked first, then application resources; if neither holds a
                // Color under this key, the label keeps its default text color.
                if (!Resources.TryGetValue("TextColor", out textColor))
                    Application.Current.Resources.TryGetValue("TextColor", out textColor);
                if (textColor is Color)
                    addressLabel.TextColor = (Color)textColor;

                // While the item's IsEnabled binding matches "false", this setter overrides the
                // resource color with light gray, and the color reverts when it stops matching.
                var disabledTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsEnabled"),
                    Value = "false"
                };
                disabledTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.LightGray });
                addressLabel.Triggers.Add(disabledTrigger);
                itemLayout.Children.Add(addressLabel);

                // This half-unit-high box sits under the label and acts as the divider between
                // rows.
                itemLayout.Children.Add(new BoxView
                {
                    HeightRequest = 0.5,
                    BackgroundColor = Color.FromRgb(170, 176, 190)
                });

                return itemLayout;
            });
        }
    }
}
