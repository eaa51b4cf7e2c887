/*
 * Builds the template for a list row that shows the item's value as text with a right-chevron
 * image at the far edge and a thin grey divider line underneath.
 */
using Xamarin.Forms;

namespace NortaTro.Views
{
	public partial class SearchResultFilterScreen : ContentPage
	{
		private DataTemplate LoadDataTemplate()
		{
			// The factory runs once for each row, so every row gets its own views.
			return new DataTemplate(() =>
			{
				// Zero spacing keeps the divider flush against the padded row.
				StackLayout stackLayout = new StackLayout { Spacing = 0 };
				StackLayout stackLayoutInner = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(24) };
				Label label = new Label { FontSize = 17, FontFamily = "RobotoMedium", TextColor = Color.FromRgb(22, 25, 41), HorizontalOptions = LayoutOptions.StartAndExpand };
				// Binding to "." shows the row's item itself, not one of its properties.
				label.SetBinding(Label.TextProperty, ".");
				Image image = new Image { Source = "right_chevron", HorizontalOptions = LayoutOptions.End, WidthRequest = 12, HeightRequest = 6 };
				stackLayoutInner.Children.Add(label);
				stackLayoutInner.Children.Add(image);
				stackLayout.Children.Add(stackLayoutInner);
				// A half-unit-high filled box serves as the divider between rows.
				BoxView boxView = new BoxView { HeightRequest = 0.5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, BackgroundColor = Color.FromRgb(170, 176, 190) };
				stackLayout.Children.Add(boxView);
				return stackLayout;
			});
		}
	}
}
