/*
 * Holds three strings, WO_Type, AssetID and Tradename, each publicly readable and settable.
 */
namespace NortaTro.BOs
{
    public class TechVaultBO
    {
        public string WO_Type
        {
            get;
            set;
        }
        public string AssetID
        {
            get;
            set;
        }
        public string Tradename
        {
            get;
            set;
        }
    }
}
