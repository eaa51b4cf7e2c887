/*
 * Gives the page a parameterless constructor that builds its layout from the XAML, which the
 * attribute below compiles ahead of time.
 */
using NortaTro.BOs;
using NortaTro.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;
using NortaTro.Controls;
using Acr.UserDialogs;
using ZXing;
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.CommunityToolkit.Extensions;
using static NortaTro.Common.MethodHelpers;
using Xamarin.CommunityToolkit.Behaviors;
using CachedImageView = NortaTro.Controls.CachedImageView;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavItemScreen : ContentPage
    {
        public FavItemScreen()
        {
            // Named elements declared in the XAML stay null until this call has run, so any code
            // that uses them must come after it.
            InitializeComponent();
        }
    }
}
