using Xamarin.Forms;

namespace NortaTro.BOs
{
    /// <summary>
    /// Holds one picked image in three forms: its path on the device, its encoded bytes as text,
    /// and a source the UI can display.
    /// </summary>
    public class ImageUploaddetailsBO
	{
		/// <summary>
		/// Gets or sets the value for file path.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath { get; set; }
		/// <summary>
		/// Gets or sets the value for Image byte code.
		/// </summary>
		/// <value>The image byte code.</value>
		public string ImageByteCode { get; set; }
		/// <summary>
		/// Gets or sets the image source.
		/// </summary>
		/// <value>The image.</value>
		public ImageSource Image { get; set; }
	}
}
