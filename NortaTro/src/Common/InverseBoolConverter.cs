using System;
using System.Globalization;
using Xamarin.Forms;

namespace NortaTro.Common
{
    /// <summary>
    /// Gives the opposite of a bool binding (the resources BooleanInverter and NegativeBoolean).
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
