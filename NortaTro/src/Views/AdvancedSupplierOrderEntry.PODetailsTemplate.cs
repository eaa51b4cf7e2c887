/*
 * Builds, in code, the visual tree for one purchase-order details card and returns it as an
 * object. A bordered Frame holds a three-by-three Grid of caption and value labels. The value
 * labels bind, through the inherited BindingContext, to the PO_ID, ISA_WORK_ORDER_NO and
 * Vendor_Name properties. A framed icon beside the PO ID is tappable: its command binds to
 * POCopyToClipboardTapped on that same context, and its parameter is the PO ID label's displayed
 * text. Styles and the card's border colour are set by resource key, so those keys must be
 * supplied by the app's resources at runtime.
 */
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    public partial class AdvancedSupplierOrderEntry : ContentPage
    {
        private sealed partial class PODetailsItemTemplate
        {
            /// <summary>
            /// Each call creates a new set of controls and bindings and keeps no state between
            /// calls, so every item gets its own independent tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The three star columns split the width into equal thirds. The rows are fixed at
                // 20 units each, which is why the value labels use one line with tail truncation.
                // With RowSpacing 6 the content height is 3*20 + 2*6 = 72 units.
                var detailsGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 6,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = new GridLength(20) },
                        new RowDefinition { Height = new GridLength(20) },
                        new RowDefinition { Height = new GridLength(20) }
                    }
                };

                // PO ID row
                var poIdCaption = new Label
                {
                    Text = "PO ID",
                    Margin = new Thickness(3, 0, 0, 0),
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(poIdCaption, 0);
                Grid.SetRow(poIdCaption, 0);
                // The style is looked up by the key "MediumText" rather than assigned directly, so
                // it follows whatever resource holds that key when the page is shown.
                poIdCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumText");
                detailsGrid.Children.Add(poIdCaption);

                var poIdLabel = new Label
                {
                    StyleId = "POID",
                    Margin = new Thickness(3, 0, 0, 0),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // The binding path has no explicit source, so it reads PO_ID from whichever object
                // is this item's BindingContext.
                poIdLabel.SetBinding(Label.TextProperty, "PO_ID");
                Grid.SetRow(poIdLabel, 0);
                Grid.SetColumn(poIdLabel, 1);
                poIdLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
                detailsGrid.Children.Add(poIdLabel);

                // Copy to clipboard button
                var copyTapGesture = new TapGestureRecognizer();
                // The command is resolved against the item's BindingContext, so that object must
                // expose POCopyToClipboardTapped. If the binding finds nothing, the command stays
                // null and a tap does nothing.
                copyTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "POCopyToClipboardTapped");
                // The parameter is taken from the label's Text, which is itself bound to PO_ID, so
                // the command receives exactly what is displayed. poIdLabel must already exist
                // when this binding is made.
                copyTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Text", source: poIdLabel));

                var copyIcon = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = new FontImageSource
                    {
                        Glyph = "\uE14D",
                        FontFamily = "MaterialDesignIcons",
                        Size = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        Color = Color.Black
                    }
                };

                // The 8-unit padding around the icon makes this frame taller than one 20-unit row,
                // and the -4 top margin lifts it slightly to line up with the first row.
                var copyFrame = new Frame
                {
                    CornerRadius = 15,
                    HasShadow = true,
                    Padding = new Thickness(8),
                    BackgroundColor = Color.White,
                    Margin = new Thickness(0, -4, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = copyIcon
                };
                Grid.SetRow(copyFrame, 0);
                Grid.SetColumn(copyFrame, 2);
                // Spanning rows 0 and 1 gives the frame 20 + 6 + 20 = 46 units of height instead
                // of 20.
                Grid.SetRowSpan(copyFrame, 2);
                copyFrame.GestureRecognizers.Add(copyTapGesture);
                detailsGrid.Children.Add(copyFrame);

                // Work order row
                var workOrderCaption = new Label
                {
                    Text = "WorkOrder",
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(workOrderCaption, 0);
                Grid.SetRow(workOrderCaption, 1);
                workOrderCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumText");
                detailsGrid.Children.Add(workOrderCaption);

                var workOrderLabel = new Label
                {
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(workOrderLabel, 1);
                Grid.SetRow(workOrderLabel, 1);
                workOrderLabel.SetBinding(Label.TextProperty, "ISA_WORK_ORDER_NO");
                workOrderLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
                detailsGrid.Children.Add(workOrderLabel);

                // Vendor row
                var vendorCaption = new Label
                {
                    Text = "VendorName",
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(vendorCaption, 0);
                Grid.SetRow(vendorCaption, 2);
                vendorCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumText");
                detailsGrid.Children.Add(vendorCaption);

                var vendorLabel = new Label
                {
                    MaxLines = 1,
                    HorizontalOptions = LayoutOptions.Fill,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(vendorLabel, 1);
                Grid.SetRow(vendorLabel, 2);
                // No icon occupies row 2, so spanning two columns lets the vendor name use
                // two-thirds of the width before it is truncated.
                Grid.SetColumnSpan(vendorLabel, 2);
                vendorLabel.SetBinding(Label.TextProperty, "Vendor_Name");
                vendorLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalText");
                detailsGrid.Children.Add(vendorLabel);

                var cardFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 9,
                    Content = detailsGrid
                };
                // The border colour comes from the "SLGridItemBrdr" resource key, set in the same
                // way as the label styles.
                cardFrame.SetDynamicResource(Frame.BorderColorProperty, "SLGridItemBrdr");

                // The outer padding of 10 spaces neighbouring cards apart; the card frame is its
                // only child.
                var rootGrid = new Grid
                {
                    Padding = new Thickness(10)
                };
                rootGrid.Children.Add(cardFrame);

                return rootGrid;
            }
        }
    }
}
