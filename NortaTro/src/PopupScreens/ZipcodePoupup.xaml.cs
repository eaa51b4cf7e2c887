/*
 * A popup that asks for a zip code and, when not in pickup mode, also a country code picked from a
 * list loaded from the local database. The constructor sets the mode, labels, list and size. The
 * entry and list handlers filter the codes and write the chosen one to the shared cart view model.
 * The OK and cancel buttons build a result string and pass it both to the Okclick event and to
 * Dismiss. Outside pickup mode a non-null view model is needed, since the constructor and handlers
 * read and write it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.CommunityToolkit.UI.Views;
using NortaTro.ViewModels;
using NortaTro.Resources;
using Acr.UserDialogs;
using NortaTro.Common;
using NortaTro.Tables;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZipcodePoupup : Popup
    {
        /// <summary>
        /// Raised with the same string that is then given to Dismiss, so listeners see the result
        /// before the popup closes.
        /// </summary>
        public event EventHandler<string> Okclick;
        public ShoppingCartViewModel CartViewModel { get; set; }

       

        /// <summary>
        /// True means only a zip code is asked for; false adds the country code entry, its list and
        /// the "CANCEL" result.
        /// </summary>
        private bool IsPickupBoolean = true;
        public ZipcodePoupup(bool IsPickup=true, ShoppingCartViewModel shoppingCartViewModel =null)
        {
            try
            {
                InitializeComponent();
                CartViewModel = shoppingCartViewModel;
                BindingContext = CartViewModel;
                // Starts with an empty source so the list view has items to bind to before any
                // filtering runs.
                CountryCodeListView.ItemsSource = new List<string>();

                IsPickupBoolean = IsPickup;

                if (IsPickupBoolean == false)
                {
                   
                    CountryCodeLabel.IsVisible = true;

                    ZipCodeLabel.Text = AppResources.Pleaseenteryourhalzipcode;
                    CountryCodeLabel.Text = AppResources.Pleaseenteryourhalcountrycode ;
                    // Clears any code kept on the view model from earlier, so the popup opens with
                    // nothing selected.
                    shoppingCartViewModel.SelectedCountryCode = null;
                    CountryCodePlaceHolder.Placeholder = AppResources.Select;
                    // The list holds only the two-character country codes from the database rows.
                    shoppingCartViewModel.CountryCodeList = new List<string>( from x in App.Database.GetHALCountryCode() select x.COUNTRY_2CHAR).ToList();
                    this.Size = new Xamarin.Forms.Size(300, 350);
                }
                else
                {
                    CountryCodeLabel.IsVisible = false;
                    ZipCodeLabel.Text = AppResources.Pleaseenteryourzipcode;
                    CountryCodeFrame.IsVisible = false;
                    this.Size = new Xamarin.Forms.Size(290, 210);
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
             }

        }


        /// <summary>
        /// In non-pickup mode the result is zip and code joined by "+": zip "12345" with code "DE"
        /// gives "12345+DE". With no zip and no code the result is "". With no zip and a code the
        /// null text concatenates as empty, giving "+DE".
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {

            if (IsPickupBoolean == false)
            {
                if(zipcode.Text == null)
                {
                    if (CartViewModel.SelectedCountryCode == null || CartViewModel.SelectedCountryCode == AppResources.Select)
                    {
                        Okclick?.Invoke(this, "");
                        Dismiss("");
                        return;
                    }
                }
                if (string.IsNullOrEmpty(CartViewModel.SelectedCountryCode) || CartViewModel.SelectedCountryCode == AppResources.Select)
                {
                    // With a zip but no country chosen the code becomes a single space, so "12345"
                    // gives "12345+ ".
                    CartViewModel.SelectedCountryCode = " ";
                }
                
                Okclick?.Invoke(this, zipcode.Text + "+" + CartViewModel.SelectedCountryCode);
                Dismiss(zipcode.Text + "+" + CartViewModel.SelectedCountryCode);
                return;
            }

            // In pickup mode the result is the zip text alone, or "" when nothing was typed.
            if (zipcode.Text == null)
            {
                Okclick?.Invoke(this, "");
                Dismiss("");
                return;
            }
            Okclick?.Invoke(this, zipcode.Text);
            Dismiss(zipcode.Text);
        }

        /// <summary>
        /// Cancel yields "CANCEL" only in non-pickup mode; in pickup mode it yields "", which the
        /// caller cannot tell apart from OK with no zip.
        /// </summary>
        private void Button_Clicked_1(object sender, EventArgs e)
        {
            if (IsPickupBoolean == false)
            {
                Okclick?.Invoke(this, "CANCEL");
                Dismiss("CANCEL");
                return;
            }
            Okclick?.Invoke(this, "");
            Dismiss("");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           CartViewModel.SelectedCountryCode = null;
        }


        private void CountryCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string.IsNullOrEmpty(e.NewTextValue);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }

        /// <summary>
        /// Typed text filters the codes by case-insensitive substring match. Each row is 27 high,
        /// capped at 300: 5 matches give 135, 12 matches give 324, which is cut to 300. More than
        /// two matches make the popup 550 tall, otherwise 350.
        /// </summary>
        private void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(e.NewTextValue) || CartViewModel.SelectedCountryCode == AppResources.Select || string.IsNullOrEmpty(e.NewTextValue))
                {
                    CartViewModel.CountryCodeListVisible = false;
                    ZipCodepopup.Size = new Xamarin.Forms.Size(290, 350);
                }
                else
                {
                    CartViewModel.CountryCodeListVisible = true;
                    // This is a deferred query, so it runs again on each Count() call and when the
                    // list view enumerates it.
                    var autocompletedata = from i in CartViewModel.CountryCodeList where i.ToLower().Contains((e.NewTextValue).ToLower()) select i;
                    if (autocompletedata.Count() > 0)
                    {
                        CartViewModel.CountryCodeListHeight = autocompletedata.Count()* 27 <= 300 ?  autocompletedata.Count() * 27 : 300;
                        CountryCodeListView.ItemsSource = autocompletedata;
                        CartViewModel.CountryCodeDDListVisible = false;
                        if (autocompletedata.Count() > 2)
                        {
                            ZipCodepopup.Size = new Xamarin.Forms.Size(290, 550);
                        }
                        else
                        {
                            ZipCodepopup.Size = new Xamarin.Forms.Size(290, 350);
                        }
                    }
                    else
                    {
                        CartViewModel.CountryCodeListVisible = false;
                        ZipCodepopup.Size = new Xamarin.Forms.Size(290, 350);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
               

                // On any failure the suggestion list is hidden so a half-updated list is not left
                // showing.
                CartViewModel.CountryCodeListVisible = false;
              
            }
        }

        private void CountryCodeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as string;
                if (!string.IsNullOrWhiteSpace(item))
                {

                    // Stores the first list entry that contains the selected text.
                    var selectedItem = CartViewModel.CountryCodeList.FirstOrDefault(x => x.Contains(item));

                    if (selectedItem != null)
                    {
                        CartViewModel.SelectedCountryCode = selectedItem;
                        CartViewModel.CountryCodeListVisible = false;
                        ZipCodepopup.Size = new Xamarin.Forms.Size(290, 350);
                    }
                    else
                    {
                        CartViewModel.CountryCodeListVisible = true;
                        ZipCodepopup.Size = new Xamarin.Forms.Size(290, 550);
                    }
                }
                ((ListView)sender).SelectedItem = null;
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            // Runs even after an exception, so the entry always loses focus and the unfocus
            // handler shows the buttons again.
            CountryCodePlaceHolder.Unfocus();

        }


        /// <summary>
        /// Shows the whole code list unfiltered, using the same 27-per-row height rule capped at
        /// 300.
        /// </summary>
        public void DropDownButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                CartViewModel.CountryCodeListVisible = true;
                var items = CartViewModel.CountryCodeList;
                if (items.Count() > 0)
                {
                    CartViewModel.CountryCodeListHeight = items.Count() * 27 <= 300 ? items.Count() * 27 : 300;
                    CountryCodeListView.ItemsSource = items;
                    CartViewModel.CountryCodeDDListVisible = false;
                    ZipCodepopup.Size = new Xamarin.Forms.Size(290, 550);
                }
                else
                {
                    // An empty code list hides the dropdown and returns the popup to its smaller
                    // height.
                    CartViewModel.CountryCodeListVisible = false;
                    ZipCodepopup.Size = new Xamarin.Forms.Size(290, 350);
                }
            }
            catch(Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                } 
        }

        private void CountryCodePlaceHolder_Focused(object sender, FocusEventArgs e)
        {
            // The OK and cancel buttons are hidden while the country entry has focus, leaving room
            // for the list.
            ButtonGrid.IsVisible = false;
        }

        private void CountryCodePlaceHolder_Unfocused(object sender, FocusEventArgs e)
        {
            ButtonGrid.IsVisible = true;
        }
    }

}
