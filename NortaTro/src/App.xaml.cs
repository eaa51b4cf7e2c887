using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Resources;
using NortaTro.ViewModels;
using constants = GARDETRA.Jalvavia.API.constants;

namespace NortaTro
{
    /// <summary>
    /// The application: its resources, the state the pages share, and the shell.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// The local store. Null until a database key is stored (sign-in or a stored user); after
        /// the user's records are wiped, a new, empty database.
        /// </summary>
        public static SQLiteDataAccess Database { get; set; }

        /// <summary>
        /// The flyout's view model, set by each new AppShell.
        /// </summary>
        public static AppShellViewModel AppShellVMOBj { get; set; }

        /// <summary>
        /// The handler of APIHelper's HttpClients.
        /// </summary>
        public static readonly HttpMessageHandler handler = new HttpClientHandler();

        /// <summary>
        /// True once the start has reached the home page; the home page then runs its refresh
        /// and push-redirect pass when it appears.
        /// </summary>
        public static bool IsPushNotificationAndroid { get; set; }

        /// <summary>
        /// Allows the first-launch wipe of a new install once per run.
        /// </summary>
        public static bool IsAndroidFirstlaunch { get; set; } = true;

        public static bool IsFingurePrintPopupScheduled { get; set; }

        /// <summary>
        /// The code of the language the user chose for the app's texts.
        /// </summary>
        public static string LanguageCode { get; set; } = "en-GB";

        /// <summary>
        /// Page-origin flags of the profile page's back button: a scanner page is on top, or the
        /// page was opened from favourites or from home.
        /// </summary>
        public static bool ScannerPageUI { get; set; }
        public static bool IsFavNav { get; set; }
        public static bool IsHomeNav { get; set; }

        public App()
        {
            InitializeComponent();
            VersionTracking.Track();
            Connectivity.ConnectivityChanged += APIHelper.Connectivity_ConnectivityChanged;
            MainPage = new AppShell();
        }

        /// <summary>
        /// Parks the local cart on the server when the app goes to the background.
        /// </summary>
        protected override async void OnSleep()
        {
            if (Database?.GetCurrentCartOrder()?.LineItemBOs?.Count > 0)
            {
                await SaveCart();
            }
        }

        /// <summary>
        /// Called after a push notification stored its target in Properties: a new shell runs the
        /// start again, and the home page it reaches opens the target. Before the start has
        /// reached the home page, the start that is running does this itself.
        /// </summary>
        public static void Refresh()
        {
            if (IsPushNotificationAndroid)
            {
                IsPushNotificationAndroid = false;
                Current.MainPage = new AppShell();
            }
        }

        /// <summary>
        /// Reloads the home page after the app data was refreshed.
        /// </summary>
        public static void refresh()
        {
            MessagingCenter.Send<string>(nameof(App), "HomepagePL");
        }

        /// <summary>
        /// Sends the local cart to the server as a parked order, as logout does, so that the next
        /// sign-in brings it back; with an empty cart the server's cart is cleared.
        /// </summary>
        public static async Task SaveCart()
        {
            try
            {
                var order = Database.GetCurrentCartOrder();
                if (order?.LineItemBOs?.Count > 0)
                {
                    AppShellVMOBj.CurrentOrderDetails = order;
                    await AppShellVMOBj.StoreCartData(isonsleep: true);
                }
                else
                {
                    var user = Database.GetCurrentUserDetails();
                    await APIHelper.CallAPIAsync(constants.moduleNames.ShoppingCart, constants.methodNames.ShoppingCart_ClearUserCart, new { user.UserID, user.BusinessUnit, user.Session_WEBSITEID }, APIType.GARDETRASecure);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// The server's certificate was not trusted: the user's records are wiped and the app
        /// starts over at sign-in.
        /// </summary>
        public static void RemoveUserforInvalidCertificate()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Database?.WipeUserRecords(true, true, false, true);
                    Current.MainPage = new AppShell();
                    DependencyService.Get<IMessage>().LongAlert(AppResources.SecurityCompromised);
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
            });
        }
    }
}
