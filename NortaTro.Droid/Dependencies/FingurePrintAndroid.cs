using System.Threading.Tasks;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Plugin.BreachDetector;
using Xamarin.Forms;

[assembly: Dependency(typeof(FingurePrintAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// On a rooted device the user's records are wiped and the app starts over at sign-in, as when
    /// the server's certificate is not trusted.
    /// </summary>
    public class FingurePrintAndroid : IFingurePrint
    {
        public Task DeviceAndAppBreachCheck()
        {
            if (CrossBreachDetector.Current.IsRooted() == true)
            {
                App.RemoveUserforInvalidCertificate();
            }
            return Task.CompletedTask;
        }
    }
}
