/*
 * Builds the row cells for the category and sub-category lists of the favourite-order detail page.
 * Each template makes a styled label bound to one text field of the row item, with a tap gesture
 * whose command comes from the enclosing ListView's binding context. Both templates bind the same
 * CategoryitemTapped command, so the handler gets only the tapped text, not which list it came
 * from.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.BreachDetector;

namespace NortaTro.Views
{
    public partial class FavouriteOrderDetail : ContentPage
    {
        /// <summary>
        /// Each call builds a new cell, so no view is shared between rows.
        /// </summary>
        private object CreateCategoryItem() => new CategoryItemTemplate().LoadDataTemplate();

        private object CreateSubCategoryItem() => new SubCategoryItemTemplate().LoadDataTemplate();

        // Item template of CategoryList
        private sealed partial class CategoryItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label { VerticalOptions = LayoutOptions.Center };
                label.SetBinding(Label.TextProperty, nameof(FavOrder_CategoryBO.Order_Category));
                // A dynamic resource re-applies the style if "NormalText" changes later.
                label.SetDynamicResource(VisualElement.StyleProperty, "NormalText");

                var tapGesture = new TapGestureRecognizer();
                // The cell's own context is the row item, so the command is reached through the
                // ancestor ListView's BindingContext; without such an ancestor the command stays
                // unset and taps do nothing.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.CategoryitemTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(FavOrder_CategoryBO.Order_Category));
                label.GestureRecognizers.Add(tapGesture);

                return new ViewCell { View = label };
            }
        }

        // Item template of SubCategoryList
        private sealed class SubCategoryItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label { VerticalOptions = LayoutOptions.Center };
                label.SetBinding(Label.TextProperty, nameof(FavOrder_CategoryBO.Order_Sub_Category));
                label.SetDynamicResource(VisualElement.StyleProperty, "NormalText");

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.CategoryitemTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
                // The parameter is the sub-category string, not the whole row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(FavOrder_CategoryBO.Order_Sub_Category));
                label.GestureRecognizers.Add(tapGesture);

                return new ViewCell { View = label };
            }
        }
    }
}
