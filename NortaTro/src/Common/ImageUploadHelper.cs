/*
 * Turns a user's chosen image action into an ImageUploaddetailsBO that holds a file path, a base64
 * string and an ImageSource. ImageAction compares the action string with three resource strings
 * and routes to the camera (TakePhoto), the file picker (SaveFilePathsAsync) or the photo gallery
 * (LoadPhotoAsync). The resulting path then goes to getimagesource and convertImageFileToBase64.
 * The FilePath field is shared state: the picker and gallery helpers write it, and ImageAction's
 * object initializers read it straight afterwards. Permission denials, cancelled picks and caught
 * exceptions all end in a null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NortaTro.BOs;
using NortaTro.Models;
using NortaTro.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.Views;
using NortaTro.ViewModels;
using NortaTro.Dependencies;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Image = Xamarin.Forms.Image;

namespace NortaTro.Common
{
    public class ImageUploadHelper : BaseViewModel
    {
        private ImageSource _image;
        private string _imagebytecode;
        public string ImageByteCode
        {
            get { return _imagebytecode; }
            set { SetProperty(ref _imagebytecode, value); }
        }
        private string imagedetails = string.Empty;
        public ImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }
        /// <summary>
        /// Holds the most recent path written by SaveFilePathsAsync or LoadPhotoAsync. The camera
        /// branch never updates it.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Limits the file picker to image types on iOS and Android. No entry is given for other
        /// platforms.
        /// </summary>
        readonly FilePickerFileType CustomFileType =
        new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.iOS, new[] { "public.image" } },
            { DevicePlatform.Android, new[] { "image/jpeg", "image/png","image/heif","image/heic" } },
        });

        /// <summary>
        /// Returns null for an unrecognised action, for a denied permission, for an unsupported
        /// camera, for a cancelled capture or pick, and for any exception.
        /// </summary>
        public async Task<ImageUploaddetailsBO> ImageAction(string action)
        {
            try
            {
                var MPickerOptions = new MediaPickerOptions();

                if (action == AppResources.CapturefromCamera)
                {

                    // Permissions are only checked here, never requested. When one is missing, the
                    // user is sent to the app settings instead.
                    var CameraPermission = await Permissions.CheckStatusAsync<Permissions.Camera>();
                    var StoragePermission = await Permissions.CheckStatusAsync<Permissions.Photos>();

                    if (CameraPermission == PermissionStatus.Granted && StoragePermission == PermissionStatus.Granted)
                    {
                        if (MediaPicker.IsCaptureSupported)
                        {
                            MPickerOptions.Title = AppResources.CapturePhotoofItem;

                            var CameraPhoto = await TakePhoto();
                            // Uses the media file's own path directly. Each converter reads the
                            // file from disk at that path.
                            if (CameraPhoto != null)
                                return new ImageUploaddetailsBO { FilePath = CameraPhoto.Path, ImageByteCode = convertImageFileToBase64(CameraPhoto.Path), Image = getimagesource(CameraPhoto.Path) };


                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(AppResources.Error, AppResources.CameraNotAvail, AppResources.Ok);
                        }


                    }
                    else if (CameraPermission != PermissionStatus.Granted) // Camera Permissions
                    {
                        // The camera check comes first, so when both permissions are missing, only
                        // the camera prompt is shown. A Yes answer opens the settings; otherwise a
                        // short toast is shown.
                        if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.CameraPermissionAlert, AppResources.Yes, AppResources.Cancel))
                        {
                            DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.CameraAccessDenied);
                        }
                    }
                    else if (StoragePermission != PermissionStatus.Granted) // Photos Permissions
                    {
                        if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel))
                            DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                        else
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);
                    }
                }
                else if (action == AppResources.PickFromStorage)
                {
                    var takePhoto = await FilePicker.PickAsync(new PickOptions
                    {
                        PickerTitle = AppResources.PickFile,
                        FileTypes = CustomFileType,
                    });

                    if (takePhoto != null)
                    {
                        // Object initializer members are assigned in order. SaveFilePathsAsync
                        // sets the FilePath field before getimagesource and
                        // convertImageFileToBase64 read it, so moving those members ahead of
                        // FilePath would pass a stale path.
                        return new ImageUploaddetailsBO { FilePath = await SaveFilePathsAsync(takePhoto), Image = getimagesource(FilePath), ImageByteCode = convertImageFileToBase64(FilePath) };
                    }
                    else
                        return null;
                }

                else if (action == AppResources.PickFromPhotos)
                {
                    var StoragePermission = await Permissions.CheckStatusAsync<Permissions.Photos>();
                    if (StoragePermission == PermissionStatus.Granted)
                    {
                        MPickerOptions.Title = "Pick a photo of the item";

                        var takePhoto = await MediaPicker.PickPhotoAsync(MPickerOptions);

                        if (takePhoto != null)
                        {
                            // Relies on the same ordering as the storage branch. LoadPhotoAsync
                            // must write the FilePath field before the two converters read it.
                            return new ImageUploaddetailsBO { FilePath = await LoadPhotoAsync(takePhoto), ImageByteCode = convertImageFileToBase64(FilePath), Image = getimagesource(FilePath) };
                        }
                        else
                            return null;
                    }

                    else   // Photos Permissions
                    {
                        if (await Shell.Current.DisplayAlert(AppResources.Alert, AppResources.PhotoPersmissionAlert, AppResources.Yes, AppResources.Cancel))
                            DependencyService.Get<IOpenAppPermissionSettings>().OpenAppPermissionSettings();
                        else
                            DependencyService.Get<IMessage>().ShortAlert(AppResources.PhotosAccessDenied);

                        return null;
                    }

                }

            }
            catch (Exception ex)
            {
                // Shows the user a generic toast and logs the full exception. Control then falls
                // through to the null return.
                DependencyService.Get<IMessage>().ShortAlert("An internal error occurred while saving attachments");
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while saving files to temp storage {0}", ex), false);
            }
            // Also reached when both permissions are granted but the capture returns nothing.
            return null;
        }

        /// <summary>
        /// On iOS, the picked file's content is copied into the cache directory, and the copy's
        /// path is used. On other platforms, the picker's FullPath is used as is. If an exception
        /// occurs, whatever path FilePath already held is returned.
        /// </summary>
        public async Task<string> SaveFilePathsAsync(FileResult FileList)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    using (var stream = await FileList.OpenReadAsync())
                    {
                        // Keeps the name stem and the extension, with a 12-hour hhmmss stamp
                        // between them. For example, "photo.png" picked at 15:04:05 becomes
                        // "photo_030405.png". A name with no '.' makes Substring throw, and the
                        // catch block handles it.
                        var newFile = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}_{1:hhmmss}{2}", FileList.FileName.Substring(0, FileList.FileName.LastIndexOf('.')), DateTime.Now, Path.GetExtension(FileList.FileName)));
                        using (var newStream = File.OpenWrite(newFile))
                            await stream.CopyToAsync(newStream);
                        FilePath = newFile;
                    }

                }
                else
                {
                    FilePath = FileList.FullPath;
                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("An internal error occurred while saving attachments");
                ExceptionHandling.writeExceptionData(string.Format("Exception occured while saving files to temp storage {0}", ex), false);
            }

            return FilePath;
        }

        /// <summary>
        /// Copies the gallery photo into the cache directory and records the copy's path in
        /// FilePath. A null photo clears FilePath and returns null.
        /// </summary>
        public async Task<string> LoadPhotoAsync(FileResult photo)
        {
            if (photo == null)
            {
                FilePath = null;
                return null;
            }
            // The extension is taken from the last '.', including the dot. For example, "a.heic"
            // at 15:04:05 gives "IMG_030405.heic". Two saves within the same second and with the
            // same extension target the same name.
            string extstr = photo.FileName.Substring(photo.FileName.LastIndexOf('.'));
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, "IMG_" + DateTime.Now.ToString("hhmmss") + extstr);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            FilePath = newFile;

            return FilePath;
        }

        /// <summary>
        /// Builds a throwaway Image only to obtain its Source. It stores that Source in the
        /// bindable Image property, which raises a change notification, and then returns it.
        /// </summary>
        public ImageSource getimagesource(string Filepath)
        {
            var img = new Image
            {
                Source = ImageSource.FromFile(Filepath)
            };
            Image = img.Source;
            return Image;

        }


        /// <summary>
        /// Returns an empty string when any step throws, including a null path or an unreadable
        /// file.
        /// </summary>
        public string convertImageFileToBase64(string filepath)
        {
            string base64 = string.Empty;

            try
            {
                byte[] imageArray;

                // Extensions other than jpg, png, jpeg and pdf are compared case-insensitively.
                // For those other types (for example heic), the bytes are handed to the platform
                // ConvertImgToJpg service, and its string is returned as the result.
                if (filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpg" && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "png"
            && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "jpeg" && filepath.Substring(filepath.LastIndexOf('.') + 1).ToLower() != "pdf")
                {
                    imageArray = File.ReadAllBytes(filepath);
                    base64 = DependencyService.Get<IConvertImage>().ConvertImgToJpg(imageArray);

                }
                else
                {
                    // Uses whole megabytes by integer division. For example, 2,999,999 bytes gives
                    // 2, so the file is kept unchanged. 3,500,000 bytes gives 3, so it goes to
                    // CompressImage with 60. 10,999,999 bytes gives 10, which still uses 60.
                    // 11,000,000 bytes gives 11, which uses 40.
                    imageArray = File.ReadAllBytes(filepath).Length / 1000000 <= 2 ? File.ReadAllBytes(filepath) :
                  File.ReadAllBytes(filepath).Length / 1000000 > 10 ? DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 40)
                  : DependencyService.Get<IConvertImage>().CompressImage(File.ReadAllBytes(filepath), 60);
                    base64 = System.Convert.ToBase64String(imageArray);
                }

            }
            catch (Exception)
            {

            }
            return base64;
        }
        /// <summary>
        /// Uses the Media plugin rather than Essentials. When no camera is available or capture is
        /// unsupported, it shows an alert and returns null. A cancelled capture also yields null.
        /// </summary>
        public async Task<MediaFile> TakePhoto()
        {
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Shell.Current.DisplayAlert("No Camera", "Sorry! No camera available.", "OK");
                return null;
            }

            // Stores a medium-sized photo under the given directory and also saves it to the
            // device album.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "TestPhotoFolder",
                SaveToAlbum = true,
                PhotoSize = PhotoSize.Medium
            });


            if (file == null)
                return null;
            return file;

        }

    }
}
