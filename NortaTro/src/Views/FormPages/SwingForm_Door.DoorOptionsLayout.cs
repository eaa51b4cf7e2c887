/*
 * Builds the swing door form's option list in code. It binds the title, a pharmacy label and one
 * row per door option to the page's binding context by property name. Each row pairs a bound
 * checkbox with a caption. Every checkbox's CheckedChanged event is routed to the same
 * IsSelectedCmd command. Most rows also have their visibility bound to a view model flag.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using NortaTro.ViewModels;
namespace NortaTro.Views.FormPages;

public partial class SwingForm_Door : ContentPage
{
	private View BuildDoorOptionsLayout()
	{
		// Binding paths are plain names resolved against the page's BindingContext, so these
		// values only appear once that context is set.
		this.SetBinding(TitleProperty, nameof(SwingDoorViewModel.Title));

		var layout = new StackLayout();

		var pharmacyLabel = new Label { Text = "Pharmacy" };
		// The label always stays in the layout; only its visibility follows the flag.
		pharmacyLabel.SetBinding(IsVisibleProperty, nameof(SwingDoorViewModel.PharmacylableVisible));
		layout.Children.Add(pharmacyLabel);

		// The four handing checkboxes are kept in fields so the page can attach its handlers.
		layout.Children.Add(CreateOption("Right hand", righthand = new CheckBox(), nameof(SwingDoorViewModel.IsCheckedRightHand), null));
		layout.Children.Add(CreateOption("Right hand reverse", righthandReverse = new CheckBox(), nameof(SwingDoorViewModel.IsCheckedRightHandReverse), null));
		lefthand = new CheckBox();
		layout.Children.Add(CreateOption("Left hand", lefthand, nameof(SwingDoorViewModel.IsCheckedLeftHand), null));
		layout.Children.Add(CreateOption("Left hand reverse", lefthandReverse = new CheckBox(), nameof(SwingDoorViewModel.IsCheckedLeftHandReverse), null));
		// A null visibility path means no visibility binding, so this row and the handing rows
		// stay visible whatever the view model holds.
		layout.Children.Add(CreateOption("Hinge", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedHinge), null));
		layout.Children.Add(CreateOption("Light kit", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedLightkit), nameof(SwingDoorViewModel.IsLightkitVisible)));
		layout.Children.Add(CreateOption("Shutter", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedShutter), nameof(SwingDoorViewModel.IsShutterVisible)));
		layout.Children.Add(CreateOption("Door viewer", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedDoorViewer), nameof(SwingDoorViewModel.IsDoorViewerVisible)));
		layout.Children.Add(CreateOption("Push plate", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedPushplate), nameof(SwingDoorViewModel.IsPushPlateVisible)));
		layout.Children.Add(CreateOption("Pull plate", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedPullplate), nameof(SwingDoorViewModel.IsPullPlateVisible)));
		layout.Children.Add(CreateOption("Leverset", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedLeverset), nameof(SwingDoorViewModel.IsLeversetVisible)));
		layout.Children.Add(CreateOption("Deadbolt", new CheckBox(), nameof(SwingDoorViewModel.IsCheckedDeadbolt), nameof(SwingDoorViewModel.IsDeadboltVisible)));

		return layout;
	}

	/// <summary>
	/// Takes the checkbox from the caller so the caller can keep a reference to it. The row's
	/// visibility is bound only when isVisiblePath is non-null.
	/// </summary>
	private static View CreateOption(string caption, CheckBox checkBox, string isCheckedPath, string isVisiblePath)
	{
		var row = new StackLayout { Orientation = StackOrientation.Horizontal };
		if (isVisiblePath != null)
		{
			row.SetBinding(IsVisibleProperty, isVisiblePath);
		}

		// Each checkbox gets its own behavior instance. No CommandParameter is set, so the command
		// is not told which box changed.
		var selectedBehavior = new EventToCommandBehavior { EventName = nameof(CheckBox.CheckedChanged) };
		selectedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SwingDoorViewModel.IsSelectedCmd));
		checkBox.Behaviors.Add(selectedBehavior);
		checkBox.SetBinding(CheckBox.IsCheckedProperty, isCheckedPath);

		row.Children.Add(checkBox);
		// Centering keeps the caption level with the checkbox in the horizontal row.
		row.Children.Add(new Label { Text = caption, VerticalOptions = LayoutOptions.Center });
		return row;
	}
}
