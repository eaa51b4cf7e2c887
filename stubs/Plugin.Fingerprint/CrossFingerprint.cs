// Stand-in for Plugin.Fingerprint: this device has no fingerprint or face sensor.
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public enum AuthenticationType
    {
        None,
        Fingerprint,
        Face
    }

    public interface IFingerprint
    {
        Task<AuthenticationType> GetAuthenticationTypeAsync();
    }
}

namespace Plugin.Fingerprint
{
    public static partial class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new NoSensor();

        class NoSensor : IFingerprint
        {
            public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(AuthenticationType.None);
        }
    }
}
