
/*
 * Builds, in code, the visual tree for one store row of the shopping cart screen: a tappable grid
 * holding a colored avatar badge, a bordered frame and the store address, followed by a thin
 * divider. Bindings on the row resolve against the row's own StoreList item, while the tap command
 * is taken from a named element found through the objects held in parentValues. Both named
 * elements and resources are looked up by walking parentValues in array order, so that field must
 * be filled before LoadDataTemplate runs.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Controls;
using NortaTro.Converter;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        private sealed partial class QuavarixStoreRowTemplate
        {
            /// <summary>
            /// Objects searched by FindReference and FindResource in array order, where the first
            /// match wins. If this is null, both lookups throw, since each iterates it directly.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Zero spacing keeps the divider added at the end flush against the grid, so rows
                // stack without gaps.
                var stackLayout = new StackLayout
                {
                    Spacing = 0.0
                };

                // The Auto column sizes to the avatar and frame that share it, and the star column
                // gives the address label all remaining width.
                var grid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Padding = new Thickness(8.0, 0.0)
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The tap runs the command on the BindingContext of the element named
                // "QuavarixDDList", not on the row's own store item, and passes the row's
                // StoreAddress as the parameter. If no ancestor name scope holds that name, the
                // source is null and the tap does nothing.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: FindReference("QuavarixDDList")));
                // The label below binds the same StoreAddress, so the command receives exactly the
                // text the row shows.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(StoreList.StoreAddress)));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var avatarView = new AvatarView
                {
                    Text = "A",
                    Size = 10.0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(avatarView, 0);

                // Four DataTriggers recolor the badge by the exact string value of IsAllAvailable.
                // A value matching none of them leaves the AvatarView's default colors, because a
                // trigger applies its setters only while its condition holds.
                var allAvailableTrigger = new DataTrigger(typeof(AvatarView))
                {
                    Binding = new Binding("IsAllAvailable"),
                    Value = "yes"
                };
                allAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = Color.Green });
                allAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.TextColorProperty, Value = Color.Green });
                allAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.BorderColorProperty, Value = Color.Green });
                avatarView.Triggers.Add(allAvailableTrigger);

                var partialTrigger = new DataTrigger(typeof(AvatarView))
                {
                    Binding = new Binding("IsAllAvailable"),
                    Value = "partial"
                };
                // Each FindResource call repeats the full walk over parentValues. The result is
                // used uncast, so the setter receives whatever object the resource holds.
                partialTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = FindResource("DarkYellow") });
                partialTrigger.Setters.Add(new Setter { Property = AvatarView.TextColorProperty, Value = FindResource("DarkYellow") });
                partialTrigger.Setters.Add(new Setter { Property = AvatarView.BorderColorProperty, Value = FindResource("DarkYellow") });
                avatarView.Triggers.Add(partialTrigger);

                var notAvailableTrigger = new DataTrigger(typeof(AvatarView))
                {
                    Binding = new Binding("IsAllAvailable"),
                    Value = "Quavarixno"
                };
                notAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = Color.Red });
                notAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.TextColorProperty, Value = Color.Red });
                notAvailableTrigger.Setters.Add(new Setter { Property = AvatarView.BorderColorProperty, Value = Color.Red });
                avatarView.Triggers.Add(notAvailableTrigger);

                var otherSuppliersTrigger = new DataTrigger(typeof(AvatarView))
                {
                    Binding = new Binding("IsAllAvailable"),
                    Value = "OtherSuppliersno"
                };
                // Unlike the other three triggers, this one paints fill and text white but sets a
                // black border, so the badge shows only as an outline.
                otherSuppliersTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = Color.White });
                otherSuppliersTrigger.Setters.Add(new Setter { Property = AvatarView.TextColorProperty, Value = Color.White });
                otherSuppliersTrigger.Setters.Add(new Setter { Property = AvatarView.BorderColorProperty, Value = Color.Black });
                avatarView.Triggers.Add(otherSuppliersTrigger);

                grid.Children.Add(avatarView);

                var frame = new Frame
                {
                    Padding = new Thickness(6.0),
                    HasShadow = false,
                    CornerRadius = 6f,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BorderColor = Color.Black,
                    Margin = new Thickness(0.0, 8.0, 0.0, 0.0)
                };
                // Visibility follows the item's OtherSuppliersVisibility. The frame shares column
                // 0 with the avatar and, being added later, is drawn over it.
                frame.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(StoreList.OtherSuppliersVisibility)));
                Grid.SetColumn(frame, 0);
                grid.Children.Add(frame);

                // TextColor is unboxed with a cast, so a TextColor resource that is not a Color
                // throws InvalidCastException while the row is built.
                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("TextColor"),
                    FontSize = 14.0,
                    FontFamily = "RobotoMedium",
                    Padding = new Thickness(12.0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, new Binding(nameof(StoreList.StoreAddress)));
                Grid.SetColumn(label, 1);
                grid.Children.Add(label);

                stackLayout.Children.Add(grid);

                // A half-unit-high bar drawn under the grid as the row divider. The Grey resource
                // is cast to Color the same way as TextColor.
                var boxView = new BoxView
                {
                    BackgroundColor = (Color)FindResource("Grey"),
                    HeightRequest = 0.5
                };
                stackLayout.Children.Add(boxView);

                // A fresh tree is built on every call, so each row gets its own grid, triggers and
                // gesture recognizer.
                return stackLayout;
            }

            private object FindReference(string name)
            {
                // Returns the first match in any object's name scope. Objects that aren't
                // BindableObjects, or that carry no name scope, are skipped.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable
                        && NameScope.GetNameScope(bindable) is INameScope scope
                        && scope.FindByName(name) is object found)
                    {
                        return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Resolves a resource the way a XAML StaticResource would: the nearest ancestor whose
            /// Resources hold the key wins.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element
                        && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // When no object in parentValues holds the key, application-wide resources are the
                // fallback. This indexer throws KeyNotFoundException for a missing key rather than
                // returning null.
                return Application.Current.Resources[key];
            }
        }
    }
}
