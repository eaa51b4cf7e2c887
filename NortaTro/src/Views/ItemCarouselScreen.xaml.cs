/*
 * Shows a set of images in a carousel, opening at a given index with the item ID as the page
 * title. The view model holds the image list and the current position, and each carousel position
 * change updates it and keeps the count label and the indicator strip in step.
 */
using System;
using System.Collections.Generic;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemCarouselScreen : ContentPage
    {
        ItemCarouselScreenVM itemCarouselScreenVM;

        public ItemCarouselScreen(List<string> imgList, int imgPosition,string itemID)
        {
            try
            {
                InitializeComponent();

                // The same view model instance is kept in a field so that the position handler can
                // update it directly.
                BindingContext = itemCarouselScreenVM = new ItemCarouselScreenVM(imgList, imgPosition);

                Title = itemID;

                indicator.ScrollTo(imgPosition, position: ScrollToPosition.MakeVisible, animate: true);
                // With a single image there is nothing to count or swipe to, so the counter is
                // hidden and swiping is turned off.
                CountFrame.IsVisible = itemCarouselScreenVM.imageList.Count > 1;
                carouselView.IsSwipeEnabled = itemCarouselScreenVM.imageList.Count > 1;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        void carouselView_PositionChanged(System.Object sender, Xamarin.Forms.PositionChangedEventArgs e)
        {
            itemCarouselScreenVM.updateIndicator(e.CurrentPosition);
            // The position is read after updateIndicator has run, and it is zero-based, so
            // position 1 of 3 images gives "2/3".
            itemCarouselScreenVM.imageCount = (itemCarouselScreenVM.position + 1).ToString() + "/" + itemCarouselScreenVM.imageList.Count.ToString();
            indicator.ScrollTo(itemCarouselScreenVM.position, position: ScrollToPosition.MakeVisible, animate: true);
        }
    }
}
