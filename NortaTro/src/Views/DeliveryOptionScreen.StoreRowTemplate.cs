using System.Collections.Generic;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NortaTro.Views {
    public partial class DeliveryOptionScreen : ContentPage {
        private sealed partial class StoreRowTemplate {
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                var layout = new StackLayout { Spacing = 0 };

                var grid = new Grid {
                    Padding = new Thickness(8, 0),
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: FindByName("QuavarixDDList")));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StoreAddress");
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var avatarView = new AvatarView {
                    Text = "A",
                    Size = 10,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(avatarView, 0);
                avatarView.Triggers.Add(CreateAvailabilityTrigger("yes", Color.Green, Color.Green, Color.Green));
                avatarView.Triggers.Add(CreateAvailabilityTrigger("partial", FindResource("DarkYellow"), FindResource("DarkYellow"), FindResource("DarkYellow")));
                avatarView.Triggers.Add(CreateAvailabilityTrigger("Quavarixno", Color.Red, Color.Red, Color.Red));
                avatarView.Triggers.Add(CreateAvailabilityTrigger("OtherSuppliersno", Color.White, Color.White, Color.Black));
                grid.Children.Add(avatarView);

                var frame = new Frame {
                    Padding = new Thickness(6),
                    HasShadow = false,
                    CornerRadius = 6,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BorderColor = Color.Black,
                    Margin = new Thickness(0, 8, 0, 0)
                };
                frame.SetBinding(VisualElement.IsVisibleProperty, "OtherSuppliersVisibility");
                Grid.SetColumn(frame, 0);
                grid.Children.Add(frame);

                var label = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("TextColor"),
                    FontSize = 14,
                    FontFamily = "RobotoMedium",
                    Padding = new Thickness(12),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, "StoreAddress");
                Grid.SetColumn(label, 1);
                grid.Children.Add(label);

                layout.Children.Add(grid);

                var separator = new BoxView {
                    BackgroundColor = (Color)FindResource("Grey"),
                    HeightRequest = 0.5
                };
                layout.Children.Add(separator);

                return layout;
            }

            private static DataTrigger CreateAvailabilityTrigger(string value, object color, object textColor, object borderColor) {
                var trigger = new DataTrigger(typeof(AvatarView)) {
                    Binding = new Binding("IsAllAvailable"),
                    Value = value
                };
                trigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = color });
                trigger.Setters.Add(new Setter { Property = AvatarView.TextColorProperty, Value = textColor });
                trigger.Setters.Add(new Setter { Property = AvatarView.BorderColorProperty, Value = borderColor });
                return trigger;
            }

            private object FindByName(string name) {
                foreach (var parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
