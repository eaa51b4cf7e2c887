/*
 * Builds the view for one row of a list: a centered label showing the bound item's Desc text,
 * above a thin grey divider line.
 */
namespace NortaTro.Views
{
	using Xamarin.Forms;
	
	public partial class SourceNonCatEntryScreen : ContentPage
	{
		private sealed partial class UomRowTemplate
		{
			internal object LoadDataTemplate()
			{
				var row = new StackLayout();
				// Zero spacing puts the divider directly under the label, so the label's 12-unit
				// top and bottom margin sets the row height.
				row.SetValue(StackLayout.SpacingProperty, 0d);

				var label = new Label();
				label.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				label.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				label.SetBinding(Label.TextProperty, "Desc");
				// Takes the color from the app's resources, so the app must define a Color under
				// this key.
				label.TextColor = (Color)Application.Current.Resources["TextColor"];
				label.SetValue(Label.FontSizeProperty, 14d);
				label.SetValue(Label.FontFamilyProperty, "RobotoMedium");
				label.SetValue(View.MarginProperty, new Thickness(0d, 12d));
				row.Children.Add(label);

				var divider = new BoxView();
				// A half-unit height makes a hairline separator.
				divider.SetValue(VisualElement.HeightRequestProperty, 0.5);
				divider.SetValue(VisualElement.BackgroundColorProperty, Color.FromHex("#AAB0BE"));
				row.Children.Add(divider);
				return row;
			}
		}
	}
}
