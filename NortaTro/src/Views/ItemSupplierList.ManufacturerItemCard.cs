/*
 * Builds, in code rather than XAML, the card shown for each item in a supplier list, and handles
 * taps that open a manufacturer page for a part number. CreateSupplierItemTemplate wraps
 * CreateSupplierItemView in a DataTemplate. Each card is a two-column grid of caption and value
 * rows, bound to properties of the item's binding context, followed by a quantity picker, an
 * action button and an error line. Data triggers switch text, colors and commands as bound flags
 * change. Small static helpers position labels, build triggers and translation bindings, and look
 * up page or application resources.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.WS;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSupplierList : ContentPage
    {
        public ItemSupplierList (string MFGPartNumber, bool ShowSearchQuantity = false)
        {
            // Builds a Header for the part number and starts LoadInventory without awaiting it.
            // Only exceptions raised before the task first yields reach this catch and
            // Repository.ExceptionLog; later failures stay inside the discarded task.
            try {

                Header head = new Header(MFGPartNumber,false);
                _ = head.LoadInventory();

            } catch (Exception ex) {
                Repository.ExceptionLog(ex);
            }

        }

        private async void lblmanufatariNumber_Tapped(object sender, EventArgs e)
        {
            try
            {
                
                // The tapped label's own text is used as the part number, and its binding context
                // is cast with 'as', so obj is null when the context is not a SearchListBO.
                string strpartNo = ((Label)sender).Text;
                SearchListBO obj = ((Label)sender).BindingContext as SearchListBO;
                Repository.SendScreenAnalytics("Item card view for "+ obj.MfgName);
                // The Manufacturer page receives the part number and manufacturer name, and its
                // WName property is set to the item's warehouse name.
                if (obj != null)
                    await Navigation.PushAsync(new Views.Manufacturer(strpartNo, obj.MfgName) { WName = obj.WarehouseName });
            } 
            catch 
            {
               
            }
        }

        private DataTemplate CreateSupplierItemTemplate()
        {
            // The DataTemplate calls the factory once per displayed item, so each item gets its
            // own grid and its own set of bindings and triggers.
            return new DataTemplate(CreateSupplierItemView);
        }

        private View CreateSupplierItemView()
        {
            // Column 0 sizes to the widest caption and column 1 takes the remaining width. Rows 0
            // to 7 hold caption/value pairs, row 8 the quantity and button bar, and row 9 the
            // error message.
            Grid grid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 12),
                Margin = new Thickness(2, 16),
                RowSpacing = 12,
                ColumnSpacing = 24
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < 10; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Item ID
            Label itemIdCaption = CreateItemLabel(0, 0);
            // The caption text comes from a translation binding rather than a literal, unlike most
            // captions below.
            itemIdCaption.SetBinding(Label.TextProperty, Translate("ItemID"));
            itemIdCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(itemIdCaption);

            StackLayout partNumberLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Only the column is set; the row stays at the default 0, which puts the part number
            // beside the Item ID caption.
            Grid.SetColumn(partNumberLayout, 1);

            Label partNumber = new Label { FontSize = SmallFont(typeof(Label)) };
            partNumber.SetBinding(Label.TextProperty, "MFGPartNumber");
            partNumberLayout.Children.Add(partNumber);

            // The default badge is a red "W"; the triggers below replace its letter and color for
            // truck-stock and crib items.
            AvatarView warehouseAvatar = new AvatarView
            {
                Text = "W",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Size = 20,
                FontFamily = "RobotoBold",
                Color = Color.FromHex("#F44336"),
                Margin = new Thickness(0, 0, 2, 0)
            };
            warehouseAvatar.SetBinding(VisualElement.IsVisibleProperty, "WarehouseLogoVisible");
            // A DataTrigger matches when the bound value equals the given value, so IsTruckStock
            // true shows a green "T" and IsCrib true shows a blue "C". When neither matches, the
            // setters are removed and the "W" default returns.
            warehouseAvatar.Triggers.Add(CreateDataTrigger(typeof(AvatarView), "IsTruckStock", "true",
                new Setter { Property = AvatarView.TextProperty, Value = "T" },
                new Setter { Property = AvatarView.ColorProperty, Value = Color.Green }));
            warehouseAvatar.Triggers.Add(CreateDataTrigger(typeof(AvatarView), "IsCrib", "true",
                new Setter { Property = AvatarView.TextProperty, Value = "C" },
                new Setter { Property = AvatarView.ColorProperty, Value = Color.DodgerBlue }));
            partNumberLayout.Children.Add(warehouseAvatar);
            grid.Children.Add(partNumberLayout);

            // Manufacturer
            Label manufacturerCaption = CreateItemLabel(1, 0);
            manufacturerCaption.Text = "Manufacturer";
            manufacturerCaption.FontAttributes = FontAttributes.Bold;
            manufacturerCaption.HorizontalOptions = LayoutOptions.StartAndExpand;
            grid.Children.Add(manufacturerCaption);

            Label manufacturer = CreateItemLabel(1, 1);
            manufacturer.SetBinding(Label.TextProperty, "Manufacturer");
            manufacturer.HorizontalOptions = LayoutOptions.StartAndExpand;
            manufacturer.MaxLines = 2;
            grid.Children.Add(manufacturer);

            // Supplier
            Label supplierCaption = CreateItemLabel(2, 0);
            supplierCaption.SetBinding(Label.TextProperty, Translate("Supplier"));
            supplierCaption.FontAttributes = FontAttributes.Bold;
            supplierCaption.HorizontalOptions = LayoutOptions.StartAndExpand;
            grid.Children.Add(supplierCaption);

            Label supplier = CreateItemLabel(2, 1);
            supplier.SetBinding(Label.TextProperty, "Supplier");
            supplier.HorizontalOptions = LayoutOptions.StartAndExpand;
            supplier.MaxLines = 2;
            grid.Children.Add(supplier);

            // Supplier part number
            Label supplierPartCaption = CreateItemLabel(3, 0);
            supplierPartCaption.Text = "Supplier Part Number";
            supplierPartCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(supplierPartCaption);

            Label supplierPart = CreateItemLabel(3, 1);
            // The "Supplier Part Number" row is bound to ItemId, not to a supplier-specific
            // property.
            supplierPart.SetBinding(Label.TextProperty, "ItemId");
            grid.Children.Add(supplierPart);

            // Unit of measure
            Label uomCaption = CreateItemLabel(4, 0);
            uomCaption.Text = "UOM";
            uomCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(uomCaption);

            Label uom = CreateItemLabel(4, 1);
            uom.SetBinding(Label.TextProperty, "UOM");
            grid.Children.Add(uom);

            // Quantity on hand
            Label onHandCaption = CreateItemLabel(5, 0);
            onHandCaption.Text = "Qty On Hand";
            onHandCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(onHandCaption);

            Label onHand = CreateItemLabel(5, 1);
            onHand.SetBinding(Label.TextProperty, "QuantityonHand");
            // The bound quantity is replaced by "Unknown" when QuantityonHand equals 0 or when the
            // item is a crib item. For example, a value of 12 on a non-crib item shows "12".
            onHand.Triggers.Add(CreateDataTrigger(typeof(Label), "QuantityonHand", "0",
                new Setter { Property = Label.TextProperty, Value = "Unknown" }));
            onHand.Triggers.Add(CreateDataTrigger(typeof(Label), "IsCrib", "true",
                new Setter { Property = Label.TextProperty, Value = "Unknown" }));
            grid.Children.Add(onHand);

            // Pack quantity
            Label packCaption = CreateItemLabel(6, 0);
            packCaption.Text = "Pack Qty";
            packCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(packCaption);

            Label pack = CreateItemLabel(6, 1);
            pack.SetBinding(Label.TextProperty, "package_qty");
            grid.Children.Add(pack);

            // Minimum order quantity
            Label minOrderCaption = CreateItemLabel(7, 0);
            minOrderCaption.Text = "Minimum Order Quantity";
            minOrderCaption.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(minOrderCaption);

            Label minOrder = CreateItemLabel(7, 1);
            minOrder.SetBinding(Label.TextProperty, "min_order_qty");
            grid.Children.Add(minOrder);

            // Quantity picker and action button
            StackLayout actionLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Row 8 spans both columns, so the picker and the button share the card's full width.
            Grid.SetRow(actionLayout, 8);
            Grid.SetColumn(actionLayout, 0);
            Grid.SetColumnSpan(actionLayout, 2);

            Frame quantityFrame = new Frame
            {
                BorderColor = (Color)GetResource("SLQtyBorder"),
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.Fill,
                CornerRadius = 4
            };
            // The picker is visible according to Fromfav passed through the NegativeBoolean
            // converter resource. Its background turns light gray while QuantPickerEnabled is
            // false.
            quantityFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Fromfav", converter: (IValueConverter)GetResource("NegativeBoolean")));
            quantityFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "QuantPickerEnabled", "false",
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray }));

            StackLayout quantityLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0,
                HeightRequest = 23
            };

            Image minusImage = new Image
            {
                Source = "minus",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 30,
                WidthRequest = 30
            };
            // The minus and plus images are enabled only through QuantPickerEnabled.
            minusImage.SetBinding(VisualElement.IsEnabledProperty, "QuantPickerEnabled");
            TapGestureRecognizer reduceTap = new TapGestureRecognizer();
            reduceTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReduceQuantity");
            // The path "." binds the command parameter to the item itself, so ReduceQuantity
            // receives the item whose quantity it changes.
            reduceTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            minusImage.GestureRecognizers.Add(reduceTap);
            quantityLayout.Children.Add(minusImage);

            Label quantity = new Label
            {
                FontSize = SmallFont(typeof(Label)),
                TextColor = Color.FromHex("#4D4D4D"),
                FontFamily = "RobotoLight",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The number between the minus and plus images shows the item's Quantity property.
            quantity.SetBinding(Label.TextProperty, "Quantity");
            quantityLayout.Children.Add(quantity);

            Image plusImage = new Image
            {
                Source = "plus",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                WidthRequest = 30
            };
            plusImage.SetBinding(VisualElement.IsEnabledProperty, "QuantPickerEnabled");
            TapGestureRecognizer addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddQuantity");
            addTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            plusImage.GestureRecognizers.Add(addTap);
            quantityLayout.Children.Add(plusImage);

            quantityFrame.Content = quantityLayout;
            actionLayout.Children.Add(quantityFrame);

            // The initial binding points to AddtoCartCmd, and the Fromfav triggers override it.
            // Setters whose Value is a Binding apply that binding to the button, so the command
            // and parameter stay tied to the item.
            Button actionButton = new Button
            {
                Padding = new Thickness(10),
                FontSize = SmallFont(typeof(Button)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)GetResource("TextColor"),
                BackgroundColor = (Color)GetResource("DarkYellow"),
                CornerRadius = 8
            };
            actionButton.SetBinding(Button.CommandProperty, "AddtoCartCmd");
            actionButton.SetBinding(Button.CommandParameterProperty, ".");
            // When Fromfav is true, the button reads "Add to Favourite" and runs AddFavCmd. When
            // it is false, the button reads "Add to Cart", runs AddtoCartCmd and is enabled
            // through AddToCartBtnEnabled. When neither matches, the button has no text.
            actionButton.Triggers.Add(CreateDataTrigger(typeof(Button), "Fromfav", "true",
                new Setter { Property = Button.TextProperty, Value = "Add to Favourite" },
                new Setter { Property = Button.CommandProperty, Value = new Binding("AddFavCmd") },
                new Setter { Property = Button.CommandParameterProperty, Value = new Binding(".") }));
            actionButton.Triggers.Add(CreateDataTrigger(typeof(Button), "Fromfav", "false",
                new Setter { Property = Button.TextProperty, Value = "Add to Cart" },
                new Setter { Property = Button.CommandParameterProperty, Value = new Binding(".") },
                new Setter { Property = Button.CommandProperty, Value = new Binding("AddtoCartCmd") },
                new Setter { Property = VisualElement.IsEnabledProperty, Value = new Binding("AddToCartBtnEnabled") }));
            actionLayout.Children.Add(actionButton);
            grid.Children.Add(actionLayout);

            // Quantity error message
            Label errorLabel = new Label { Style = (Style)GetResource("ErrorMsg") };
            Grid.SetRow(errorLabel, 9);
            Grid.SetColumnSpan(errorLabel, 2);
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowQtyErrorMsg");
            Span minOrderSpan = new Span();
            minOrderSpan.SetBinding(Span.TextProperty, "min_order_qty");
            FormattedString errorText = new FormattedString();
            errorText.Spans.Add(new Span { Text = "Quantity should be sequence of " });
            errorText.Spans.Add(minOrderSpan);
            errorLabel.FormattedText = errorText;
            grid.Children.Add(errorLabel);

            return grid;
        }

        /// <summary>
        /// Sets a small font and the attached Grid row and column on a new label. The caller still
        /// has to add the label to the grid's children for those values to take effect.
        /// </summary>
        private static Label CreateItemLabel(int row, int column)
        {
            Label label = new Label { FontSize = SmallFont(typeof(Label)) };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            return label;
        }

        /// <summary>
        /// The named Small size is resolved per element type by the platform, so labels and buttons
        /// can get different point sizes.
        /// </summary>
        private static double SmallFont(Type elementType)
        {
            return Device.GetNamedSize(NamedSize.Small, elementType);
        }

        private static BindingBase Translate(string text)
        {
            // Calls the translate markup extension's ProvideValue directly with no service
            // provider, and uses the returned BindingBase with SetBinding on caption labels.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
        }

        private static DataTrigger CreateDataTrigger(Type targetType, string path, string value, params Setter[] setters)
        {
            // The binding path resolves against the element's binding context. The setters apply
            // while the bound value equals Value and are undone when it stops matching.
            DataTrigger trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
            foreach (Setter setter in setters)
                trigger.Setters.Add(setter);
            return trigger;
        }

        /// <summary>
        /// Keys are searched first in the page's resources, then in the application's. Callers cast
        /// the result to Color or Style, so a missing color key makes the unboxing cast throw while
        /// the card is built.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
