using System.Threading.Tasks;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using NortaTro.Enums;
using Xamarin.Forms;
using constants = GARDETRA.Jalvavia.API.constants;

[assembly: Dependency(typeof(BackgroundThreadAPICallAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Android lets a call that is under way finish when the app leaves the screen, so the call is
    /// sent as any other.
    /// </summary>
    public class BackgroundThreadAPICallAndroid : IBackgroundThreadAPICall
    {
        public Task<string> BackgroundAPICall(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype)
        {
            return APIHelper.CallAPIAsync(modulename, methodname, apiparameter, apitype, false);
        }
    }
}
