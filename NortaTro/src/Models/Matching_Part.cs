namespace NortaTro.Models
{
    /// <summary>
    /// An entry of SearchResultModel.Mfg_Parts; the code reads none of its values.
    /// </summary>
    public class Matching_Part
    {
    }
}
