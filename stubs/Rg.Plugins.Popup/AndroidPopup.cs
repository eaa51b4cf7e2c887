// Stand-in for the Android part of Rg.Plugins.Popup: Popup.Init, which on a phone hooks the popup layer to the
// activity; the popups here are on the host's screen (PopupNavigation's stack), which needs only the context.
using Android.Content;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context context)
        {
            Context = context;
            IsInitialized = true;
        }
    }
}
