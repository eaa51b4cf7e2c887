/*
 * Picks the row layout for a favourite-items list. Category headers, subcategory headers and
 * empty-view rows each get their own sized template, and any other object falls back to the item
 * template.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Common
{
    public class FavItemDataTemplate : DataTemplateSelector
    {
        public SizedDataTemplate GroupSubHeaderTemplate { get; set; }
        public SizedDataTemplate GroupHeaderTemplate { get; set; }
        public SizedDataTemplate ItemTemplate { get; set; }
        public SizedDataTemplate FavEmptyView { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The type patterns never match null, so a null item reaches the discard arm and gets
            // ItemTemplate.
            return item switch
            {
                FavItemCategory _ => GroupHeaderTemplate,
                FavItemSubCategory _ => GroupSubHeaderTemplate,
                EmptyView _ => FavEmptyView,
                _ => ItemTemplate,
            };
        }
    }
}
