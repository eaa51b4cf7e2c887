using System;
using System.Globalization;
using Xamarin.Forms;

namespace NortaTro.Converter
{
    /// <summary>
    /// Hands an entry's new text to the command of an EventToCommandBehavior on TextChanged.
    /// </summary>
    public class TextChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as TextChangedEventArgs)?.NewTextValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
