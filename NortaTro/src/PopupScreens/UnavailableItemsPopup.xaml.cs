/*
 * Shows two lists of unavailable item names, one for inventory and one for catalog, in a popup
 * closed by an OK button. The constructor binds each list to its stack and enlarges the popup and
 * both lists when either list has more than two or three entries. It then rebuilds the grid's
 * columns so that only non-empty lists show. Any failure during setup is logged rather than
 * thrown, which leaves the popup partly built.
 */
using System;
using System.Collections.Generic;
using NortaTro.Common;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnavailableItemsPopup : Popup
    {
        public UnavailableItemsPopup(List<string> inventoryitems, List<string> catalogitems)
        {
            try
            {
                InitializeComponent();

                // Each list is copied into a new collection, so a null list throws here and is
                // handled by the catch below.
                BindableLayout.SetItemsSource(InventoryStack, new ObservableCollection<string>(inventoryitems));
                BindableLayout.SetItemsSource(CatalogStack, new ObservableCollection<string>(catalogitems));

                CatalogUnavaibleItemsCollection.HeightRequest = 100;
                InventoryItemsCollection.HeightRequest = 100;

                // The larger of the two counts decides the branch. For example, 4 inventory items
                // and 1 catalog item give a phone width of 350, a height grown by 40 and list
                // heights of 120, while 3 items grow the height by only 20.
                if (inventoryitems.Count > 3 || catalogitems.Count > 3)
                {

                    Size = new Size(Device.Idiom == TargetIdiom.Tablet ? 550 : 350, Size.Height + 40);
                    CatalogUnavaibleItemsCollection.HeightRequest += 20;
                    InventoryItemsCollection.HeightRequest += 20;
                }
                else if (inventoryitems.Count > 2 || catalogitems.Count > 2)
                {

                    Size = new Size(Device.Idiom == TargetIdiom.Tablet ? 550 : 350, Size.Height + 20);
                    CatalogUnavaibleItemsCollection.HeightRequest += 20;
                    InventoryItemsCollection.HeightRequest += 20;
                }

                // When both lists are empty, neither single-list branch matches, so the final
                // branch still builds two columns.
                if ((inventoryitems.Count > 0) && (catalogitems.Count == 0))
                {
                    //only inventory items
                    MainGrid.ColumnDefinitions.Clear();
                    MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    CatalogUnavaibleItemsCollection.IsVisible = false;
                    CatalogItems.IsVisible = false;
                }
                else if ((inventoryitems.Count == 0) && (catalogitems.Count > 0))
                {
                    //only catalog items
                    MainGrid.ColumnDefinitions.Clear();
                    MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    InventoryItemsCollection.IsVisible = false;
                    InventoryItems.IsVisible = false;

                }
                else
                {
                    //both
                    MainGrid.ColumnDefinitions.Clear();
                    MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    MainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    // Headers go in row 0 and their lists in row 1, with inventory in column 0 and
                    // catalog in column 1.
                    MainGrid.Children.Add(InventoryItems, 0, 0);
                    MainGrid.Children.Add(CatalogItems, 1, 0);
                    MainGrid.Children.Add(InventoryItemsCollection, 0, 1);
                    MainGrid.Children.Add(CatalogUnavaibleItemsCollection, 1, 1);

                }
            }
            catch (Exception ex)
            {
                NortaTro.Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        

        void Ok_Button_Clicked(object sender, System.EventArgs e)
        {
            // The popup's result is the string "ok".
            Dismiss("ok");
        }
    }


}
