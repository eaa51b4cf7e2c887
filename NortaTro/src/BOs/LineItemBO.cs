/*
 * Defines integer codes for line item kinds, with aliases sharing the values 2 and 3, and for a
 * pickup or ship-to preference state.
 */
namespace NortaTro.BOs
{
    public enum LineItemType
    {
        QuickItemEntry = 1,
        CatalogItem = 2,
        NonCatItem = 3,

        // Other names the code uses for the same two kinds.
        Item = CatalogItem,
        BrowseCatalog = CatalogItem,
        GARDETRACatalog = CatalogItem,
        PopulatedCataLog = CatalogItem,
        Storeroom = CatalogItem,
        NonCatalogItem = NonCatItem,
        NonCatlog = NonCatItem,
        NonStocked = NonCatItem,
        SpecialItem = NonCatItem
    }

    public enum PreferenceState
    {
        /// <summary>
        /// At 0, close is the value that default(PreferenceState) and any unassigned field of this
        /// type hold.
        /// </summary>
        close = 0,
        NotSelected = 1,
        Pickup = 2,
        ShipTo = 3
    }
}
