/*
 * Builds the edit page's whole interface in code and wires each control to a FavItemViewModel
 * property by binding path, so values and taps reach the view model through the page's binding
 * context rather than through event handlers. Category and sub-category each get a two-way entry,
 * a drop-down arrow and a suggestion list. The form sits in a scroll view. A dimmed drop-down
 * overlay shares the same grid cell on top of it and is shown only while DDownVisible is true. The
 * shared template helper renders list items as plain text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
	public partial class EditFavItemScreen : ContentPage
	{
		private void BuildLayout()
		{
			var titleLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Center };
			titleLabel.SetBinding(Label.TextProperty, nameof(FavItemViewModel.PageTitle));

			var categoryEntry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
			// TwoWay sends typed text back to YourCategory; without it the entry would only
			// display the view-model value and edits would be lost.
			categoryEntry.SetBinding(Entry.TextProperty, nameof(FavItemViewModel.YourCategory), BindingMode.TwoWay);
			var categoryDropDown = new Label { Text = "▾", VerticalOptions = LayoutOptions.Center };
			var categoryDropDownTap = new TapGestureRecognizer();
			// Both arrows bind the same DropDownCmd and pass no command parameter.
			categoryDropDownTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavItemViewModel.DropDownCmd));
			categoryDropDown.GestureRecognizers.Add(categoryDropDownTap);
			var categoryRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { categoryEntry, categoryDropDown } };

			CategoryList = new ListView { ItemTemplate = BuildCategoryItemTemplate() };
			CategoryList.SetBinding(VisualElement.HeightRequestProperty, nameof(FavItemViewModel.Heighttosuglist));
			CategoryList.SetBinding(VisualElement.IsVisibleProperty, nameof(FavItemViewModel.ShowCategorySuggestion));
			CategoryList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(FavItemViewModel.FavCateGoryList));

			var subCategoryEntry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
			subCategoryEntry.SetBinding(Entry.TextProperty, nameof(FavItemViewModel.yourSubCategory), BindingMode.TwoWay);
			var subCategoryDropDown = new Label { Text = "▾", VerticalOptions = LayoutOptions.Center };
			var subCategoryDropDownTap = new TapGestureRecognizer();
			subCategoryDropDownTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavItemViewModel.DropDownCmd));
			subCategoryDropDown.GestureRecognizers.Add(subCategoryDropDownTap);
			var subCategoryRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { subCategoryEntry, subCategoryDropDown } };

			SubCategoryList = new ListView { ItemTemplate = BuildSubCategoryItemTemplate() };
			SubCategoryList.SetBinding(VisualElement.HeightRequestProperty, nameof(FavItemViewModel.Heighttosuglist));
			SubCategoryList.SetBinding(VisualElement.IsVisibleProperty, nameof(FavItemViewModel.ShowSubCategorySuggestion));
			// Both suggestion lists read FavCateGoryList and Heighttosuglist, so they show the
			// same items at the same height; only their visibility flags differ.
			SubCategoryList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(FavItemViewModel.FavCateGoryList));

			// TextChanges lets the editor grow with its text, and the enclosing ScrollView keeps a
			// long description reachable.
			var descriptionEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
			descriptionEditor.SetBinding(Editor.TextProperty, nameof(FavItemViewModel.YourDescription), BindingMode.TwoWay);

			var undoLabel = new Label { Text = "Undo", HorizontalOptions = LayoutOptions.End };
			undoLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(FavItemViewModel.IsUndovisible));
			var undoTap = new TapGestureRecognizer();
			undoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavItemViewModel.UndoTapped));
			undoLabel.GestureRecognizers.Add(undoTap);

			var itemImage = new Image { HeightRequest = 150, Aspect = Aspect.AspectFit };
			itemImage.SetBinding(Image.SourceProperty, nameof(FavItemViewModel.Image));
			var uploadTap = new TapGestureRecognizer();
			// Tapping the image itself runs UploadTapped; there is no separate upload button.
			uploadTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavItemViewModel.UploadTapped));
			itemImage.GestureRecognizers.Add(uploadTap);

			var cancelButton = new Button { Text = "Cancel", HorizontalOptions = LayoutOptions.FillAndExpand };
			cancelButton.SetBinding(Button.CommandProperty, nameof(FavItemViewModel.CancelCmd));
			var updateButton = new Button { Text = "Update", HorizontalOptions = LayoutOptions.FillAndExpand };
			updateButton.SetBinding(Button.CommandProperty, nameof(FavItemViewModel.UpdateCmd));
			var buttonRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancelButton, updateButton } };

			var form = new StackLayout
			{
				Padding = 10,
				Children =
				{
					titleLabel,
					categoryRow,
					CategoryList,
					subCategoryRow,
					SubCategoryList,
					descriptionEditor,
					undoLabel,
					itemImage,
					buttonRow
				}
			};

			// Alpha 0.4 gives a translucent black backdrop, and a tap on it outside the list runs
			// CloseDDownListCmd.
			var dropDownBackground = new BoxView { Color = Color.FromRgba(0, 0, 0, 0.4) };
			var closeDropDownTap = new TapGestureRecognizer();
			closeDropDownTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavItemViewModel.CloseDDownListCmd));
			dropDownBackground.GestureRecognizers.Add(closeDropDownTap);

			var dropDownList = new ListView { ItemTemplate = CreateTextTemplate(), BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Center, Margin = 30 };
			dropDownList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(FavItemViewModel.DDownList));
			// TwoWay pushes the selected entry into DDTap, which is how a drop-down choice reaches
			// the view model.
			dropDownList.SetBinding(ListView.SelectedItemProperty, nameof(FavItemViewModel.DDTap), BindingMode.TwoWay);

			// With no row or column set, both children fill cell 0,0; the list is added last, so
			// it is drawn over the backdrop and receives taps on its own area before the backdrop
			// does.
			var dropDownOverlay = new Grid { Children = { dropDownBackground, dropDownList } };
			dropDownOverlay.SetBinding(VisualElement.IsVisibleProperty, nameof(FavItemViewModel.DDownVisible));

			// The overlay follows the ScrollView in the outer grid, so when visible it covers the
			// whole form and does not scroll with it.
			Content = new Grid
			{
				Children =
				{
					new ScrollView { Content = form },
					dropDownOverlay
				}
			};
		}

		/// <summary>
		/// Static because it uses no page state; the lambda runs once for each cell the list
		/// creates.
		/// </summary>
		private static DataTemplate CreateTextTemplate()
		{
			return new DataTemplate(() =>
			{
				var cell = new TextCell();
				// Path "." binds the cell text to the item itself, so each item is shown directly
				// rather than through one of its properties.
				cell.SetBinding(TextCell.TextProperty, ".");
				return cell;
			});
		}
	}
}
