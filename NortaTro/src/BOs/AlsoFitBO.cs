/*
 * Describes one also-fits entry: make, model, manufacturer and part number as plain strings, plus
 * an expanded flag.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class AlsoFitBO:BaseViewModel
    {
        public string ISA_MAKE { get; set; }
        public string ISA_MODEL { get; set; }
        public string Manufacturer { get; set; }
        public string Mfg_Part_Num { get; set; }

        bool _isexpanded;

        /// <summary>
        /// Only IsExpaned goes through SetProperty; the four string properties are plain
        /// auto-properties.
        /// </summary>
        public bool IsExpaned
        {
            get
            {
                return _isexpanded;
            }
            set
            {
                SetProperty(ref _isexpanded, value);
            }
        }

    }
}
