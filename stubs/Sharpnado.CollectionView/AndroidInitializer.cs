// Stand-in for the Android part of Sharpnado.CollectionView (Sharpnado.CollectionView.Droid): its Initializer, which
// registers the list renderer; the host's screen makes the list's views itself, so there is nothing to register.
namespace Sharpnado.CollectionView.Droid
{
    public static class Initializer
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(bool loggerEnable = false, bool debugLogEnable = false) => IsInitialized = true;
    }
}
