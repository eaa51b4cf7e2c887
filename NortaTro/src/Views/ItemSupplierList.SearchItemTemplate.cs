/*
 * Builds the row template for the item and supplier search list, where each row is a vertical
 * stack of controls bound by property name to a SearchListBO item. Details are read-only labels.
 * The quantity stepper and add-to-cart button send the row's own item to commands that the item
 * exposes, so the item handles its own quantity and cart logic.
 */
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Resources;

namespace NortaTro.Views;

public partial class ItemSupplierList : ContentPage
{
	private DataTemplate CreateSearchItemTemplate()
	{
		// The factory runs once for each row the list creates, so every row gets its own controls,
		// and its bindings resolve against that row's item as BindingContext.
		return new DataTemplate(() =>
		{
			var partNumberLabel = new Label { FontAttributes = FontAttributes.Bold };
			partNumberLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.MFGPartNumber));

			var warehouseLogo = new Image { HeightRequest = 20, WidthRequest = 20 };
			warehouseLogo.SetBinding(VisualElement.IsVisibleProperty, nameof(SearchListBO.WarehouseLogoVisible));

			var manufacturerLabel = new Label();
			manufacturerLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.Manufacturer));

			var supplierLabel = new Label();
			supplierLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.Supplier));

			var itemIdLabel = new Label();
			itemIdLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.ItemId));

			var uomLabel = new Label();
			uomLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.UOM));

			var quantityOnHandLabel = new Label();
			quantityOnHandLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.QuantityonHand));

			var packageQuantityLabel = new Label();
			packageQuantityLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.package_qty));

			var minOrderQuantityLabel = new Label();
			minOrderQuantityLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.min_order_qty));

			var reduceButton = new Button { Text = "-" };
			// The minus and plus buttons share the QuantPickerEnabled flag, so they are always
			// enabled or disabled together.
			reduceButton.SetBinding(VisualElement.IsEnabledProperty, nameof(SearchListBO.QuantPickerEnabled));
			reduceButton.SetBinding(Button.CommandProperty, nameof(SearchListBO.ReduceQuantity));
			// The "." path binds to the whole item, so ReduceQuantity receives the row's
			// SearchListBO and not one of its properties.
			reduceButton.SetBinding(Button.CommandParameterProperty, ".");

			var quantityEntry = new Entry { Keyboard = Keyboard.Numeric, HorizontalTextAlignment = TextAlignment.Center };
			// Entry.Text binds two-way by default, so typed digits are written back to Quantity as
			// well as shown.
			quantityEntry.SetBinding(Entry.TextProperty, nameof(SearchListBO.Quantity));

			var addButton = new Button { Text = "+" };
			addButton.SetBinding(VisualElement.IsEnabledProperty, nameof(SearchListBO.QuantPickerEnabled));
			addButton.SetBinding(Button.CommandProperty, nameof(SearchListBO.AddQuantity));
			addButton.SetBinding(Button.CommandParameterProperty, ".");

			var quantityRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { reduceButton, quantityEntry, addButton }
			};
			// Binding the container hides the minus button, entry and plus button together when
			// Fromfav is false.
			quantityRow.SetBinding(VisualElement.IsVisibleProperty, nameof(SearchListBO.Fromfav));

			// The caption comes from resources once, when the row is created, and is not bound.
			var addToCartButton = new Button { Text = AppResources.AddToCart };
			addToCartButton.SetBinding(Button.CommandProperty, nameof(SearchListBO.AddtoCartCmd));
			addToCartButton.SetBinding(Button.CommandParameterProperty, ".");

			var quantityErrorLabel = new Label { TextColor = Color.Red };
			// The red label appears only while ShowQtyErrorMsg is true.
			quantityErrorLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SearchListBO.ShowQtyErrorMsg));
			quantityErrorLabel.SetBinding(Label.TextProperty, nameof(SearchListBO.min_order_qty));

			return new StackLayout
			{
				Children =
				{
					new StackLayout
					{
						// Keeps the bold part number and the small warehouse logo on one line.
						Orientation = StackOrientation.Horizontal,
						Children = { partNumberLabel, warehouseLogo }
					},
					manufacturerLabel,
					supplierLabel,
					itemIdLabel,
					uomLabel,
					quantityOnHandLabel,
					packageQuantityLabel,
					minOrderQuantityLabel,
					quantityRow,
					addToCartButton,
					quantityErrorLabel
				}
			};
		});
	}
}
