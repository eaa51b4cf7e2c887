using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileScreen : ContentPage
    {
        UserProfileViewModel ViewModel;
        public UserProfileScreen()
        {
            InitializeComponent();
            // Theme colours live in application-wide resources, so every page using
            // BackgroundColor or FrameColor changes too; the default false means light theme when
            // no setting was ever saved.
            if (Preferences.Get("DarkMode", false))
            {
                Application.Current.Resources["BackgroundColor"] = Color.Black;
                Application.Current.Resources["FrameColor"] = Color.Black;
            }
            else
            {
                Application.Current.Resources["BackgroundColor"] = Color.White;
                Application.Current.Resources["FrameColor"] = Color.FromHex("#FFFFFF");
            }
            BindingContext = ViewModel = new UserProfileViewModel();
            // Re-applied on focus because another page may have changed the DarkMode setting or
            // the shared resources while this one was open.
            Focused += delegate
            {
                if (Preferences.Get("DarkMode", false))
                {
                    Application.Current.Resources["BackgroundColor"] = Color.Black;
                    Application.Current.Resources["FrameColor"] = Color.Black;
                }
                else
                {
                    Application.Current.Resources["BackgroundColor"] = Color.White;
                    Application.Current.Resources["FrameColor"] = Color.FromHex("#FFFFFF");
                }
            };
        }

        // Row layout of the pick lists: one text entry per row.
        private DataTemplate CreateDropdownItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label { VerticalOptions = LayoutOptions.Center };
                // Binding path "." shows the item itself, so each entry is displayed through its
                // own text conversion.
                label.SetBinding(Label.TextProperty, ".");
                object style;
                // A NormalText style on this page wins over the application-wide one; if neither
                // exists the label keeps the default style.
                if (!Resources.TryGetValue("NormalText", out style))
                    Application.Current.Resources.TryGetValue("NormalText", out style);
                label.Style = style as Style;
                return new ViewCell { View = label };
            });
        }

        private void ImageButtonClose_Clicked(object sender, EventArgs e)
        {
            // The page is expected to be shown modally; close and back both just dismiss it.
            Navigation.PopModalAsync();
        }

        private void BackClippedButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
