/*
 * Binds the page's category and sub-category entries and lists to view-model properties by name.
 * Each entry's text and each list's visibility, height and items then follow the page's
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
namespace NortaTro.Views
{
    public partial class FavouriteOrderDetail : ContentPage
    {
        public FavouriteOrderDetail()
        {
            // Must run before ApplyBindings, because it creates the named controls that
            // ApplyBindings uses.
            InitializeComponent();
            ApplyBindings();
        }

        private void ApplyBindings()
        {
            Order_Id_Entry.SetBinding(Entry.TextProperty, nameof(FavouriteOrderDetailVM.CategoryText));
            CategoryList.SetBinding(IsVisibleProperty, nameof(FavouriteOrderDetailVM.ShowCategoryvisible));
            CategoryList.SetBinding(HeightRequestProperty, nameof(FavouriteOrderDetailVM.Heightoflist));
            CategoryList.SetBinding(ListView.ItemsSourceProperty, nameof(FavouriteOrderDetailVM.CateGoryList));

            Sub_Order_Id_Entry.SetBinding(Entry.TextProperty, nameof(FavouriteOrderDetailVM.SubCategoryText));
            SubCategoryList.SetBinding(IsVisibleProperty, nameof(FavouriteOrderDetailVM.ShowSubCategoryvisible));
            // Both lists bind the same Heightoflist property, so they always request the same
            // height.
            SubCategoryList.SetBinding(HeightRequestProperty, nameof(FavouriteOrderDetailVM.Heightoflist));
            SubCategoryList.SetBinding(ListView.ItemsSourceProperty, nameof(FavouriteOrderDetailVM.SubCateGoryList));
        }
    }
}
