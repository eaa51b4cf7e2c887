/*
 * Holds a favorite order's category, subcategory, description, and an image with its file name as
 * bindable properties. Each setter goes through SetProperty from BaseViewModel, and the class has
 * no other logic. The image is kept as a string in ImageByte, not as a byte array.
 */
#region Using Directives
using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    public class FavouriteOrderDetailBo : BaseViewModel
    {
        private string _OrderCategory;
        public string OrderCategory
        {
            get => _OrderCategory;
            set => SetProperty(ref _OrderCategory, value);
        }

        private string _OrderSubCategory;
        public string OrderSubCategory
        {
            get => _OrderSubCategory;
            set => SetProperty(ref _OrderSubCategory, value);
        }

        private string _OrderDescription;
        public string OrderDescription
        {
            get => _OrderDescription;
            set => SetProperty(ref _OrderDescription, value);
        }

        private string _imgbytes;
        public string ImageByte
        {
            get => _imgbytes;
            set => SetProperty(ref _imgbytes, value);
        }

        private string _filename;
        public string FileName
        {
            get => _filename;
            set => SetProperty(ref _filename, value);
        }




    }
}
