using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    /// <summary>
    /// Saves an item as a favourite under the user's category and sub-category. Save is raised
    /// with the view model's result ("Save" or "Error") once the server has answered.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFavItemScreen : ContentPage
    {
        public event EventHandler<string> Save;
        private readonly AddFavItemViewModel ViewModel;

        public AddFavItemScreen(CatItemDetailsBO CatItemDetObj)
        {
            InitializeComponent();
            BindingContext = ViewModel = new AddFavItemViewModel(CatItemDetObj, this);
            ViewModel.SaveEvent += (sender, result) => Save?.Invoke(this, result);
        }

        public AddFavItemScreen(SearchListBO SearchListObj)
        {
            InitializeComponent();
            BindingContext = ViewModel = new AddFavItemViewModel(SearchListObj, this);
            ViewModel.SaveEvent += (sender, result) => Save?.Invoke(this, result);
        }

        private void CategoryEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.CategorySearchTextChange.Execute(null);
        }

        private void SubCategoryEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.SubCategorySearchTextChange.Execute(null);
        }

        private void CategoryEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.CategoryEntryUnFoucused.Execute(null);
        }

        private void SubCategoryEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.SubCategoryEntryUnFoucused.Execute(null);
        }

        private void CategorySuggestionList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel.CategoryListTapped.Execute(e.Item as string);
        }

        private void SubCategorySuggestionList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel.SubCategoryListTapped.Execute(e.Item as string);
        }
    }
}
