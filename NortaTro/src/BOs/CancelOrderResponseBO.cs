/*
 * Holds a cancel-order result, with IsSuccess kept out of JSON.
 */
using Newtonsoft.Json;

namespace NortaTro.BOs
{
    public class CancelOrderResponseBO
    {
        public string result { get; set; }
        public string ORD_STATUS { get; set; }
        [JsonIgnore]
        public bool IsSuccess { get; set; }
    }
}
