namespace NortaTro.Models
{
    /// <summary>
    /// The kind of a menu entry (HomeMenuItem.Id); the code names no kind.
    /// </summary>
    public enum MenuItemType
    {
    }
}
