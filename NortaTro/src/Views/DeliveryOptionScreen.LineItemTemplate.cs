/*
 * Builds in code the row template for each cart line on the delivery-option page. Each row is a
 * two-column grid: the product image with a favourite marker on the left, and on the right the
 * part number, a stock badge, the description, a refrigerant note and a quantity stepper. Colours
 * and the boolean converter come through GetResource, which looks in the page's resources before
 * the application's. Most bindings read the line item that is the row's binding context. The plus
 * and minus taps instead find their commands on the nearest ancestor ShoppingCartViewModel and
 * pass it the line item.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DeliveryOptionScreen : ContentPage
  {
    /// <summary>
    /// Returns the page-level resource when the page defines the key, so the page can override an
    /// app-wide colour or converter. A key missing from both dictionaries is not caught here, and
    /// callers cast the result directly to Color or IValueConverter.
    /// </summary>
    private object GetResource(string key)
    {
      if (Resources != null && Resources.TryGetValue(key, out var value))
        return value;
      return Application.Current.Resources[key];
    }

    /// <summary>
    /// The factory lambda runs for each row that is realized, so every row gets its own fresh
    /// elements, triggers, gesture recognizers and name scope.
    /// </summary>
    private DataTemplate CreateLineItemTemplate()
    {
      return new DataTemplate(() =>
      {
        // The star widths split the space 35:65. For example, a 400-unit row minus 12 units of
        // padding leaves 388, giving about 136 for the image and 252 for the details.
        var lineGrid = new Grid
        {
          ColumnDefinitions = new ColumnDefinitionCollection
          {
            new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) }
          },
          Padding = new Thickness(6)
        };
        // Every row registers its quantity label under the same name "txtlnQty", so each row needs
        // its own scope rather than sharing the page's.
        var nameScope = new NameScope();
        NameScope.SetNameScope(lineGrid, nameScope);
        // Binding the root's visibility to DeliveryOptionIsExpanded collapses the whole line when
        // that flag is false.
        lineGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("DeliveryOptionIsExpanded"));

        // Product image with favourite marker
        var imageFrame = new Frame
        {
          HasShadow = false,
          Padding = new Thickness(6),
          BorderColor = (Color)GetResource("CartLineBorderColor")
        };
        // With no rows or columns defined, the image and the favourite frame share one cell, so
        // the frame sits on top of the image.
        var imageGrid = new Grid();
        var productImage = new Image
        {
          HorizontalOptions = LayoutOptions.Fill,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          HeightRequest = 90,
          Aspect = Aspect.AspectFit
        };
        productImage.SetBinding(Image.SourceProperty, new Binding("ImageURL"));
        imageGrid.Children.Add(productImage);

        // Start vertical and End horizontal options pin the marker to the top-right corner of the
        // image.
        var favFrame = new Frame
        {
          CornerRadius = 10f,
          HeightRequest = 10,
          WidthRequest = 10,
          IsClippedToBounds = true,
          VerticalOptions = LayoutOptions.Start,
          HasShadow = false,
          BorderColor = Color.LightGray,
          HorizontalOptions = LayoutOptions.End,
          Margin = new Thickness(2),
          Padding = new Thickness(6)
        };
        // The marker is shown only when the item's IsFavIconVisible is true.
        favFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavIconVisible"));
        var favIcon = new Image
        {
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          Margin = new Thickness(0),
          AutomationId = "SCLineItemFavIcon"
        };
        favIcon.SetBinding(Image.SourceProperty, new Binding("FavIcon"));
        favFrame.Content = favIcon;
        imageGrid.Children.Add(favFrame);
        imageFrame.Content = imageGrid;
        lineGrid.Children.Add(imageFrame);

        // Details column
        var detailsStack = new StackLayout();
        // The details stack goes in column 1. The image frame was added without a column, so it
        // stays in column 0.
        Grid.SetColumn(detailsStack, 1);

        var headerStack = new StackLayout { Orientation = StackOrientation.Horizontal };
        var partNoLabel = new Label
        {
          FontAttributes = FontAttributes.Bold,
          FontFamily = "RobotoBold",
          FontSize = 14,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          MaxLines = 1,
          LineBreakMode = LineBreakMode.TailTruncation,
          TextColor = (Color)GetResource("TextColor")
        };
        partNoLabel.SetBinding(Label.TextProperty, new Binding("MfgPartNo"));
        headerStack.Children.Add(partNoLabel);

        // By default the badge shows a red "W". The two data triggers below swap its text and
        // colour for truck-stock and crib items.
        var stockAvatar = new AvatarView
        {
          Text = "W",
          TextColor = Color.White,
          FontFamily = "RobotoBold",
          Size = 22,
          Color = Color.FromHex("#F44336"),
          VerticalOptions = LayoutOptions.Start,
          Margin = new Thickness(0, -2, 6, 0)
        };
        // The badge as a whole is hidden unless WarehouseLogoVisible is true, whichever letter the
        // triggers would pick.
        stockAvatar.SetBinding(VisualElement.IsVisibleProperty, new Binding("WarehouseLogoVisible"));
        var truckStockTrigger = new DataTrigger(typeof(AvatarView))
        {
          Binding = new Binding("IsTruckStock"),
          Value = "true"
        };
        truckStockTrigger.Setters.Add(new Setter { Property = AvatarView.TextProperty, Value = "T" });
        truckStockTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = Color.Green });
        stockAvatar.Triggers.Add(truckStockTrigger);
        var cribTrigger = new DataTrigger(typeof(AvatarView))
        {
          Binding = new Binding("IsCrib"),
          Value = "true"
        };
        cribTrigger.Setters.Add(new Setter { Property = AvatarView.TextProperty, Value = "C" });
        cribTrigger.Setters.Add(new Setter { Property = AvatarView.ColorProperty, Value = Color.DodgerBlue });
        stockAvatar.Triggers.Add(cribTrigger);
        headerStack.Children.Add(stockAvatar);
        detailsStack.Children.Add(headerStack);

        var descriptionLabel = new Label
        {
          FontFamily = "RobotoMedium",
          FontSize = 14,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          MaxLines = 1,
          LineBreakMode = LineBreakMode.TailTruncation
        };
        descriptionLabel.SetBinding(Label.TextProperty, new Binding("ItemDesc"));
        detailsStack.Children.Add(descriptionLabel);

        var refrigerantLabel = new Label
        {
          FontFamily = "RobotoRegular",
          FontSize = 12,
          TextColor = (Color)GetResource("BlueTextLink")
        };
        // The label text is a binding produced by the translate extension for the "Refrigerant"
        // key. No service provider is passed to ProvideValue.
        refrigerantLabel.SetBinding(Label.TextProperty,
          ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Refrigerant" }).ProvideValue(null));
        // The note appears only for items whose IsRefrigerant is true.
        refrigerantLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefrigerant"));
        detailsStack.Children.Add(refrigerantLabel);

        // Quantity row
        var quantityStack = new StackLayout
        {
          Orientation = StackOrientation.Horizontal,
          VerticalOptions = LayoutOptions.FillAndExpand
        };
        // The converter is looked up once per row and shared by the caption and the stepper frame.
        // Both hide when IsCoreCharge is true.
        var booleanInverter = (IValueConverter)GetResource("BooleanInverter");

        var quantityCaption = new Label
        {
          VerticalOptions = LayoutOptions.StartAndExpand,
          FontFamily = "RobotoMedium",
          TextColor = (Color)GetResource("TextColor"),
          FontSize = 14,
          Margin = new Thickness(0, 4, 0, 0)
        };
        quantityCaption.SetBinding(Label.TextProperty,
          ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Quantity1" }).ProvideValue(null));
        quantityCaption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCoreCharge", converter: booleanInverter));
        quantityStack.Children.Add(quantityCaption);

        var quantityFrame = new Frame
        {
          BorderColor = (Color)GetResource("SLQtyBorder"),
          HeightRequest = 30,
          Padding = new Thickness(0),
          VerticalOptions = LayoutOptions.StartAndExpand,
          HorizontalOptions = LayoutOptions.Start,
          HasShadow = false
        };
        quantityFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCoreCharge", converter: booleanInverter));

        // Three fixed columns, 20 + 50 + 20 = 90 units wide, hold minus, quantity and plus.
        var quantityGrid = new Grid
        {
          ColumnDefinitions = new ColumnDefinitionCollection
          {
            new ColumnDefinition { Width = new GridLength(20) },
            new ColumnDefinition { Width = new GridLength(50) },
            new ColumnDefinition { Width = new GridLength(20) }
          }
        };
        // When QuantPickerEnabled is false, IsEnabled turns off the taps on both images. The
        // trigger below also greys the stepper's background, so the disabled state is visible.
        quantityGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("QuantPickerEnabled"));
        var disabledTrigger = new DataTrigger(typeof(Grid))
        {
          Binding = new Binding("QuantPickerEnabled"),
          Value = "false"
        };
        disabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
        quantityGrid.Triggers.Add(disabledTrigger);

        var minusImage = new Image
        {
          Source = "minus",
          WidthRequest = 10,
          Aspect = Aspect.AspectFit,
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(minusImage, 0);
        var decrementTap = new TapGestureRecognizer();
        // FindAncestorBindingContext walks up the visual tree to the first ancestor whose binding
        // context is a ShoppingCartViewModel and binds to its DecrementQtyCmd.
        decrementTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DecrementQtyCmd",
          source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ShoppingCartViewModel))));
        // The "." path passes the row's own line item, which tells the shared command which line
        // to change.
        decrementTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        minusImage.GestureRecognizers.Add(decrementTap);
        quantityGrid.Children.Add(minusImage);

        var quantityLabel = new Label
        {
          WidthRequest = 40,
          FontFamily = "RobotoRegular",
          HorizontalTextAlignment = TextAlignment.Center,
          FontSize = 12,
          TextColor = (Color)GetResource("CartLNQtyTextColor"),
          VerticalOptions = LayoutOptions.Center,
          HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        ((INameScope)nameScope).RegisterName("txtlnQty", quantityLabel);
        // StyleId mirrors the registered name only when nothing has already set it.
        if (quantityLabel.StyleId == null)
          quantityLabel.StyleId = "txtlnQty";
        // The quantity shown comes from the item's QTY. The label's 40-unit width fits inside the
        // 50-unit middle column.
        quantityLabel.SetBinding(Label.TextProperty, new Binding("QTY", BindingMode.TwoWay));
        Grid.SetColumn(quantityLabel, 1);
        quantityGrid.Children.Add(quantityLabel);

        var plusImage = new Image
        {
          Source = "plus",
          WidthRequest = 10,
          Aspect = Aspect.AspectFit,
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetColumn(plusImage, 2);
        var incrementTap = new TapGestureRecognizer();
        // This resolves the same way as the decrement tap. IncrementQtyCmd on the cart view model
        // receives the row's line item as its parameter.
        incrementTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("IncrementQtyCmd",
          source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ShoppingCartViewModel))));
        incrementTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        plusImage.GestureRecognizers.Add(incrementTap);
        quantityGrid.Children.Add(plusImage);

        quantityFrame.Content = quantityGrid;
        quantityStack.Children.Add(quantityFrame);
        detailsStack.Children.Add(quantityStack);
        lineGrid.Children.Add(detailsStack);

        // The grid built here becomes the root element of one row.
        return lineGrid;
      });
    }
  }
}
