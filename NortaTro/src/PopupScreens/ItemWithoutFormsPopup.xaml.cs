/*
 * Shows a popup that lists items without forms, one row per item as its supplier part number and
 * form attribute. If any item is a charger or battery, an extra notice label is shown. The popup
 * closes with the result "Cancel" or "Ok", depending on which button was pressed.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using NortaTro.Tables;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemWithoutFormsPopup : Popup
    {

        #region Constructor
        public ItemWithoutFormsPopup(List<ItemWithoutFormTable> items)
        {
            InitializeComponent();

            List<string> listOfItemWithOutForms = new List<string>();
            // The label starts hidden and is shown only if the loop finds a matching item.
            EnersysText.IsVisible = false;
            foreach (var item in items)
            {
                string itemText = item.SupplierPartNO + " " + item.FormAttribute;
                listOfItemWithOutForms.Add(itemText);
                // The match ignores case and surrounding spaces, so " Battery " counts.
                if (item.FormAttribute.ToLower().Trim() == "charger" || item.FormAttribute.ToLower().Trim() == "battery")
                    EnersysText.IsVisible = true;
            }
            // Each string becomes one row of FormStack, in input order.
            BindableLayout.SetItemsSource(FormStack, listOfItemWithOutForms);
        }
        #endregion

        #region Events
        private void Cancel_Button_Clicked(object sender, EventArgs e)
        {
            // The caller receives this string as the popup's result.
            Dismiss("Cancel");
        }
        private void Ok_Button_Clicked(object sender, EventArgs e)
        {
            Dismiss("Ok");
        }
        #endregion
    }
}
