/*
 * Asks the user, through an action sheet, where to get an image, and passes that choice to
 * ImageUploadHelper. It returns the resulting request only when the file is 10 MB or smaller. An
 * oversized file shows a toast and returns null. A null request or any exception also returns
 * null, without a toast.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Resources;
using Plugin.Media.Abstractions;
using NortaTro.Tables;

namespace NortaTro.Common
{
    public  class ImageSearchHelper
    {
        //FUNCTION FOR PERFORMING TAP AND CAPTURE THE PICTURE
        public async Task<ImageUploaddetailsBO> UploadTapped()
		{
            try
            {
                ImageUploadHelper imageUploadHelper = new ImageUploadHelper();
                UserProfileTable Usrdt =App.Database.GetCurrentUserDetails();
                var stringchoice = await Shell.Current.DisplayActionSheet(AppResources.PleaseSelectTxt + ":", AppResources.Cancel, null, AppResources.CapturefromCamera, AppResources.PickFromPhotos, AppResources.PickFromStorage);
                var uploadImageRequest = await imageUploadHelper.ImageAction(stringchoice);
                //1MB = 1048576 bytes  /   KB/1024
                const double MaxFileSizeLimit = 10; 
                if (uploadImageRequest != null)
                {
                    long length = new FileInfo(uploadImageRequest.FilePath).Length;
                    // The byte length divided by 1048576 gives megabytes. For example, 5,242,880
                    // bytes is 5.0 and passes, while 10,485,761 bytes is just over 10 and is
                    // rejected.
                    if (length / 1048576.0 <= MaxFileSizeLimit)
                    {
                        return uploadImageRequest;
                    }

                    DependencyService.Get<IMessage>().ShortAlert(AppResources.ImageSizeExceeded);
                    return null;
                }

				return null;
            }
            catch(Exception ex)
            {
                // Only the message is printed, and null is returned, so the caller sees a failure
                // the same way as a missing image.
                Console.WriteLine(ex.Message);
                return null;
            }

		}
    }
}
