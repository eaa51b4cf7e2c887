/*
 * Backs an image carousel with one indicator dot per image. The constructor wraps each image
 * source in an ItemCarouselBO, marks the starting image as selected and builds the counter text. A
 * dot tap reaches imageIndicatorTapped through imageIndicatorCommand, which selects by image
 * source and moves position. updateIndicator selects by index and leaves position unchanged.
 * imageCount is set only here, at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;

namespace NortaTro.ViewModels
{
    public class ItemCarouselScreenVM : ItemCarouselScreenModel
    {
        public ItemCarouselScreenVM(List<string> imgList, int imgPosition)
        {
            try
            {
                imageList = new ObservableCollection<ItemCarouselBO>();
                imgList.ForEach(img => imageList.Add(new ItemCarouselBO() { imageSource = img }));
                // An imgPosition outside the list throws here, and the empty catch then leaves
                // position, imageCount and the command unset.
                imageList[imgPosition].imageSelected = true;
                position = imgPosition;
                // The counter is one-based: imgPosition 2 with five images gives "3/5".
                imageCount = (position + 1).ToString() + "/" + imageList.Count.ToString();
                imageIndicatorCommand = new Command<ItemCarouselBO>(imageIndicatorTapped);
            }
            catch (Exception ex)
            {

            }

        }

        //dots visibility method
        private void imageIndicatorTapped(ItemCarouselBO carousel)
        {
            try
            {
                foreach (var indicator in imageList)
                {
                    // Matching is by image source, so entries that share a source are all
                    // selected, and position ends at the index found for the last of them.
                    indicator.imageSelected = indicator.imageSource == carousel.imageSource ? true : false;
                    if (indicator.imageSource == carousel.imageSource)
                    {
                        this.position = imageList.IndexOf(indicator);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }


        //update dots visibility
        public void updateIndicator(int index)
        {
            try
            {
                for (int i = 0; i < imageList.Count; i++)
                {
                    // Exactly one dot is lit, e.g. index 1 of three gives false, true, false; an
                    // index outside the list clears every dot.
                    imageList[i].imageSelected = i == index ? true : false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandling.writeExceptionData(e.ToString(), false);
            }
        }



    }
}
