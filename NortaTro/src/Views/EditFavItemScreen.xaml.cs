/*
 * A Xamarin.Forms page bound to a passed FavItemViewModel that, on each appearance, hides its
 * suggestion, undo and dropdown elements and reloads the category list from the database.
 * Exceptions are logged, not rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditFavItemScreen : ContentPage
    {
        public FavItemViewModel obj1;
        public EditFavItemScreen(FavItemViewModel obj)
        {
            try
            {

            // Keeping the view model in obj1 lets OnAppearing reset it on every visit.
            BindingContext = obj1 = obj;
            InitializeComponent();

            }
            catch (Exception ex)
            {

                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);

            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                obj1.ShowCategorySuggestion = false;
                obj1.ShowSubCategorySuggestion = false;
                obj1.IsUndovisible = false;
                obj1.DDownVisible = false;

                obj1.TempFavCategoryList = App.Database.GetFavoriteItemCategory();
                // Removes blank categories from the reloaded list.
                obj1.TempFavCategoryList.RemoveAll(x => x.Equals(string.Empty));
            }
            catch (Exception exc)
            {
                Common.ExceptionHandling.writeExceptionData(exc.ToString(), false);
            }
        }
    }
}
