/*
 * Groups three small types. The first is a class of string constants for sign-in. The second is a
 * bindable model with two visibility flags and a CommunityToolkit LayoutState. The third is a
 * plain Id/Text/Description record.
 */
using Newtonsoft.Json;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    #region OktaRegion
    /// <summary>
    /// Holds a client identifier, an organisation address, a callback address and a callback scheme
    /// as const strings.
    /// </summary>
    public class OktaConfiguration
    {
        /// <summary>
        /// Because these are const, their values are compiled into every place that uses them, so
        /// changing one takes a rebuild of those callers.
        /// </summary>
        public const string ClientId = "YOUR_OKTA_CLIENT_ID";
        public const string OrganizationUrl = "https://identity.example";
        public const string Callback = "https://identity.example/home/app/callback";
        public const string CallbackScheme = "com.okta.YOUR_ORG_ID";
    }

    #endregion
    #region InsourceNonCat
    public class InsourceNonCatModel : BaseViewModel
    {
        bool _mainstackvisibility;
        /// <summary>
        /// MainStackVisibility and SkeletonVisibility are independent flags. Nothing here keeps
        /// them opposite to each other, so the code must set both when it switches between them.
        /// </summary>
        public bool MainStackVisibility
        {
            get { return _mainstackvisibility; }

            set { SetProperty(ref _mainstackvisibility, value); }
        }

        bool _skeltonvisiblity;
        public bool SkeletonVisibility
        {
            get { return _skeltonvisiblity; }
            set { SetProperty(ref _skeltonvisiblity, value); }
        }

        Xamarin.CommunityToolkit.UI.Views.LayoutState _layout;
        public Xamarin.CommunityToolkit.UI.Views.LayoutState layout
        {
            get { return _layout; }
            set { SetProperty(ref _layout, value); }
        }
    }
    #endregion
    #region Carousel

    /// <summary>
    /// Has no base class and its auto-properties raise no notification, so edits made after binding
    /// do not reach the view.
    /// </summary>
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }

    #endregion
}
