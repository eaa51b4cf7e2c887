/*
 * A page that collects a category, subcategory and optional description for a favourite order and
 * passes them to its subscribers through the Click event. The constructor builds the view model
 * from the given order details and binds it to the page. When the button is pressed, the handler
 * checks the required fields and may offer to add an image. It then cleans the entry text, builds
 * a FavouriteOrderDetailBo, stores a new category pair through the view model list and
 * App.Database, and raises Click.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.Resources;
using NortaTro.Models;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavouriteOrderDetail : ContentPage
    {
        public event EventHandler<FavouriteOrderDetailBo> Click;
        FavouriteOrderDetailVM vm;
        public FavouriteOrderDetail(OrderDetailsBO orderdetails)
        {
            // The view model holds the order line items, the picked image as Base64String and the
            // category list, all of which Button_Clicked reads.
            vm = new FavouriteOrderDetailVM(orderdetails);
            InitializeComponent();
            BindingContext = vm;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Category and subcategory are both required; the description may be blank.
            if (!string.IsNullOrWhiteSpace(Order_Id_Entry.Text) && !string.IsNullOrWhiteSpace(Sub_Order_Id_Entry.Text))
            {
                // Category and description are read before the cleanup below, so the object keeps
                // their raw text, while the subcategory uses the cleaned entry text.
                string Order_Category = Order_Id_Entry.Text;
                string Order_Desc = Order_Desc_Entry.Text;

                try
                {
                    // The prompt appears only when no line item's image URL contains "https" in
                    // any letter case and no image has been picked yet. Accepting uploads an image
                    // and returns without raising Click, so the user must press again. A null
                    // ImageURL throws here, is logged, and saving carries on.
                    if (vm.orders.LineItemBOs.Where(x => x.ImageURL.ToLower().Contains("https")).FirstOrDefault() == null && string.IsNullOrEmpty(vm.Base64String))
                    {
                        if (await Shell.Current.DisplayAlert(AppResources.Confirmation, AppResources.DoyouWantAddImage, AppResources.Ok, AppResources.Cancel))
                        {
                            await vm.uploadImage();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
                // Apostrophes are removed and the text is trimmed, and a blank description becomes
                // a single space.
                if (string.IsNullOrWhiteSpace(Order_Id_Entry.Text))
                {
                    Order_Id_Entry.Text = " ";
                }
                else
                {
                    Order_Id_Entry.Text = Order_Id_Entry.Text.Replace("'", "").Trim();
                }
                if (string.IsNullOrWhiteSpace(Sub_Order_Id_Entry.Text))
                {
                    Sub_Order_Id_Entry.Text = " ";
                }
                else
                {
                    Sub_Order_Id_Entry.Text = Sub_Order_Id_Entry.Text.Replace("'", "").Trim();
                }
                if (string.IsNullOrWhiteSpace(Order_Desc_Entry.Text))
                {
                    Order_Desc_Entry.Text = " ";
                }
                else
                {
                    Order_Desc_Entry.Text = Order_Desc_Entry.Text.Replace("'", "").Trim();
                }
                FavouriteOrderDetailBo favOrderBO = new FavouriteOrderDetailBo();
                favOrderBO.OrderCategory = Order_Category;
                favOrderBO.OrderSubCategory = Sub_Order_Id_Entry.Text;
                favOrderBO.OrderDescription = Order_Desc;
                favOrderBO.ImageByte = vm.Base64String;
                // The name uses a 12-hour clock, so 3:07:09 PM gives IMG_030709.jpg.
                favOrderBO.FileName = "IMG_" + DateTime.Now.ToString("hhmmss") + ".jpg";
                Order_Detail_Error.IsVisible = false;
                FavOrder_CategoryBO favOrderCategory = new FavOrder_CategoryBO()
                {
                    Order_Category = favOrderBO.OrderCategory,
                    Order_Sub_Category = favOrderBO.OrderSubCategory            
                };
                // A pair that Contains reports as missing is added, and the whole list is then
                // sent to InsertFavCategory.
                if (!vm.FavOrderCategorylist.Contains(favOrderCategory))
                {
                    vm.FavOrderCategorylist.Add(favOrderCategory);
                    App.Database.InsertFavCategory(vm.FavOrderCategorylist.ToList());
                }
                
                Click(this, favOrderBO);
            }
            else
            {
                // The message depends on which field is blank: both, only the category, or only
                // the subcategory.
                if (string.IsNullOrWhiteSpace(Order_Id_Entry.Text) && string.IsNullOrWhiteSpace(Sub_Order_Id_Entry.Text))
                {
                    Order_Detail_Error.Text = AppResources.Pleasefill;
                    Order_Detail_Error.IsVisible = true;
                }
                else if (string.IsNullOrWhiteSpace(Order_Id_Entry.Text))
                {
                    Order_Detail_Error.Text = AppResources.PleaseFillYourCategory;
                    Order_Detail_Error.IsVisible = true;
                }
                else if (string.IsNullOrWhiteSpace(Sub_Order_Id_Entry.Text))
                {
                    Order_Detail_Error.Text = AppResources.PleaseFillYourSubCategory;
                    Order_Detail_Error.IsVisible = true;
                }

            }
        }

        /// <summary>
        /// A tap anywhere the recognizer is attached hides the suggestion list.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            vm.Showlistvisible = false;
        }

    }
}
