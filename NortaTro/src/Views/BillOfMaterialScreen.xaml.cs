/*
 * Code-behind for a bill-of-material page that creates its own view model, binds it, and runs an
 * asset ID autocomplete. Typing filters the view model's hashSet into a suggestion list. Picking a
 * suggestion writes the asset ID back and calls DDownListTapped. The focus handlers swap the
 * placeholder text for an empty entry and back again. All handlers read and write the single view
 * model created in the constructor.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sharpnado.CollectionView.RenderedViews;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using NortaTro.Resources;
using Xamarin.Forms.Internals;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BillOfMaterialScreen : ContentPage
	{
        BillOfMaterialViewModel billOfMaterialViewModel;

        public BillOfMaterialScreen ()
		{
			InitializeComponent ();
            this.billOfMaterialViewModel = new BillOfMaterialViewModel();
            this.BindingContext = billOfMaterialViewModel;
        }

        /// <summary>
        /// Does the same setup as the parameterless constructor, and also opens or closes the shell
        /// flyout according to the argument.
        /// </summary>
        public BillOfMaterialScreen(bool ismenuvisible)
        {
            InitializeComponent();
            Shell.Current.FlyoutIsPresented = ismenuvisible;
            this.billOfMaterialViewModel = new BillOfMaterialViewModel();
            this.BindingContext = billOfMaterialViewModel;

        }
        private void AssetID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    billOfMaterialViewModel.IsSuggestionListVisible = false;
                    return;
                }
                else if (
                    (billOfMaterialViewModel.Make == "Select" && 
                    billOfMaterialViewModel.Model == "Select") ||
                    (billOfMaterialViewModel.Make != "Select" && 
                    billOfMaterialViewModel.Model != "Select"))
                {
                    // Reached only when make and model are both the literal "Select", or both set
                    // to something else; a make chosen without a model, or the reverse, goes to
                    // the alert branch.
                    billOfMaterialViewModel.IsSuggestionListVisible = true;
                    // This is a case-insensitive substring match, and the query is lazy, so each
                    // Count() call below runs the filter again.
                    IEnumerable<string> sugList = billOfMaterialViewModel.hashSet.Where((string i) =>
                                        i.ToLower().Contains(e.NewTextValue.ToLower()));

                    if (sugList.Count() > 0)
                    {
                        // Each row gets 27 units of height, capped at 300; for example, 5 matches
                        // give 135, while 20 matches would give 540 and are clamped to 300.
                        billOfMaterialViewModel.AssetIDSuggestionHeight = sugList.Count() * 27 <= 300 ? sugList.Count() * 27 : 300;
                        AssetIDSuggestionList.ItemsSource = sugList;
                    }
                    else
                    {
                        billOfMaterialViewModel.IsSuggestionListVisible = false;
                    }
                }
                else
                {
                    // One of make or model is still "Select", so suggestions are hidden and the
                    // user is asked to pick both.
                    billOfMaterialViewModel.IsSuggestionListVisible = false;
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleaseselectbothmakeandmodel);
                    return;
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and only hide the list; no alert is shown.
                ExceptionHandling.writeExceptionData(exception.ToString(), false);
                billOfMaterialViewModel.IsSuggestionListVisible = false;
            }
        }

        private void AssetIDSuggestionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A null or non-string selection is skipped, but the list still closes.
                string str = (e.SelectedItem as string);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    billOfMaterialViewModel.AssetId = str;
                    billOfMaterialViewModel.ddowntype = "Asset";
                    billOfMaterialViewModel.DDownListTapped(str);
                }
                // Clearing SelectedItem afterwards lets the same suggestion raise ItemSelected
                // again the next time it is tapped.
                billOfMaterialViewModel.IsSuggestionListVisible = false;
                ((ListView)sender).SelectedItem = null;
               
            }
            catch (Exception exception)
            {
                ((ListView)sender).SelectedItem = null;
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                ExceptionHandling.writeExceptionData(exception.ToString(), false);
            }
        }

        private void BorderlessEntry_Focused(object sender, FocusEventArgs e)
        {
            // The placeholder AppResources.Select is cleared on focus so the user types into an
            // empty entry.
            if (billOfMaterialViewModel.AssetId == AppResources.Select)
            {
                billOfMaterialViewModel.AssetId = "";
            }
        }
        private void BorderlessEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Blank or whitespace-only input restores the placeholder when focus leaves the entry.
            if (string.IsNullOrWhiteSpace(billOfMaterialViewModel.AssetId))
            {
                billOfMaterialViewModel.AssetId = AppResources.Select;
            }
        }
    }
}
