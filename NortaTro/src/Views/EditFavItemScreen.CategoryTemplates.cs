/*
 * Builds row templates for the category and subcategory lists of the edit screen. Each row is a
 * styled label showing the bound item, and tapping it runs a command taken from the list's
 * BindingContext, with the item as parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json.Linq;

using Acr.UserDialogs;
using NortaTro.Common;
using NortaTro.Models;

using Sharpnado.MaterialFrame;
using Plugin.Fingerprint;

using Xamarin.Essentials;

namespace NortaTro.Views
{
    public partial class EditFavItemScreen : ContentPage
    {
        private DataTemplate BuildCategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindStyle("NormalText")
                };
                label.SetBinding(Label.TextProperty, ".");

                var tap = new TapGestureRecognizer();
                // The source is the list itself, so the command comes from the list's
                // BindingContext rather than from the row's, which is the item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.CategoryListTapped", source: CategoryList));
                // "." passes the whole tapped item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                label.GestureRecognizers.Add(tap);

                return new ViewCell { View = label };
            });
        }

        private DataTemplate BuildSubCategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindStyle("NormalText")
                };
                label.SetBinding(Label.TextProperty, ".");

                var tap = new TapGestureRecognizer();
                // This follows the category pattern, but reads SubCategoryListTapped through
                // SubCategoryList.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SubCategoryListTapped", source: SubCategoryList));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                label.GestureRecognizers.Add(tap);

                return new ViewCell { View = label };
            });
        }

        /// <summary>
        /// Page resources take priority over application resources. If the page holds the key with
        /// a non-Style value, this returns null without checking the application; a missing key
        /// returns null too.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }
    }
}
