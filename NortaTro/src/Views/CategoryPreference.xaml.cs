/*
 * Shows a category preference page whose view model is built from a template name, optionally with
 * a DataSet, and set as the page's BindingContext. The view model's Savepreference event is
 * re-raised through this page's SavePreference event with the page as sender, so subscribers only
 * need the page. Search, refresh, select-all and back-button handling all hand off to the view
 * model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.BOs;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Data;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPreference : ContentPage
    {
        CategoryPreferenceViewModel categoryPreference;


        public CategoryPreference(string TemplateName)
        {
            // Any failure here is logged through writeExceptionData instead of being rethrown, so
            // the constructor still returns a page.
            try
            {
                InitializeComponent();

                this.categoryPreference = new CategoryPreferenceViewModel(TemplateName);
                BindingContext = this.categoryPreference;

                // Relays the view model's string payload unchanged but replaces the sender with
                // this page.
                categoryPreference.Savepreference += (s, str) =>
                {
                    SavePreference?.Invoke(this, str);
                };

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        public CategoryPreference(string TemplateName, DataSet ds)
        {
            try
            {
                InitializeComponent();

                this.categoryPreference = new CategoryPreferenceViewModel(TemplateName, ds);
                BindingContext = this.categoryPreference;

                categoryPreference.Savepreference += (s, str) =>
                {
                    SavePreference?.Invoke(this, str);
                };

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }

        }

        public event EventHandler<string> SavePreference;


        protected override bool OnBackButtonPressed()
        {
             try
            {
                // Default back navigation runs only when the view model returns true; returning
                // true otherwise consumes the press and keeps the page open.
                if (categoryPreference.BackButtonPressed())
                    return base.OnBackButtonPressed();
                else
                    return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text change runs the search again and does not pass the event arguments on.
            categoryPreference.SearchList();
        }

        private void Refresh_Clicked(object sender, EventArgs e)
        {
            categoryPreference.RefreshTapped();
        }

        private void SelectAll_Clicked(object sender, EventArgs e)
        {
            categoryPreference.SelectAllTapped();
        }
    }
}
