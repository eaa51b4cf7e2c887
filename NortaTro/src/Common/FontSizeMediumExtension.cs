using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Common
{
    /// <summary>
    /// The platform's medium label font size, for styles in XAML ({md:FontSizeMedium}).
    /// </summary>
    public class FontSizeMediumExtension : IMarkupExtension<double>
    {
        public double ProvideValue(IServiceProvider serviceProvider)
        {
            return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
