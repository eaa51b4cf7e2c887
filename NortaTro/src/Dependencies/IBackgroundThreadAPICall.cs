using System.Threading.Tasks;
using NortaTro.Enums;
using constants = GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Dependencies
{
    /// <summary>
    /// Sends an API call as APIHelper.CallAPIAsync does, on a platform background task that the
    /// OS lets finish when the app leaves the screen.
    /// </summary>
    public interface IBackgroundThreadAPICall
    {
        Task<string> BackgroundAPICall(constants.moduleNames modulename, constants.methodNames methodname, object apiparameter, APIType apitype);
    }
}
