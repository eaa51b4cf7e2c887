// Stand-in for AscendantWare.Xamarin.Essentials.Tools: a colour from its text (hex such as "#FF8800", or a name).
namespace AscendantWare.Xamarin.Essentials.Tools
{
    public static class ColorExtensions
    {
        /// <summary>The colour the text names; Color.Default when it names none.</summary>
        public static global::Xamarin.Forms.Color ToColor(this string text)
        {
            try
            {
                return (global::Xamarin.Forms.Color)new global::Xamarin.Forms.ColorTypeConverter().ConvertFromInvariantString(text?.Trim());
            }
            catch (System.InvalidOperationException)
            {
                return global::Xamarin.Forms.Color.Default;
            }
        }
    }
}
