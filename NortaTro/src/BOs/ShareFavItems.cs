/*
 * Pairs a list of favourite item records, or of order records, with employee ids; neither list is
 * created here, so both start null.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class ShareFavItemBO
    {
        public List<InsertCatFavItemIBO> FavItems { get; set; }
        public List<string> EmplIDs { get; set; }
    }

    public class ShareFavOrderBO
    {
        public List<OrderDetailsBO> FavOrders { get; set; }
        public List<string> EmpIds { get; set; }
    }
}
