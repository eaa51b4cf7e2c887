using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.Resources;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Backs Views/FavouriteOrderDetail, where the user names the category, sub-category,
    /// description and image of an order that is being saved as a favourite.
    /// </summary>
    public class FavouriteOrderDetailVM : FavouriteOrderModel
    {
        public OrderDetailsBO orders { get; set; }
        public string Base64String { get; set; }

        public FavouriteOrderDetailVM(OrderDetailsBO orderdetails)
        {
            try
            {
                orders = orderdetails;
                Base64String = string.Empty;
                TempList = App.Database.GetFavOrderCategory();
                FavOrderCategorylist = new ObservableCollection<FavOrder_CategoryBO>(TempList);
                CateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList.GroupBy(x => x.Order_Category).Select(x => x.First()));
                SubCateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList);
                Heightoflist = 150;
                CategorySearchTextChange = new Command(CategorySearchTextChanged);
                SubCategorySearchTextChange = new Command(SubCategorySearchTextChanged);
                ShowlistCommand = new Command<string>(ShowListTapped);
                CategoryitemTapped = new Command<string>(CategoryItemTapped);
                Uploadtapped = new Command(async () => await uploadImage());
                UndoTapped = new Command(UndoImageTapped);
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void CategorySearchTextChanged()
        {
            try
            {
                string text = (CategoryText ?? string.Empty).Trim().ToLower();
                CateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList.Where(x => (x.Order_Category ?? string.Empty).ToLower().Contains(text))
                    .GroupBy(x => x.Order_Category).Select(x => x.First()));
                ShowCategoryvisible = text != string.Empty && CateGoryList.Count > 0;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        private void SubCategorySearchTextChanged()
        {
            try
            {
                string text = (SubCategoryText ?? string.Empty).Trim().ToLower();
                SubCateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList.Where(x => x.Order_Category == CategoryText
                    && (x.Order_Sub_Category ?? string.Empty).ToLower().Contains(text)));
                ShowSubCategoryvisible = text != string.Empty && SubCateGoryList.Count > 0;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// The arrow beside each entry opens ("Category" or "SubCategory") the whole list, or
        /// closes it when it is open.
        /// </summary>
        private void ShowListTapped(string listType)
        {
            try
            {
                if (listType == "Category")
                {
                    CateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList.GroupBy(x => x.Order_Category).Select(x => x.First()));
                    ShowCategoryvisible = !ShowCategoryvisible && CateGoryList.Count > 0;
                    ShowSubCategoryvisible = false;
                }
                else
                {
                    SubCateGoryList = new ObservableCollection<FavOrder_CategoryBO>(TempList.Where(x => x.Order_Category == CategoryText));
                    ShowSubCategoryvisible = !ShowSubCategoryvisible && SubCateGoryList.Count > 0;
                    ShowCategoryvisible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Both lists share this command; the open list decides which entry takes the value.
        /// </summary>
        private void CategoryItemTapped(string value)
        {
            if (ShowCategoryvisible)
            {
                CategoryText = value;
                ShowCategoryvisible = false;
            }
            else
            {
                SubCategoryText = value;
                ShowSubCategoryvisible = false;
            }
        }

        private void UndoImageTapped()
        {
            Image = null;
            Base64String = string.Empty;
            IsImageVisible = false;
        }

        /// <summary>
        /// Lets the user capture or pick the order's image; Base64String stays as it was when the
        /// user cancels.
        /// </summary>
        public async Task uploadImage()
        {
            try
            {
                string action = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null,
                    AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);
                var imagedetailsresp = await new ImageUploadHelper().ImageAction(action);
                if (imagedetailsresp != null && imagedetailsresp.Image != null)
                {
                    Image = imagedetailsresp.Image;
                    Base64String = imagedetailsresp.ImageByteCode;
                    IsImageVisible = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
