/*
 * Picks the row layout for the favourite-orders filter list. Order categories use the filter
 * template, and any other item, null included, gets the empty-view template.
 */
using Sharpnado.CollectionView.RenderedViews;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Common
{
    public class FavOrderFilterDataTemplate : DataTemplateSelector
    {
        public SizedDataTemplate FavOrderFilterTemplate { get; set; }
        public SizedDataTemplate FavEmptyView { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item switch
            {
                FavOrderCategory _ => FavOrderFilterTemplate,
                _ => FavEmptyView
            };
        }
    }
}
