/*
 * Picks the search-result item template from the Sharpnado CollectionView's current layout. A grid
 * layout gets GridViewTemplate; every other case gets ListViewTemplate.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NortaTro.Common
{
    class SearchResultDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ListViewTemplate { get; set; }
        public DataTemplate GridViewTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // If the container is not a Sharpnado CollectionView, the cast throws. The catch
                // block then returns ListViewTemplate, as does any layout other than grid.
                switch (((Sharpnado.CollectionView.RenderedViews.CollectionView)container).CollectionLayout)
                {
                    case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Grid:
                        {

                            return GridViewTemplate;
                        }
                    case Sharpnado.CollectionView.RenderedViews.CollectionViewLayout.Vertical:
                        {
                            return ListViewTemplate;
                        }
                    default:
                        return ListViewTemplate;
                }

            }
            catch (Exception)
            {
                return ListViewTemplate;
            }
        }
    }
}
