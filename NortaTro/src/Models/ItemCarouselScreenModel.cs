/*
 * Holds a bindable image list for a carousel, the current position and a display string for the
 * image count. An auto-property command is supplied from outside.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class ItemCarouselScreenModel : BaseViewModel
    {
        #region properities

        ObservableCollection<ItemCarouselBO> _imagelist;
        public ObservableCollection<ItemCarouselBO> imageList
        {
            get { return _imagelist; }
            set { SetProperty(ref _imagelist, value); }
        }
        int _position;
        /// <summary>
        /// Starts at 0. Nothing here keeps it within the bounds of imageList or refreshes
        /// imageCount when it moves, so the caller must update both.
        /// </summary>
        public int position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        string _imagecount;
        /// <summary>
        /// A string, not a number. Any text such as a position-of-total label is built by the
        /// caller.
        /// </summary>
        public string imageCount
        {
            get { return _imagecount; }
            set { SetProperty(ref _imagecount, value); }
        }

        #endregion
        public ICommand imageIndicatorCommand { get; set; }
    }
}
