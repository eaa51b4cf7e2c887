// Stand-in for Xamarin.Forms.Maps: Position and a Geocoder that asks the device's geocoding (the Xamarin.Essentials
// stand-in): an address for the place the device is at (with its postal and country code), no address search.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class Geocoder
    {
        public async Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
            => (await Geocoding.GetLocationsAsync(address)).Select(location => new Position(location.Latitude, location.Longitude)).ToList();

        public async Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position)
            => (await Geocoding.GetPlacemarksAsync(position.Latitude, position.Longitude))
                .Select(place => $"Postal code {place.PostalCode}, {place.CountryCode}").ToList();
    }
}
