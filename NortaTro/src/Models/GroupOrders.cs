namespace NortaTro.Models
{
    /// <summary>
    /// An entry of FavouriteOrderModel.SearchOrderList; the code reads none of its values.
    /// </summary>
    public class GroupOrders
    {
    }
}
