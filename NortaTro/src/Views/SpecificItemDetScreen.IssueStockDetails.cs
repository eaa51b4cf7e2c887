/*
 * Builds three item-detail sections in code: the issue name, bin location and purchase history.
 * Each is shown or hidden by a view-model flag and filled by bindings that resolve against the
 * binding context the page passes down.
 */
using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SpecificItemDetScreen : ContentPage
    {
        private View CreateIssueAndStockDetails()
        {
            var details = new StackLayout();

            var issueName = new Label();
            issueName.SetBinding(VisualElement.IsVisibleProperty, nameof(SpecificItemDetViewModel.IssuesVisible));
            // The dotted path is resolved step by step, so a null CatItemDetailsObj or IssuesObj
            // leaves the label empty instead of throwing.
            issueName.SetBinding(Label.TextProperty, "CatItemDetailsObj.IssuesObj.Name");
            details.Children.Add(issueName);

            var binLocation = new StackLayout();
            // Binding visibility on the container hides all twelve labels at once.
            binLocation.SetBinding(VisualElement.IsVisibleProperty, nameof(SpecificItemDetViewModel.BinLocationVisible));
            // Each name becomes part of a binding path and must match a property exactly, because
            // a misspelt name just leaves its label blank; array order is screen order.
            string[] binLocationFields =
            {
                "Owner", "QtyOnHand", "QtyAvailable", "TotalQtyReserved", "Crib", "Aisle",
                "Row", "Shelf", "Bin", "DefaultLoc", "QtyBin", "QtyReserved"
            };
            foreach (var field in binLocationFields)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "CatItemDetailsObj.BinLocationObj." + field);
                binLocation.Children.Add(label);
            }
            details.Children.Add(binLocation);

            var purchaseHistory = new StackLayout();
            purchaseHistory.SetBinding(VisualElement.IsVisibleProperty, nameof(SpecificItemDetViewModel.PurchaseHistVisible));
            // Follows the bin location pattern with three fields.
            string[] purchaseHistoryFields = { "ItemID", "POID", "LineNBR" };
            foreach (var field in purchaseHistoryFields)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "CatItemDetailsObj.PurchaseHistoryObj." + field);
                purchaseHistory.Children.Add(label);
            }
            details.Children.Add(purchaseHistory);

            // The layout has no binding context of its own and takes the page's once it is added.
            return details;
        }
    }
}
