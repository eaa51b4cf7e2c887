/*
 * One carousel entry: an image path string and a selection flag, which starts false. Both setters
 * route through SetProperty.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class ItemCarouselBO :BaseViewModel
    {
        string _imageSource;
        bool _imageSelected=false;

        public string imageSource
        {
            get { return _imageSource; }
            set
            {
                SetProperty(ref _imageSource, value);
            }
        }
        public bool imageSelected
        {
            get { return _imageSelected; }
            set
            {
                SetProperty(ref _imageSelected, value);
            }
        }
    }
}
