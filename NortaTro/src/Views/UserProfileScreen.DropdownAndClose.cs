/*
 * Builds the row template for the profile screen's pick lists and closes the modal page from
 * either of two buttons.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class UserProfileScreen : ContentPage
    {
        UserProfileViewModel ViewModel;
        // Row layout of the pick lists: one text entry per row.
        private DataTemplate CreateDropdownItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label { VerticalOptions = LayoutOptions.Center };
                // Binding to "." shows the whole item as the row text, so each item appears by its
                // string form.
                label.SetBinding(Label.TextProperty, ".");
                object style;
                // Page resources win over app-wide ones; if neither holds the key, the label gets
                // a null style and keeps its default look.
                if (!Resources.TryGetValue("NormalText", out style))
                    Application.Current.Resources.TryGetValue("NormalText", out style);
                label.Style = style as Style;
                return new ViewCell { View = label };
            });
        }

        private void ImageButtonClose_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost modal page without awaiting it.
            Navigation.PopModalAsync();
        }

        private void BackClippedButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
