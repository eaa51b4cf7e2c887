/*
 * Rebuilds the search page's preference summaries each time it appears. It clears the supplier,
 * category and manufacturer summary strings on Homepagevm and rebuilds them as comma-separated
 * descriptions from the database lists. It then sets pickup-supplier visibility from a stored
 * preference. It also asks the title view to refresh its cart and unread-notification counts, and
 * a helper builds the one-line label template for search suggestions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.Tables;
using NortaTro.BOs;
using Xamarin.Essentials;
using System.Data;

namespace NortaTro.Views
{
    public partial class SearchPageScreen : ContentPage
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The loops below append to the current text, so without this reset each
                // reappearance would add to the previous summary.
                Homepagevm.SelectedSuppText = Homepagevm.SelectedCatText = Homepagevm.SelectedManfText = "";
                Homepagevm.catds = new DataSet();
                App.Database.GetAllCategories();
                #region dictionary for trade class
                App.Database.GetUserDictionary("Trade");
                #endregion
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

                // The stored value is compared with enum names turned into strings further down;
                // if the key is missing, NotSelected is returned and falls to the hidden branch.
                string currentState = Preferences.Get("IspickupSupplier", PreferenceState.NotSelected.ToString());
                List<SupplierTable> supplierlist = App.Database.GetSupplierList();
                // Sorting by description makes the supplier summary alphabetical.
                supplierlist = supplierlist.OrderBy(x => x.Description).ToList();
                if (supplierlist != null && string.IsNullOrWhiteSpace(Homepagevm.SelectedCatText))
                {
                    foreach (SupplierTable seltable in supplierlist.Where(x => x.IsSelected))
                    {
                        Homepagevm.SelectedSuppText = string.IsNullOrWhiteSpace(Homepagevm.SelectedSuppText) ? seltable.Description :
                                Homepagevm.SelectedSuppText + "," + seltable.Description;
                    }
                }
                List<CategoryPreferenceTable> selectedCategory = App.Database.GetSelectedCategoryList();
                if (selectedCategory != null)
                {
                    foreach (CategoryPreferenceTable selcategory in selectedCategory)
                    {
                        // Only the category summary skips repeats: a description is appended only
                        // when it exactly matches none of the comma-split parts, so Paint, Paint,
                        // Tools gives "Paint,Tools".
                        Homepagevm.SelectedCatText = string.IsNullOrWhiteSpace(Homepagevm.SelectedCatText) ? selcategory.Description :
                            (Homepagevm.SelectedCatText.Split(',').Where(x => x == selcategory.Description).Count() == 0 ? Homepagevm.SelectedCatText + "," + selcategory.Description : Homepagevm.SelectedCatText);
                    }
                }
                List<ManufacturerTable> manufacturerList = App.Database.GetManufacturerList();
                if (manufacturerList != null)
                {
                    foreach (ManufacturerTable seltable in manufacturerList.Where(x => x.IsSelected))
                    {
                        // Manufacturers are joined in list order, without sorting or skipping
                        // repeats.
                        Homepagevm.SelectedManfText = string.IsNullOrWhiteSpace(Homepagevm.SelectedManfText) ? seltable.Description :
                                   Homepagevm.SelectedManfText + "," + seltable.Description;
                    }
                }
                SetStyles();
                // Pickup shows the option and limits results to pickup suppliers; ShipTo shows it
                // without the limit; any other value hides it and leaves PickupSuppliersOnly as it
                // was.
                if (currentState == PreferenceState.Pickup.ToString())
                {
                    Homepagevm.PickupSupplierVisible = true;
                    Homepagevm.PickupSuppliersOnly = true;
                }
                else if (currentState == PreferenceState.ShipTo.ToString())
                {
                    Homepagevm.PickupSupplierVisible = true;
                    Homepagevm.PickupSuppliersOnly = false;
                }
                else
                {
                    Homepagevm.PickupSupplierVisible = false;
                }
            }
            catch (Exception ex)
            {
                // An exception skips all later steps and is only logged, so the page shows
                // whatever summaries were already set.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private DataTemplate CreateSuggestionTemplate()
        {
            // The factory runs once per suggestion row, so each row gets its own label.
            return new DataTemplate(() =>
            {
                Label suggestionLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["NormalText"],
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0, 2),
                    Margin = new Thickness(0, 2),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                // The "." path binds Text to the item itself, so each suggestion shows as its
                // string form on one line, cut off at the end.
                suggestionLabel.SetBinding(Label.TextProperty, ".");
                return suggestionLabel;
            });
        }
    }
}
