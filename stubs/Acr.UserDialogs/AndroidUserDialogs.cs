// Stand-in for the Android part of Acr.UserDialogs: Init with the activity the dialogs show over.
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public partial class UserDialogs
    {
        /// <summary>Gives the activity in front when a dialog shows.</summary>
        public static Func<Activity> TopActivityFunc { get; private set; }

        public static void Init(Activity activity) => TopActivityFunc = () => activity;
    }
}
