/*
 * Holds a single FAV_ORDER_ID string, the class's only member.
 */
namespace NortaTro.BOs
{
    public class FavOrderDeleteBO
    {
        public string FAV_ORDER_ID { get; set; }
    }
}
