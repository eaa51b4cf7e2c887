/*
 * Builds a reusable empty-state template: a bold gray label centred in a 50-unit-high stack, with
 * its text bound to the translation entry "Nodatafound".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using static Xamarin.Essentials.Permissions;

namespace NortaTro.Views
{
    public partial class AlternatePartScreen : ContentPage
    {
        private DataTemplate CreateNoDataTemplate()
        {
            // The lambda runs each time the template is realized, so every use gets its own layout
            // and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HeightRequest = 50d,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var label = new Label
                {
                    FontFamily = "RobotoBold",
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                var translate = new TranslateExtension { Text = "Nodatafound" };
                // The label's text comes from the binding that the translate extension provides,
                // not from a fixed string.
                label.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)translate).ProvideValue(null));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
