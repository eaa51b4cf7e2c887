// Stand-in for the Android part of FFImageLoading.Forms (FFImageLoading.Forms.Platform): CachedImageRenderer.Init,
// which registers the image renderer; the host's screen shows images itself, so there is nothing to register.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer) => IsInitialized = true;
    }
}
