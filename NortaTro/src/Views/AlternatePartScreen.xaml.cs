/*
 * Shows a page for a list of favourite items. The constructor attaches a generated item template
 * to MainList, then builds the view model from the list and binds it. Each time the page appears,
 * it loads data through that view model. Errors in both steps are logged, not rethrown.
 */
using System;
using Acr.UserDialogs;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using NortaTro.BOs;
using NortaTro.Common;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlternatePartScreen : ContentPage
    {
        AlternatePartScreenVM _alternatePartsScreenVM;

        #region Constructer
        public AlternatePartScreen(List<FavItemListBO> itemList)
        {
            try
            {
                InitializeComponent();
                BindableLayout.SetItemTemplate(MainList, CreateAlternatePartGroupTemplate());
                _alternatePartsScreenVM = new AlternatePartScreenVM(itemList);
                BindingContext = _alternatePartsScreenVM;

            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                // Data loads only while the view model's isPagePushed flag is true. Otherwise
                // appearing keeps the current data.
                if (_alternatePartsScreenVM.isPagePushed)
                {
                    await _alternatePartsScreenVM.bindData();
                }
            }
            catch (Exception e)
            {
                // If the constructor failed, the view model may be null, and the resulting
                // exception is logged here.
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }
        #endregion


    }
}
