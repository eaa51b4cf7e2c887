/*
 * Builds in code the view for one alternate part in a list: a tappable details area (image, item
 * id and catalog description) above a row holding a quantity stepper and an add-to-cart button.
 * Each tappable element gets a recognizer from CreateListCommandTap, which binds its command to a
 * command on the BindingContext of MainList and passes the item's own binding context as the
 * parameter. Every row therefore sends its data item to shared commands. The item is expected to
 * expose ImgUrl, ItemId, CatalogDesc, Qty and QuantPickerEnabled, and sizes switch between tablet
 * and phone values on Device.Idiom.
 */
using Acr.UserDialogs;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NortaTro.Views
{
    public partial class AlternatePartScreen : ContentPage
    {
		/// <summary>
		/// Builds a new view tree on each call, with fixed sizes per idiom: the root item is 210 by
		/// 320 on a tablet and 170 by 220 on a phone.
		/// </summary>
		View CreateAlternatePartItemView()
		{
			bool isTablet = Device.Idiom == TargetIdiom.Tablet;

			StackLayout itemLayout = new StackLayout
			{
				HeightRequest = isTablet ? 320 : 220,
				WidthRequest = isTablet ? 210 : 170,
				Spacing = 0
			};

			// Item image, number and description
			StackLayout detailsStack = new StackLayout
			{
				Spacing = isTablet ? 16 : 8,
				HeightRequest = isTablet ? 240 : 170,
				Margin = new Thickness(10, 10, 10, 0)
			};
			// The same details command is attached to the stack and to both labels below, so a tap
			// on the image area, the id or the description runs it with the item as parameter.
			detailsStack.GestureRecognizers.Add(CreateListCommandTap("BindingContext.goToItemDeatilsCmd"));

			Image itemImage = new Image
			{
				HeightRequest = isTablet ? 134 : 84
			};
			itemImage.SetBinding(Image.SourceProperty, "ImgUrl");
			Frame imageFrame = new Frame
			{
				Padding = 8,
				HeightRequest = isTablet ? 150 : 100,
				CornerRadius = 8,
				BorderColor = (Color)Application.Current.Resources["Grey"],
				HasShadow = false,
				Content = itemImage
			};
			detailsStack.Children.Add(imageFrame);

			Label lblItemId = new Label
			{
				TextColor = (Color)Application.Current.Resources["TextColor"],
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation,
				FontFamily = "RobotoBold"
			};
			lblItemId.SetBinding(Label.TextProperty, "ItemId");
			lblItemId.GestureRecognizers.Add(CreateListCommandTap("BindingContext.goToItemDeatilsCmd"));
			detailsStack.Children.Add(lblItemId);

			Label lblCatalogDesc = new Label
			{
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				MaxLines = 2,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			lblCatalogDesc.SetBinding(Label.TextProperty, "CatalogDesc");
			lblCatalogDesc.GestureRecognizers.Add(CreateListCommandTap("BindingContext.goToItemDeatilsCmd"));
			detailsStack.Children.Add(lblCatalogDesc);

			itemLayout.Children.Add(detailsStack);

			// Quantity picker and add to cart
			StackLayout stack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0, 0)
			};

			Label lbl = new Label
			{
				TextColor = (Color)Application.Current.Resources["TextColor"],
				FontSize = 12,
				Margin = isTablet ? new Thickness(10, 0, 0, 0) : new Thickness(10, 0, -3, 0),
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			TranslateExtension qtyText = new TranslateExtension { Text = "Qty" };
			// The caption text comes from the binding that TranslateExtension yields when
			// ProvideValue is called with a null service provider, so the label follows that
			// binding instead of holding a fixed string.
			lbl.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)qtyText).ProvideValue(null));
			stack.Children.Add(lbl);

			Grid grd = new Grid
			{
				ColumnDefinitions = isTablet
					? new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = new GridLength(30) },
						new ColumnDefinition { Width = new GridLength(40) },
						new ColumnDefinition { Width = new GridLength(30) }
					}
					: new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = new GridLength(20) },
						new ColumnDefinition { Width = new GridLength(30) },
						new ColumnDefinition { Width = new GridLength(20) }
					},
				IsEnabled = true
			};
			// While QuantPickerEnabled matches the string value "true", the stepper background is
			// LightGray; otherwise the grid keeps its default background.
			grd.Triggers.Add(new DataTrigger(typeof(Grid))
			{
				Binding = new Binding("QuantPickerEnabled"),
				Value = "true",
				Setters = {
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray }
				}
			});

			// The stepper puts minus in column 0, the quantity in column 1 and plus in column 2,
			// with widths of 30/40/30 on a tablet and 20/30/20 on a phone.
			Image minusImg = new Image
			{
				Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("minus"),
				WidthRequest = isTablet ? 20 : 10,
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(minusImg, 0);
			// The minus and plus images do not change the count themselves; they route the tap,
			// with the item, to the decrement and increment commands.
			minusImg.GestureRecognizers.Add(CreateListCommandTap("BindingContext.decrementQtyCmd"));
			grd.Children.Add(minusImg);

			Label lblnQty = new Label
			{
				StyleId = "txtlnQty",
				WidthRequest = isTablet ? 30 : 20,
				FontFamily = "RobotoRegular",
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = isTablet ? 16 : 12,
				TextColor = (Color)Application.Current.Resources["CartLNQtyTextColor"],
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(lblnQty, 1);
			// The shown count always reflects the item's Qty, so any change made by those commands
			// appears here through the binding.
			lblnQty.SetBinding(Label.TextProperty, new Binding("Qty", BindingMode.TwoWay));
			grd.Children.Add(lblnQty);

			Image plusImg = new Image
			{
				Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("plus"),
				WidthRequest = isTablet ? 20 : 10,
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(plusImg, 2);
			plusImg.GestureRecognizers.Add(CreateListCommandTap("BindingContext.incremnetQtyCmd"));
			grd.Children.Add(plusImg);

			Frame frm = new Frame
			{
				BorderColor = (Color)Application.Current.Resources["SLQtyBorder"],
				HeightRequest = isTablet ? 46 : 32,
				Padding = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				HasShadow = false,
				CornerRadius = 8,
				Content = grd
			};
			stack.Children.Add(frm);

			Frame movetocartMsgFrame = new Frame
			{
				BackgroundColor = (Color)Application.Current.Resources["DarkYellow"],
				Padding = new Thickness(12, 6),
				HasShadow = false,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// These three settings give press feedback: the button shrinks to 0.85 scale over 250
			// ms with a cubic ease in and out.
			TouchEffect.SetAnimationDuration(movetocartMsgFrame, 250);
			TouchEffect.SetAnimationEasing(movetocartMsgFrame, Easing.CubicInOut);
			TouchEffect.SetPressedScale(movetocartMsgFrame, 0.85);
			movetocartMsgFrame.GestureRecognizers.Add(CreateListCommandTap("BindingContext.addToCartCmd"));

			movetocartMsgFrame.Content = new Image
			{
				HeightRequest = isTablet ? 22 : 18,
				WidthRequest = isTablet ? 22 : 18,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Source = new FontImageSource
				{
					Glyph = "\uE854",
					FontFamily = "MaterialDesignIcons",
					Color = Color.White
				}
			};
			stack.Children.Add(movetocartMsgFrame);

			itemLayout.Children.Add(stack);

			// All data bindings except the command ones have no explicit source, so they resolve
			// once the list assigns an item as this view's inherited BindingContext.
			return itemLayout;
		}

		/// <summary>
		/// The command binding uses MainList as its Source, so a path such as
		/// "BindingContext.addToCartCmd" finds the command on MainList's context rather than on the
		/// item. The parameter binding "." has no source, so it resolves to the recognizer's
		/// inherited context, which is the row's item.
		/// </summary>
		TapGestureRecognizer CreateListCommandTap(string commandPath)
		{
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = MainList, Path = commandPath });
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			return tapGestureRecognizer;
		}
	}
}
