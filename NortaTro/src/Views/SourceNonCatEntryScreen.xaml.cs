/*
 * Code-behind for a Xamarin.Forms page that enters a non-catalog source order, backed by a view
 * model that is given a reference to the page itself. The constructor builds the list templates
 * and loads ship-to and employee name sets from the local database. OnAppearing then has the view
 * model load and bind its data. Typing in the ship-to entry filters the name set into a dropdown.
 * Picking a name maps it back to its key, checks distance, and may ask the user to confirm before
 * storing it on the current order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using NortaTro.Models;
using SQLite;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SourceNonCatEntryScreen : ContentPage
    {
        private SourceNonCatEntryViewModel sourceNonCat;
        public ScrollView scrollView;
        public Location location { set; get; }
        public Frame _MfgNoFrame;
        public Frame _MfgNameFrame;
        public Frame _QtyFrame;
        public Frame _DescFrame;
       /// <summary>
       /// Holds ship-to display names, the dictionary values, for filtering; identical names
       /// collapse to one entry, and updateSearchList rebuilds it.
       /// </summary>
       public HashSet<string> hashSet;
        private HashSet<string> Emphashset;
        private HashSet<string> LineitemEmpHashset;
        public SourceNonCatEntryScreen()
        {
            try
            {
                InitializeComponent();
                sourceNonCat = new SourceNonCatEntryViewModel(this);
                BindingContext = sourceNonCat;
                sourceNonCat.Tabbarvisible = true;
                scrollView = scroll;
                shiptoListView.ItemTemplate = CreateShipToTemplate();
                fileListView.ItemTemplate = CreateFileNameTemplate();
                // The row template gets this page as root so each cart row can reach back to the
                // page.
                CartItemsList.ItemTemplate = new DataTemplate(new CartLineTemplate { root = this }.LoadDataTemplate);
                uomListView.ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)new UomRowTemplate().LoadDataTemplate() });
                var shiptoDicts = App.Database.GetShipToRecords("");
              
                Dictionary<string, string> empData = App.Database.GetEmployeeRecords();
                
                // An empty dictionary gives an empty set rather than null, so later filtering has
                // something to enumerate.
                if (shiptoDicts.Count > 0)
                    hashSet = new HashSet<string>(shiptoDicts.Values);
                else
                    hashSet = new HashSet<string>();

                if (empData.Count > 0)
                    Emphashset = new HashSet<string>(empData.Values);
                else
                    Emphashset = new HashSet<string>();

                if (empData.Count > 0)
                    LineitemEmpHashset = new HashSet<string>(empData.Values);
                else
                    LineitemEmpHashset = new HashSet<string>();

                // Named XAML frames are copied into public fields so code holding only the page
                // reference can reach them.
                _MfgNoFrame = MFGNO_Frame;
                _MfgNameFrame = MFG_Name_Frame;
                _QtyFrame = Qty_Frame;
                _DescFrame = Desc_Frame;
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged and swallowed, so the page can still appear
                // with some fields left unset.
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
                
                // PageLoad is awaited so BindData runs only after loading finishes.
                await sourceNonCat.PageLoad();
                sourceNonCat.BindData();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
            }
        }

        public void updateSearchList()
        {
            // Call after ShipToCollection changes so the ship-to filter searches current names.
            hashSet = sourceNonCat.ShipToCollection.Count > 0 ? new HashSet<string>(sourceNonCat.ShipToCollection.Values) : new HashSet<string>();
        }

        void WOTxtUnfocused(object sender, FocusEventArgs e)
        {
            var header = App.Database.GetOrderHeader();
            // Validation runs only when the entry loses focus; null text is passed on as an empty
            // string.
            if (!e.IsFocused)
            {
                sourceNonCat.ValidateWO(WO_Entry.Text ?? string.Empty);

            }
        }
        
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Navigation is started without awaiting; returning true stops the platform's
                // default back action.
                var x = Shell.Current.GoToAsync("//HomePageScreen");
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }
        private void Shipto_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    sourceNonCat.ShipToListVisible = false;
                }
                else
                {
                    sourceNonCat.ShipToListVisible = true;
                    // Lowercasing both sides gives a case-insensitive substring match, so "ave"
                    // matches "Main AVE".
                    var list = hashSet.Where(i => i.ToLower().Contains(e.NewTextValue.ToLower()));
                    if (list.Count() > 0)
                    {
                        // Each row is 27 units tall, capped at 300: 5 matches give 135, while 12
                        // matches would give 324 and so become 300.
                        sourceNonCat.ShipToListHeight = list.Count() * 27 <= 300 ? (list.Count() * 27) : 300;
                        shiptoListView.ItemsSource = list;
                    }
                    else
                        sourceNonCat.ShipToListVisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());
                // On error the dropdown is hidden so a stale list is not left showing.
                sourceNonCat.ShipToListVisible = false;
            }
        }

        private async void shiptoListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below fires this handler again with null, which the
                // whitespace check ignores.
                var item = e.SelectedItem as string;
                if (!string.IsNullOrWhiteSpace(item))
                {
                    // Reverse lookup by display name takes the first key with that value; with no
                    // match the pair's key is null.
                    var pair = sourceNonCat.ShipToCollection.FirstOrDefault(x => x.Value == item);
                    // A ship-to within distance is accepted directly; otherwise the user must
                    // confirm, and cancelling keeps the previous ship-to and leaves the list open.
                    if (sourceNonCat.CheckDistance(pair.Key))
                    {
                        sourceNonCat.CurrentOrderDetails.ShipToDisplayName = item;
                        sourceNonCat.CurrentOrderDetails.ShipTo = pair.Key;
                        sourceNonCat.ShipToListVisible = false;
                    }
                    else if (await Shell.Current.DisplayAlert(AppResources.RequestingConfirmation, AppResources.DistanceDoyouwanttoproceed, AppResources.Ok, AppResources.Cancel))
                    {
                        sourceNonCat.CurrentOrderDetails.ShipToDisplayName = item;
                        sourceNonCat.CurrentOrderDetails.ShipTo = pair.Key;
                        sourceNonCat.ShipToListVisible = false;
                    }
                }

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString());

            }
            // Runs even after an exception, so the entry always loses focus after a pick.
            shipto_entry.Unfocus();
        }

    
    }
}
