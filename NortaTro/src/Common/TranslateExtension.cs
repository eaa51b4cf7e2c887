using System;
using NortaTro.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Common
{
    /// <summary>
    /// Gives the app's text for a resource key as a one-way binding: in XAML as
    /// {Helpers:Translate Key}, in code as ((IMarkupExtension&lt;BindingBase&gt;)new TranslateExtension { Text = key }).ProvideValue(null).
    /// A key with no text in AppResources shows the key itself.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            string text = Text == null ? null : AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
            return new Binding(".", BindingMode.OneWay, source: text);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
