/*
 * Shows a popup listing order line items with their available quantity, and closes with a string
 * result that tells the caller to remove or change them. Each item becomes one text line bound to
 * the layout, in input order.
 */
using NortaTro.BOs;
using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoveQTYUnavailableItemPopup : Popup
    {
        public RemoveQTYUnavailableItemPopup(List<OrderLineItemBO> ItemList)
        {
            InitializeComponent();
            List<string> InventoryList = new List<string>();
            foreach (var i in ItemList)
            {
               // For example, part "AB12" with quantity 3 becomes "AB12 (Available qty: 3)".
               string line = string.Format("{0}{1}{2})", i.MfgPartNo, " (Available qty: ",i.QtyAvailable);
                InventoryList.Add(line);
            }
            BindableLayout.SetItemsSource(InventoryStack, InventoryList);
        } 

        private void Remove_Button_Clicked(object sender, EventArgs e)
        {
            // The string passed to Dismiss becomes the popup's result for the caller, which tells
            // the two buttons apart by comparing against "Remove" or "Change".
            Dismiss("Remove");
        }

        private void Change_Button_Clicked(object sender, EventArgs e)
        {
            Dismiss("Change");
        }
    }
}
