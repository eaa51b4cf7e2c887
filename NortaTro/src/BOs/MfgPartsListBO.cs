/*
 * Pairs a manufacturer name with its number as two strings.
 */
namespace NortaTro.BOs
{
   public class MfgPartsListBO
    {
        public string Mfg_Name { get; set; }
        public string Mfg_Number { get; set; }
    }
}
