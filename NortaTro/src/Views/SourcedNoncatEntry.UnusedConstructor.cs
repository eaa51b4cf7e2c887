/*
 * Gives the page a parameterless constructor that only builds its XAML-declared layout.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class SourcedNoncatEntry : ContentPage
    {
        
        public SourcedNoncatEntry()
        {
            // Must run before the page is used, because it creates the XAML controls and assigns
            // the named element fields.
            InitializeComponent();
        }
    }
}
