/*
 * Pairs a MenuItemType Id with a display Title, without change notification.
 */
namespace NortaTro.Models
{
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }
    }
}
