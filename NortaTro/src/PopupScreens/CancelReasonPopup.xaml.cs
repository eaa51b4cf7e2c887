/*
 * Collects a reason from a picker, plus free text when needed, and returns it as the popup result;
 * handlers set editor, error-label and submit-button flags on the bound view model.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CancelReasonPopup:Popup
	{
		public CancelReasonPopup(string[] itemsource)
		{
			InitializeComponent();
			BindingContext = crvm = new CancelReasonPopupViewModel(itemsource);
		}

		private CancelReasonPopupViewModel crvm;

		private void ReasonPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var result = (string)((Picker)sender).SelectedItem;
			// Choices starting with "Other" show the editor; any other choice hides it and clears
			// an earlier blank-text error.
			if (result.StartsWith("Other"))
			{
				crvm.IsEditorVisible = true;
			}
			else
			{
				crvm.IsEditorVisible = false;
				crvm.IsErrorLabelVisible = false;
			}
			crvm.SubmitBtnEnabled = true;
		}

		private void Editor_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Whitespace-only text counts as empty, so submit stays disabled until real text is
			// typed.
			if (string.IsNullOrWhiteSpace(e.NewTextValue))
			{
				crvm.IsErrorLabelVisible = true;
				crvm.SubmitBtnEnabled = false;
			}
			else
			{
				crvm.IsErrorLabelVisible = false;
				crvm.SubmitBtnEnabled = true;
			}
		}

		private void Dismiss_Clicked(object sender, EventArgs e)
		{
			Dismiss("");
		}

		private async void Submit_Clicked(object sender, EventArgs e)
		{
			var result = await crvm.SubmitTapped();
			// A blank result keeps the popup open.
			if (!string.IsNullOrWhiteSpace(result))
			{
				Dismiss(result);
			}
		}
	}
}
