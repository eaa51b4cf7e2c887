/*
 * Request shapes for a location search, either by coordinates (HALRequestUsingCoordinates) or by
 * postal code (PostalHALBO). Property names are lower camel case with no attributes, so they are
 * the JSON keys as written. The search radius in HALDistance is an int, whereas the response's
 * Distance.value is a double.
 */
namespace NortaTro.BOs
{
    public class HALAddress
    {
        public string countryCode { get; set; }
    }

    public class HALDistance
    {
        public string units { get; set; }
        public int value { get; set; }
    }

    public class PostalAddress
    {
        public string postalCode { get; set; }
        public string countryCode { get; set; }
    }

    public class PostalLocation
    {
        public PostalAddress address { get; set; }
    }

    public class PostalHALBO
    {
        public PostalLocation location { get; set; }
    }

    public class HALLocation
    {
        public HALAddress address { get; set; }
        public LongLat longLat { get; set; }
    }

    public class LocationsSummaryRequestControlParameters
    {
        public HALDistance distance { get; set; }
    }

    public class LongLat
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }

    /// <summary>
    /// All three members are references with no initializer, so any left unset stays null.
    /// </summary>
    public class HALRequestUsingCoordinates
    {
        public LocationsSummaryRequestControlParameters locationsSummaryRequestControlParameters { get; set; }
        public string locationSearchCriterion { get; set; }
        public HALLocation location { get; set; }
    }











}
