/*
 * Builds the page's visual tree in code rather than from XAML, binding every label to a dotted
 * path that resolves against the page's inherited BindingContext. InitializeComponent stacks four
 * sections in a padded, scrollable column: item details, the issue and stock section, purchase
 * history, and transactions. The visibility of each section except the issue and stock one is
 * bound to a view-model flag, so one view-model change can swap which section shows.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
	public partial class SpecificItemDetScreen : ContentPage
	{
		/// <summary>
		/// Builds the page in code: the item details, issues, bin location, purchase history
		/// and transactions of the item, each shown when its tab is the one opened.
		/// </summary>
		private void InitializeComponent ()
		{
			// Using nameof ties the title path to the view-model property, so a rename is caught
			// at compile time; the other paths here are plain strings and get no such check.
			this.SetBinding (TitleProperty, nameof (SpecificItemDetViewModel.ScreenTitle));
			var itemDetails = new StackLayout ();
			itemDetails.SetBinding (VisualElement.IsVisibleProperty, nameof (SpecificItemDetViewModel.ItemDetailsVisible));
			// Each name is appended to the prefix, so "HazardCode" becomes
			// "CatItemDetailsObj.ItemDetObj.HazardCode"; array order is display order, and a name
			// with no matching property leaves a blank label instead of throwing.
			foreach (var field in new[] { "HazardCode", "EquipmentTag", "PurchasingDeptSpec", "DrawingCode", "StandardLeadTime", "InspectionRequired", "Regrind", "MachineControlNum", "MachineNum", "CriticalSpare" })
			{
				itemDetails.Children.Add (CreateBoundLabel ("CatItemDetailsObj.ItemDetObj." + field));
			}
			var purchaseHistory = CreatePurchaseHistoryDetails ();
			// Visibility is bound here by the caller, whereas the transactions section binds its
			// own visibility inside its helper.
			purchaseHistory.SetBinding (VisualElement.IsVisibleProperty, nameof (SpecificItemDetViewModel.PurchaseHistVisible));
			// Child order sets the top-to-bottom order, and the ScrollView lets the long column
			// scroll.
			Content = new ScrollView
			{
				Content = new StackLayout
				{
					Padding = new Thickness (10),
					Children = { itemDetails, CreateIssueAndStockDetails (), purchaseHistory, CreateTransactionsDetails () }
				}
			};
		}

		/// <summary>
		/// The path is relative, so it resolves only once the label sits in a tree whose
		/// BindingContext supplies CatItemDetailsObj.
		/// </summary>
		private static Label CreateBoundLabel (string path)
		{
			var label = new Label ();
			label.SetBinding (Label.TextProperty, path);
			return label;
		}

		private View CreatePurchaseHistoryDetails ()
		{
			var layout = new StackLayout ();
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.PurchaseHistoryObj.CancelStatus"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.PurchaseHistoryObj.PODate"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.PurchaseHistoryObj.Quantity"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.PurchaseHistoryObj.NetReceivedQty"));
			return layout;
		}

		private View CreateTransactionsDetails ()
		{
			var layout = new StackLayout ();
			// Only this layout is hidden when TransactionsVisible is false.
			layout.SetBinding (VisualElement.IsVisibleProperty, "TransactionsVisible");
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.TransDate"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.UOM"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.Qty"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.Group"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.OrderNo"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.LineNo"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.PONo"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.WorkOrder"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.OprEntBy"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.TransOperId"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.StoreRoom"));
			layout.Children.Add (CreateBoundLabel ("CatItemDetailsObj.TransactionsObj.Description"));
			return layout;
		}
	}
}
