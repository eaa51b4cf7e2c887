// Stand-in for the Android part of Xamarin.Forms.Maps (Xamarin.Forms.Maps.Android): FormsMaps.Init, which on a phone
// sets up the map services; the geocoder here needs none.
using Android.App;
using Android.OS;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}
