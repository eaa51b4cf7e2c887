/*
 * Builds cells for text-only drop-down lists: each row is a ViewCell with a label bound to the
 * item, styled by "NormalText" from page or application resources.
 */
using Xamarin.Forms;
using NortaTro.ViewModels;
using NortaTro.Models;
using Xamarin.CommunityToolkit.Behaviors;
using NortaTro.BOs;
using NortaTro.Common;
using Newtonsoft.Json;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {

        private ShoppingCartViewModel ShopVM
        {
            get
            {
                // Null when the binding context is unset or of another type.
                return BindingContext as ShoppingCartViewModel;
            }
        }

        // Row template for the text-only drop-down lists.
        private DataTemplate DropdownItemTemplate
        {
            get
            {
                return new DataTemplate(CreateDropdownItemCell);
            }
        }

        private object CreateDropdownItemCell()
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            // Path "." binds the item itself, so a non-string item shows its ToString text.
            label.SetBinding(Label.TextProperty, ".");

            object style;
            // Page resources win; application resources are searched only when the page lacks the
            // key.
            if ((Resources != null && Resources.TryGetValue("NormalText", out style))
                || (Application.Current != null && Application.Current.Resources.TryGetValue("NormalText", out style)))
            {
                // A resource that is not a Style leaves the label unstyled.
                label.Style = style as Style;
            }

            return new ViewCell { View = label };
        }
    }
}
