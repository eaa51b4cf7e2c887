/*
 * Picks the row layout for the favourite-items filter list. Category groups use the filter
 * template, and everything else, null included, uses the empty-view template.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Common
{
    public class FavItemFilterDataTemplate : DataTemplateSelector
    {
        public SizedDataTemplate FilterCategorys { get; set; }
        public SizedDataTemplate FavEmptyView { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item switch
            {
                GroupedFavItemByCategory _ => FilterCategorys,
                _ => FavEmptyView
            };
        }
    }
}
