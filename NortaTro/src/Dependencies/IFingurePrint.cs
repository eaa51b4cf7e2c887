using System.Threading.Tasks;

namespace NortaTro.Dependencies
{
    /// <summary>
    /// Checks the device and the app for tampering (rooted device, debugger, changed package).
    /// </summary>
    public interface IFingurePrint
    {
        Task DeviceAndAppBreachCheck();
    }
}
