/*
 * Holds one option string tied to a form name and question number.
 */
namespace NortaTro.BOs
{
    public class OptionsDataDt
    {
        public string FORMNAME { get; set; }
        public double QUESTIONNO { get; set; }
        public string OPTIONS { get; set; }
    }
}
