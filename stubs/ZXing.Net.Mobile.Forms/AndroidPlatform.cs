// Stand-in for the Android part of ZXing.Net.Mobile.Forms: Platform.Init, which registers the scanner's renderer; the
// scanner view here asks the device for the code itself, so there is nothing to register.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}
