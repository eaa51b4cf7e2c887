using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Converter
{
    /// <summary>
    /// Shows a list of recommended or alternate items as their item ids, comma separated; an
    /// empty or missing list gives no text.
    /// </summary>
    public class RecommendedItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = value as IEnumerable<RecommendedItems>;
            return items == null || !items.Any() ? null : string.Join(", ", items.Select(x => x.ItemID));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
