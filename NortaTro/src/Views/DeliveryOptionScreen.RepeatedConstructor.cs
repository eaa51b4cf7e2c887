/*
 * Defines the delivery option page's parameterless constructor, which only builds the page from
 * its XAML markup, compiled at build time per the attribute.
 */
namespace NortaTro.Views
{
    using NortaTro.BOs;
    using NortaTro.Common;
    using NortaTro.ViewModels;
    using NortaTro.Models;
    using NortaTro.Enums;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using NortaTro.Controls;
    using Plugin.BreachDetector;
    using NortaTro.Plugin;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryOptionScreen : ContentPage
    {
        public DeliveryOptionScreen()
        {
            // Creates the element tree declared in the XAML; fields for named elements stay null
            // until this call returns.
            InitializeComponent();
        }
    }
}
