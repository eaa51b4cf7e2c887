/*
 * Builds the Sharpnado collection-view template for subcategory rows. Each cell shows a bold label
 * bound to the item's SubGroupOrderitem inside a rounded, bordered frame, and is marked as not
 * draggable.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Views {
	public partial class FavoriteOrder : ContentPage {
		private static DataTemplate CreateSubCategoryTemplate() {
			// Xamarin.Forms calls this factory for each cell it creates, so every row gets its own
			// label, frame and cell.
			return new DataTemplate(() => {
				var label = new Label {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(15, 0),
					Padding = new Thickness(0),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontFamily = "RobotoBold",
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = Color.Black,
					FontAttributes = FontAttributes.Bold
				};
				// The path is resolved against the cell's BindingContext at runtime, and nameof
				// keeps it matched to the property name.
				label.SetBinding(Label.TextProperty, nameof(FavOrderSubCategory.SubGroupOrderitem));

				var stack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				stack.Children.Add(label);

				var frame = new Frame {
					HasShadow = false,
					HeightRequest = 22,
					CornerRadius = 10,
					Margin = new Thickness(10, 0),
					Padding = new Thickness(5, 10, 15, 10),
					BackgroundColor = Color.FromRgb(255, 249, 240),
					IsVisible = true,
					BorderColor = Color.FromRgb(243, 201, 99),
					Content = stack
				};

				var content = new ContentView {
					Margin = new Thickness(0),
					Content = frame
				};

				var cell = new DraggableViewCell {
					StyleId = "DraggableViewCell",
					View = content
				};
				// Setting IsDraggable to false keeps subcategory rows out of drag-and-drop
				// reordering.
				cell.SetValue(DraggableViewCell.IsDraggableProperty, false);
				return cell;
			});
		}
	}
}
