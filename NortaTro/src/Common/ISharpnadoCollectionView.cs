namespace NortaTro.Common
{
    /// <summary>
    /// An entry of a favourites list: an item, a group header or the empty view.
    /// </summary>
    public interface ISharpnadoCollectionView
    {
    }

    /// <summary>
    /// An entry of a favourites filter list.
    /// </summary>
    public interface ISharpnadoFilter
    {
    }
}
