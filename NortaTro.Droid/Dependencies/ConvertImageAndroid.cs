using System;
using System.IO;
using Android.Graphics;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(ConvertImageAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// JPEG compression and conversion with Android's bitmap codecs.
    /// </summary>
    public class ConvertImageAndroid : IConvertImage
    {
        public byte[] CompressImage(byte[] image, int quality)
        {
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length))
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
                return stream.ToArray();
            }
        }

        public string ConvertImgToJpg(byte[] image)
        {
            return Convert.ToBase64String(CompressImage(image, 100));
        }
    }
}
