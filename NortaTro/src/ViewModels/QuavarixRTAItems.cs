/*
 * Plain data holders pairing a postal code with a list of items, each an ID and quantity.
 */
using System.Collections.Generic;

namespace NortaTro.ViewModels
{
    public class QuavarixRTAItems
    {
        public string postalCode { get; set; }
        public List<QuavarixItems> quavarixItems { get; set; }
    }
    public class QuavarixItems
    {
        public string QuavarixItemID { get; set; }
        /// <summary>
        /// Held as text, so parse it before any arithmetic.
        /// </summary>
        public string QuavarixQuantity { get; set; }
    }
}
