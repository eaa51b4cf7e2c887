/*
 * Builds, in code, the related-items section of the catalog item details page: a loading spinner,
 * an equivalent-parts list, a no-records label, horizontal alternate and recommended item lists
 * with their headers, and two action buttons. Each control is bound by property path to the
 * inherited binding context, so the view model's flags, collections and commands decide what
 * appears, what is listed and what the buttons run. Everything is returned in one vertical
 * StackLayout, in the order added.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
    public partial class CatalogItemDetailsScreen :  ContentPage
    {
        /// <summary>
        /// nameof only yields path strings, which are resolved at runtime against whatever
        /// BindingContext the returned layout inherits; if that context lacks these properties, the
        /// controls keep their defaults.
        /// </summary>
        private View CreateRelatedItemsSection()
        {
            // The spinner always runs, so the bound visibility flag alone decides whether it
            // shows.
            var alsoFitsLoader = new ActivityIndicator { IsRunning = true };
            alsoFitsLoader.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.AlsoFitsLoaderVisible));

            // The DataTemplate calls LoadEquivalentPartTemplate to build a new view for each item
            // in the bound collection.
            var equivalentPartsList = new CollectionView { ItemTemplate = new DataTemplate(LoadEquivalentPartTemplate) };
            equivalentPartsList.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsEquivalentPartsVisible));
            equivalentPartsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(CatItemDetViewModel.EquivalentParts));

            var noRecordsLabel = new Label();
            noRecordsLabel.SetBinding(Label.TextProperty, Translate("NoRecFound"));
            noRecordsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.NoRecordsErrorVisible));

            // The alternate and recommended lists each call CreateRecommendedItemTemplate, so they
            // share one item layout but get separate template instances.
            var alternatePartsList = new CollectionView { ItemTemplate = CreateRecommendedItemTemplate(), ItemsLayout = LinearItemsLayout.Horizontal };
            alternatePartsList.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsPartsVisible));
            alternatePartsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(CatItemDetViewModel.alternateparts));

            var alternatePartsHeader = new Label();
            alternatePartsHeader.SetBinding(Label.TextProperty, Translate("AlternateParts"));
            // Uses the same flag as the alternate list, so the header and list show or hide
            // together.
            alternatePartsHeader.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.IsPartsVisible));

            var recommendedItemsList = new CollectionView { ItemTemplate = CreateRecommendedItemTemplate(), ItemsLayout = LinearItemsLayout.Horizontal };
            recommendedItemsList.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.RcmdVisible));
            recommendedItemsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(CatItemDetViewModel.RecItems));

            var recommendedItemsHeader = new Label();
            recommendedItemsHeader.SetBinding(Label.TextProperty, Translate("RecommendedItems"));
            recommendedItemsHeader.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.RcmdVisible));

            var addToCartButton = new Button();
            addToCartButton.SetBinding(Button.TextProperty, Translate("SelectSupplier"));
            addToCartButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.addtocartVisible));
            // A bound command also drives the button's IsEnabled through its CanExecute.
            addToCartButton.SetBinding(Button.CommandProperty, nameof(CatItemDetViewModel.Select_Suppliercmd));

            var saveChangesButton = new Button();
            saveChangesButton.SetBinding(Button.TextProperty, Translate("Save"));
            saveChangesButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CatItemDetViewModel.SaveChangesVisible));
            saveChangesButton.SetBinding(Button.CommandProperty, nameof(CatItemDetViewModel.UpdatetoCartcmd));

            return new StackLayout
            {
                Children =
                {
                    alsoFitsLoader,
                    equivalentPartsList,
                    noRecordsLabel,
                    alternatePartsList,
                    alternatePartsHeader,
                    recommendedItemsList,
                    recommendedItemsHeader,
                    addToCartButton,
                    saveChangesButton
                }
            };
        }
    }
}
