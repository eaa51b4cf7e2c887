/*
 * Lets the user share either favourite items or order details with a colleague picked from a
 * searchable employee list, plus a region picker. The constructor that runs sets IsFavItem, which
 * later decides whether saving calls ShareItemTapped or ShareOrderTapped on the view model. Both
 * constructors hand the RegionPicker control to the view model before binding it. Typing in the
 * employee box filters the view model's names into EmpList and sets its dropdown and error flags.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Resources;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SharePopup : Popup
    {
        SharePopupViewModel ViewModel;
        public bool IsFavItem { get; set; }
        ProgressBarView progressBar = new ProgressBarView();
        /// <summary>
        /// Read once when the popup is created; it is used only to keep the current user out of the
        /// employee suggestions.
        /// </summary>
        private string CurrUsersEmail = App.Database.GetCurrentUserDetails().EmailAddress;

        public SharePopup(List<BOs.FavItemListBO> obj)
        {
            InitializeComponent();
            IsFavItem = true;
            ViewModel = new SharePopupViewModel(obj);
            // The view model receives the picker control itself, not just a bound value, so it
            // must be set before BindingContext.
            ViewModel._pickerObj = RegionPicker;
            BindingContext = ViewModel;
        }

        public SharePopup(List<BOs.OrderDetailsBO> obj)
        {
            InitializeComponent();
            IsFavItem = false;
            ViewModel = new SharePopupViewModel(obj);
            ViewModel._pickerObj = RegionPicker;
            BindingContext = ViewModel;
        }

        private void CanelTapped(object sender, EventArgs e)
        {
            Dismiss("close");
        }

        /// <summary>
        /// The popup stays open when the share returns false, so the user can correct the input and
        /// tap save again.
        /// </summary>
        private async void save_tapped(object sender, EventArgs e)
        {
            if (IsFavItem == true)
            {
                bool shareitem =await ViewModel.ShareItemTapped();
                if (shareitem == true)
                {
                    Dismiss("close");
                }
            }
            else
            {
                bool shareitem = await ViewModel.ShareOrderTapped();
                if (shareitem == true)
                {
                    Dismiss("close");
                }
            }
        }

        private void EmployeeTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ViewModel.IsSelectedListEmpty = true;
                if (ViewModel.EmpName != null)
                {
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        ViewModel.PlaceholderEmpSearchText = AppResources.Searchemployee;
                    }
                    // Case-insensitive match on the typed text, also dropping the current user's own
                    // entry (found by e-mail), so the user is not offered to themselves. Empty text
                    // matches every remaining colleague.
                    var suggestions = ViewModel.EmpName.Where(
                   i => i.FullName.ToLower().Contains(e.NewTextValue.ToLower()) && !i.FullName.EndsWith(" - " + CurrUsersEmail, StringComparison.OrdinalIgnoreCase));
                    // Count() runs the deferred query; ItemsSource receives the query itself,
                    // which is filtered again whenever the list enumerates it.
                    if (suggestions.Count() > 0)
                    {
                        ViewModel.FullnameDDVis = true;
                        EmpList.ItemsSource = suggestions;
                    }
                    else {
                        ViewModel.FullnameDDVis = false; 
                    }
                    // For example, typing "zz" with no match hides the dropdown and shows the
                    // error, while clearing the box hides the error.
                    if (!string.IsNullOrWhiteSpace(e.NewTextValue)) {
                        ViewModel.EmpErrMsg = ViewModel.FullnameDDVis == false ? true : false;
                    } else {
                        ViewModel.EmpErrMsg = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while filtering is logged instead of thrown, leaving the flags as
                // they were last set.
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Tapping anywhere on the region area moves focus to the picker.
                RegionPicker.Focus();
            }
            catch (Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
