namespace NortaTro.Dependencies
{
    /// <summary>
    /// Platform image work: compress an image to a JPEG of the given quality (0-100), or convert
    /// an image in any platform format to a JPEG given back as base64.
    /// </summary>
    public interface IConvertImage
    {
        byte[] CompressImage(byte[] image, int quality);
        string ConvertImgToJpg(byte[] image);
    }
}
