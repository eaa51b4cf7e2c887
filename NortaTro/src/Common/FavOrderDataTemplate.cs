/*
 * Picks the row layout for a favourite-orders list. Category and subcategory headers and the empty
 * marker each map to their own sized template, and any other row uses the item template.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Common
{
    public class FavOrderDataTemplate : DataTemplateSelector
    {
        public SizedDataTemplate GroupSubHeaderTemplate { get; set; }
        public SizedDataTemplate GroupHeaderTemplate { get; set; }
        public SizedDataTemplate ItemTemplate { get; set; }
        public SizedDataTemplate FavOrderEmptyTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Only exact type matches pick a header or the empty template; null and every other
            // object take the final discard arm.
            return item switch
            {
                FavOrderCategory  _ => GroupHeaderTemplate,
                FavOrderSubCategory _ => GroupSubHeaderTemplate,
                FavOrderEmptyView _ => FavOrderEmptyTemplate,
                _ => ItemTemplate,
            };
        }
    }
}
