using System.Threading.Tasks;
using NortaTro.BOs;

namespace NortaTro.Dependencies
{
    /// <summary>
    /// Single sign-on through the identity provider's browser login.
    /// </summary>
    public interface IAuthService
    {
        Task<Auth0Result> Authenticate(string email);
        Task Logout(bool clearSession = false);
    }
}
