using Xamarin.Forms;
using NortaTro.Resources;

namespace NortaTro.Common
{
    /// <summary>
    /// Tells the user when a page reports that the connection to the server was lost.
    /// </summary>
    public static class InternetConnectionStatusClass
    {
        public static void OnInternetConnectionStatusChange(bool isConnectionLost)
        {
            if (isConnectionLost)
            {
                DependencyService.Get<IMessage>().ShortAlert(AppResources.NetworkConnectionLost);
            }
        }
    }
}
