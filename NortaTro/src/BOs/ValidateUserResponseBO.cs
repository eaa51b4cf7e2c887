/*
 * Holds a token response; JsonProperty maps the dotted keys ".issued" and ".expires", which C#
 * names cannot spell, onto the two dates.
 */
using System;
using Newtonsoft.Json;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class ValidateUserResponseBO : BaseViewModel
    {
        public string access_token { get; set; }
        public string token_type { get; set; }

        public long expires_in { get; set; }
        public string userData { get; set; }
        [JsonProperty(".issued")]
        public DateTime issuedOn { get; set; }
        [JsonProperty(".expires")]
        public DateTime expiresOn { get; set; }
    }
}
