/*
 * Response tree for a location search. HALockerResponse holds a transaction ID and an Output with
 * result counts, the matched coordinates, and one LocationDetailList per location returned. Each
 * location nests its distance, contact and address, store hours, carrier drop-off times,
 * capabilities, coordinates and package limits. Names are lower camel case with no attributes, so
 * they must match the JSON keys.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class Address
    {
        /// <summary>
        /// A list of any length, whereas HALStoreList has room for only two street lines.
        /// </summary>
        public List<string> streetLines { get; set; }
        public string city { get; set; }
        public string stateOrProvinceCode { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
        public bool residential { get; set; }
    }

    public class AddressAncillaryDetail
    {
        public string displayName { get; set; }
        public string locationInCity { get; set; }
        public string locationInProperty { get; set; }
        public string building { get; set; }
        public string suite { get; set; }
        public string crossStreet { get; set; }
    }

    public class CarrierDetailList
    {
        public string carrierCodeType { get; set; }
        public List<LatestDropoffDetail> latestDropoffDetails { get; set; }
        public string serviceCategory { get; set; }
    }

    public class Contact
    {
        public string companyName { get; set; }
        public string phoneNumber { get; set; }
        public string emailAddress { get; set; }
        public string faxNumber { get; set; }
    }

    public class ContactAndAddress
    {
        public Contact contact { get; set; }
        public Address address { get; set; }
        public AddressAncillaryDetail addressAncillaryDetail { get; set; }
    }

    public class Dimensions
    {
        /// <summary>
        /// Whole numbers only, since a fractional dimension cannot be held in an int.
        /// </summary>
        public int length { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public string units { get; set; }
    }

    public class Distance
    {
        public string units { get; set; }
        /// <summary>
        /// A double, unlike HALDistance.value in the request, which is an int.
        /// </summary>
        public double value { get; set; }
    }

    public class GeoPositionalCoordinates
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }

    public class LatestDropoffDetail
    {
        public string dayOfWeek { get; set; }
        /// <summary>
        /// Times stay as strings and are not parsed here; OperationalHours does the same with
        /// begins and ends.
        /// </summary>
        public string operationTime { get; set; }
    }

    public class LocationCapability
    {
        public string carrierCode { get; set; }
        public string transferOfPossessionType { get; set; }
        public List<string> daysOfWeek { get; set; }
        public string serviceCategory { get; set; }
    }

    /// <summary>
    /// Every list here has no initializer and starts null. Code reading storeHours,
    /// carrierDetailList, locationAttributeTypes or locationCapabilities should check for null
    /// before iterating.
    /// </summary>
    public class LocationDetailList
    {
        public Distance distance { get; set; }
        public ContactAndAddress contactAndAddress { get; set; }
        public string locationId { get; set; }
        public List<StoreHour> storeHours { get; set; }
        public List<CarrierDetailList> carrierDetailList { get; set; }
        public GeoPositionalCoordinates geoPositionalCoordinates { get; set; }
        public string specialInstructions { get; set; }
        public string locationType { get; set; }
        public List<string> locationAttributeTypes { get; set; }
        public bool lockerAvailability { get; set; }
        public List<LocationCapability> locationCapabilities { get; set; }
        public PackageMaximumLimits packageMaximumLimits { get; set; }
    }

    public class MatchedAddressGeoCoord
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }

    public class OperationalHours
    {
        public string begins { get; set; }
        public string ends { get; set; }
    }

    /// <summary>
    /// totalResults and resultsReturned are separate counts. locationDetailList is null unless the
    /// payload sets it.
    /// </summary>
    public class Output
    {
        public int totalResults { get; set; }
        public int resultsReturned { get; set; }
        public MatchedAddressGeoCoord matchedAddressGeoCoord { get; set; }
        public List<LocationDetailList> locationDetailList { get; set; }
        public int lockerAvailabilityCode { get; set; }
        public string lockerAvailabilityMessage { get; set; }
    }

    public class PackageMaximumLimits
    {
        public Weight weight { get; set; }
        public Dimensions dimensions { get; set; }
    }

    public class HALockerResponse
    {
        public string transactionId { get; set; }
        public Output output { get; set; }
    }

    /// <summary>
    /// dayOfWeek and operationalHoursType say when operationalHours applies; its begins and ends
    /// are plain strings.
    /// </summary>
    public class StoreHour
    {
        public string dayOfWeek { get; set; }
        public string operationalHoursType { get; set; }
        public OperationalHours operationalHours { get; set; }
    }

    public class Weight
    {
        public string units { get; set; }
        public double value { get; set; }
    }

}
