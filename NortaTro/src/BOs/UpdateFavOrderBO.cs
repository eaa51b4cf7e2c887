/*
 * Groups five public string fields, declared as fields rather than properties.
 */
namespace NortaTro.BOs
{
    public class UpdateFavOrderBO
    {

        public  string Order_No, UserId, ImageFileBytes, ImageFileName,Business_Unit;
    }
}
