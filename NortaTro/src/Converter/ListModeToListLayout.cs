using System;
using System.Globalization;
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Converter
{
    /// <summary>
    /// Turns a list mode ("List" or "Grid") into the Sharpnado collection layout; anything but
    /// "Grid" is the vertical list.
    /// </summary>
    public class ListModeToListLayout : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value?.ToString(), "Grid") ? CollectionViewLayout.Grid : CollectionViewLayout.Vertical;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is CollectionViewLayout layout && layout == CollectionViewLayout.Grid ? "Grid" : "List";
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
