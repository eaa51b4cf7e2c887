/*
 * Builds, in code, the view for one cart line on the non-catalog entry page: a framed stack
 * holding the item number with a delete button, the description, detail rows, a quantity stepper,
 * the unit of measure, an attachments strip and a priority toggle. Plain values bind to properties
 * of the line item itself. Taps bind their commands against the BindingContext of the page element
 * named "CartItemsList" and pass the line item as the parameter. The `root` field must be set
 * before `LoadDataTemplate` runs, because every tap binding looks up that element through it. The
 * small static helpers keep captions, values and rows styled the same way.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class SourceNonCatEntryScreen : ContentPage
    {
        private sealed partial class CartLineTemplate
        {
            /// <summary>
            /// Page that owns the template; `CreateTap` searches its name scope for the list
            /// element, and it is handed on unchanged to each nested `AttachmentTemplate`.
            /// </summary>
            internal SourceNonCatEntryScreen root;

            /// <summary>
            /// Each call returns a new, independent tree rooted at the outer frame, with its own
            /// name scope, so it can serve as a `DataTemplate` factory that runs once per cart
            /// line.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Built first so it can be registered in the frame's name scope below before it is
                // placed between the two stepper buttons.
                var qtyLabel = new Label
                {
                    StyleId = "txtlnQty",
                    WidthRequest = 50,
                    FontFamily = "RobotoRegular",
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    TextColor = (Color)FindResource("CartLNQtyTextColor"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Shows the line's quantity, which changes through the increment and decrement
                // commands rather than through typing.
                qtyLabel.SetBinding(Label.TextProperty, new Binding("CartTableQTY", BindingMode.TwoWay));

                var lineFrame = new Frame
                {
                    BorderColor = (Color)FindResource("CartLineBorderColor"),
                    BackgroundColor = Color.FromRgb(248, 248, 248),
                    HasShadow = false
                };
                // A fresh scope per generated line means each instance's "txtlnQty" resolves to
                // its own label, so the same name can repeat across rows without clashing.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(lineFrame, nameScope);
                nameScope.RegisterName("txtlnQty", qtyLabel);

                var content = new StackLayout { Padding = new Thickness(2) };

                // Item number and delete button
                var itemIdLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5),
                    TextColor = (Color)FindResource("DarkGrey"),
                    FontFamily = "RobotoMedium",
                    FontSize = 18
                };
                // A string path creates a default-mode binding against the cart item.
                itemIdLabel.SetBinding(Label.TextProperty, "ItemID");

                // `OnIdiom` picks 36 on phones and 46 on tablets for both sides, so the 23 corner
                // radius is exactly half the tablet size and makes the button a circle there.
                var deleteFrame = new Frame
                {
                    HeightRequest = new OnIdiom<double> { Phone = 36, Tablet = 46 },
                    Margin = new Thickness(0, -3, 0, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = new OnIdiom<double> { Phone = 36, Tablet = 46 },
                    HasShadow = true,
                    CornerRadius = 23f,
                    Padding = new Thickness(4),
                    BackgroundColor = Color.FromRgb(255, 239, 239)
                };
                // Tapping the circle sends the list's delete command with this line's item as the
                // parameter.
                deleteFrame.GestureRecognizers.Add(CreateTap("BindingContext.DeleteItemCommand"));
                deleteFrame.Content = new Image
                {
                    Source = "trash",
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(10)
                };

                var headerRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(5)
                };
                headerRow.Children.Add(itemIdLabel);
                headerRow.Children.Add(deleteFrame);
                content.Children.Add(headerRow);

                // Description
                var descriptionLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(13, 0, 0, 12),
                    TextColor = (Color)FindResource("Grey"),
                    FontFamily = "RobotoMedium",
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 17
                };
                descriptionLabel.SetBinding(Label.TextProperty, "ItemDesc");
                content.Children.Add(descriptionLabel);

                // Each detail row pairs a fixed caption with a value label bound to one property
                // of the item.
                content.Children.Add(CreateDetailRow("Manufacturer part #: ", CreateValueLabel("MfgPartNo")));
                content.Children.Add(CreateDetailRow("Manufacturer name: ", CreateValueLabel("MfgName")));
                content.Children.Add(CreateDetailRow("Recommended Supplier: ", CreateValueLabel("RcmdSupplierName")));

                // Unlike the other value labels, the supplier part number gets a small margin and
                // tail truncation so a long code is cut off at the end of the row.
                var supplierPartLabel = CreateValueLabel("SupplierPartNo");
                supplierPartLabel.Margin = new Thickness(2);
                supplierPartLabel.LineBreakMode = LineBreakMode.TailTruncation;
                content.Children.Add(CreateDetailRow("Supplier Part #: ", supplierPartLabel));

                // Quantity
                var qtyRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(13, 0, 0, 8)
                };
                // The caption is centred vertically so it lines up with the 40-high quantity frame
                // next to it.
                var qtyCaption = CreateCaptionLabel("Qty: ");
                qtyCaption.VerticalOptions = LayoutOptions.CenterAndExpand;
                qtyRow.Children.Add(qtyCaption);

                var qtyFrame = new Frame
                {
                    BorderColor = (Color)FindResource("SLQtyBorder"),
                    HeightRequest = 40,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HasShadow = false
                };
                Grid.SetRow(qtyFrame, 4);
                Grid.SetColumn(qtyFrame, 1);

                var qtyStepper = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Order matters for the stepper: minus on the left, the shared quantity label in
                // the middle, plus on the right, each button firing its own command.
                qtyStepper.Children.Add(CreateQtyButton("DecreaseQtyBtn", LayoutOptions.Start, "BindingContext.DecrementQtyCmd", "minus"));
                qtyStepper.Children.Add(qtyLabel);
                qtyStepper.Children.Add(CreateQtyButton("IncreaseQtyBtn", LayoutOptions.End, "BindingContext.IncrementQtyCmd", "plus"));
                qtyFrame.Content = qtyStepper;
                qtyRow.Children.Add(qtyFrame);
                content.Children.Add(qtyRow);

                // Unit of measure
                var uomRow = CreateDetailRow("UOM: ", CreateValueLabel("UOM"));
                uomRow.Margin = new Thickness(12, 0, 0, 8);
                content.Children.Add(uomRow);

                // Attachments, hidden when there are none
                var attachmentsStyle = new Style(typeof(Grid));
                // The style's default setter makes the grid visible; this trigger overrides it to
                // hidden when the bound count equals "0". With no files the whole attachments row
                // disappears, and with two files it shows.
                var noAttachmentsTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Filepaths.Count"),
                    Value = "0"
                };
                noAttachmentsTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                attachmentsStyle.Triggers.Add(noAttachmentsTrigger);
                attachmentsStyle.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });

                // Column 0 sizes to the caption and column 1 takes the remaining width for the
                // scrolling list.
                var attachmentsGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Margin = new Thickness(13, 0, 0, 4),
                    Style = attachmentsStyle
                };

                var attachmentCaption = new Label
                {
                    Text = "Attachment: ",
                    TextColor = (Color)FindResource("TextColor"),
                    FontFamily = "RobotoMedium",
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(attachmentCaption, 0);
                attachmentsGrid.Children.Add(attachmentCaption);

                // A horizontal list, 40 high with no scroll bar, with one templated cell per entry
                // in `Filepaths`.
                var attachmentsList = new CollectionView
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                    HeightRequest = 40,
                    ItemsLayout = LinearItemsLayout.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    ItemTemplate = new DataTemplate(new AttachmentTemplate { root = root }.LoadDataTemplate)
                };
                Grid.SetColumn(attachmentsList, 1);
                attachmentsList.SetBinding(ItemsView.ItemsSourceProperty, "Filepaths");
                attachmentsGrid.Children.Add(attachmentsList);
                content.Children.Add(attachmentsGrid);

                // Priority toggle
                var priorityRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 12,
                    Margin = new Thickness(26, 0, 0, 0)
                };
                Grid.SetRow(priorityRow, 3);
                Grid.SetColumn(priorityRow, 1);
                // The whole row, both label and icon, is a single tap target for the item's
                // priority command.
                priorityRow.GestureRecognizers.Add(CreateTap("BindingContext.ItemPriortiyCmd"));

                var priorityLabel = new Label
                {
                    Text = "Is this priority?",
                    FontFamily = "RobotoMedium",
                    Style = (Style)FindResource("MediumText"),
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    AutomationId = "TruckStockCheckBox",
                    Margin = Device.RuntimePlatform == Device.iOS
                        ? new Thickness(-14, 0, 0, 0)
                        : Device.RuntimePlatform == Device.Android ? new Thickness(-23, 0, 0, 0) : default(Thickness)
                };
                priorityRow.Children.Add(priorityLabel);

                // Shows the default glyph; the trigger below replaces the whole image source while
                // the line is marked as priority.
                var priorityImage = new Image
                {
                    HeightRequest = 22,
                    WidthRequest = 22,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = Device.RuntimePlatform == Device.iOS
                        ? new Thickness(0)
                        : Device.RuntimePlatform == Device.Android ? new Thickness(10, 0, 0, 0) : default(Thickness),
                    Source = new FontImageSource
                    {
                        Glyph = "\uE835",
                        FontFamily = "MaterialDesignIcons",
                        Color = (Color)FindResource("DarkYellow")
                    }
                };
                // The bound value is compared with the string "true". When the trigger stops
                // matching, the image goes back to the source set above.
                var priorityTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsPriority"),
                    Value = "true"
                };
                priorityTrigger.Setters.Add(new Setter
                {
                    Property = Image.SourceProperty,
                    Value = new FontImageSource
                    {
                        Glyph = "\uE834",
                        FontFamily = "MaterialDesignIcons",
                        Color = (Color)FindResource("DarkYellow")
                    }
                });
                priorityImage.Triggers.Add(priorityTrigger);
                priorityRow.Children.Add(priorityImage);
                content.Children.Add(priorityRow);

                // The frame returned here is the root element of the generated line.
                lineFrame.Content = content;
                return lineFrame;
            }

            /// <summary>
            /// Looks up the key in the application-wide resource dictionary, so
            /// `Application.Current` must exist. A missing key leaves the out value null, and that
            /// null is what gets returned.
            /// </summary>
            private static object FindResource(string key)
            {
                Application.Current.Resources.TryGetValue(key, out object value);
                return value;
            }

            /// <summary>
            /// Two bindings with different sources: the command path is resolved against the
            /// element named "CartItemsList" found through `root`, while the "." parameter binding
            /// uses the tapped element's own context, the cart line item.
            /// </summary>
            private TapGestureRecognizer CreateTap(string commandPath)
            {
                var tap = new TapGestureRecognizer();
                // `root.FindByName` runs at build time, so a null `root` fails here on the first
                // tap created, the delete button.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.FindByName("CartItemsList")));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Fixed caption text in the shared caption colour, font and 16-point size, used for
            /// every "Name: " prefix.
            /// </summary>
            private static Label CreateCaptionLabel(string text)
            {
                return new Label
                {
                    Text = text,
                    TextColor = (Color)FindResource("TextColor"),
                    FontFamily = "RobotoMedium",
                    FontSize = 16
                };
            }

            /// <summary>
            /// Same font and size as captions but grey, with its text bound to the given property
            /// path of the line item.
            /// </summary>
            private static Label CreateValueLabel(string path)
            {
                var label = new Label
                {
                    TextColor = (Color)FindResource("Grey"),
                    FontFamily = "RobotoMedium",
                    FontSize = 16
                };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            /// <summary>
            /// Lays out caption then value side by side with the standard left indent of 13.
            /// Callers can change the margin afterwards, as the UOM row does.
            /// </summary>
            private static StackLayout CreateDetailRow(string caption, Label valueLabel)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(13, 0, 0, 8)
                };
                row.Children.Add(CreateCaptionLabel(caption));
                row.Children.Add(valueLabel);
                return row;
            }

            /// <summary>
            /// A 25-wide stack serves as the hit area, so a tap anywhere in that strip fires the
            /// command, not just on the 10-wide icon inside it.
            /// </summary>
            private StackLayout CreateQtyButton(string automationId, LayoutOptions horizontalOptions, string commandPath, string icon)
            {
                var button = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 25,
                    HorizontalOptions = horizontalOptions,
                    AutomationId = automationId
                };
                // Reuses the shared tap wiring, so the button sends the list-level command with
                // this line's item as the parameter.
                button.GestureRecognizers.Add(CreateTap(commandPath));
                button.Children.Add(new Image
                {
                    Source = icon,
                    WidthRequest = 10,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                return button;
            }
        }
    }
}
