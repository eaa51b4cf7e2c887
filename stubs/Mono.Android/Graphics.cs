// Stand-in for Android.Graphics of Mono.Android: Color, Drawable, and Bitmap decoding and compressing, which hand on
// to SkiaSharp (the served package) for the real image work.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public int ToArgb() => argb;

        /// <summary>Reads #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var value = Convert.ToUInt32(hex, 16);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | value : value));
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly SKBitmap bitmap;

        internal Bitmap(SKBitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public int Width => bitmap.Width;

        public int Height => bitmap.Height;

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using var image = SKImage.FromBitmap(bitmap);
            using var data = image.Encode(format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);
            if (data == null)
            {
                return false;
            }
            data.SaveTo(stream);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            bitmap.Dispose();
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The image in the bytes; null when they hold none.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bitmap = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}
