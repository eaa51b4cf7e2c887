// Stand-in for the Android part of Plugin.Fingerprint: the resolver of the activity the fingerprint prompt shows over.
using System;
using Android.App;

namespace Plugin.Fingerprint
{
    public static partial class CrossFingerprint
    {
        static Func<Activity> activityResolver;

        public static void SetCurrentActivityResolver(Func<Activity> resolver) => activityResolver = resolver;
    }
}
