/*
 * Builds the row template for an employee list: each row is a label bound to the item's EmpName,
 * followed by a thin grey separator. Tapping a label runs the list's DropDownListCmd with that
 * row's EmpId. A trigger paints the row's background with the accent colour while IsSelected
 * holds. FindResource supplies every colour, looking in page resources before application
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views {
	public partial class OrdStatFilterScreen : ContentPage {

		private DataTemplate CreateEmployeeTemplate() {
			return new DataTemplate(() => {
				var layout = new StackLayout { Spacing = 0d };

				var nameLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = (Color)FindResource("TextColor"),
					FontSize = 14d,
					FontFamily = "RobotoMedium",
					Padding = new Thickness(12d)
				};
				nameLabel.SetBinding(Label.TextProperty, "EmpName");

				var tap = new TapGestureRecognizer();
				// Inside a row, BindingContext is the employee item, so the command must come from
				// EmpList's context instead; EmpId tells the command which row was tapped.
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DropDownListCmd", source: EmpList));
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "EmpId");
				nameLabel.GestureRecognizers.Add(tap);

				var selectedTrigger = new DataTrigger(typeof(Label)) {
					Binding = new Binding("IsSelected"),
					Value = "true"
				};
				selectedTrigger.Setters.Add(new Setter {
					Property = VisualElement.BackgroundColorProperty,
					Value = FindResource("GARDETRAAccentYellow")
				});
				nameLabel.Triggers.Add(selectedTrigger);

				layout.Children.Add(nameLabel);

				var separator = new BoxView {
					BackgroundColor = (Color)FindResource("Grey"),
					HeightRequest = 0.5
				};
				layout.Children.Add(separator);

				return layout;
			});
		}

		private object FindResource(string key) {
			// A key in the page's own resources overrides the application-wide one; a key present
			// in neither throws from the application dictionary's indexer.
			if (Resources != null && Resources.TryGetValue(key, out var value)) {
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
