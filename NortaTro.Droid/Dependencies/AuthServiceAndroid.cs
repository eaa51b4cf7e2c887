using System.Threading.Tasks;
using Auth0.OidcClient;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Droid.Dependencies;
using Xamarin.Forms;

[assembly: Dependency(typeof(AuthServiceAndroid))]
namespace NortaTro.Droid.Dependencies
{
    /// <summary>
    /// Single sign-on in the browser with the identity provider's domain and client from the
    /// server's configuration; the browser's redirect comes back through MainActivity.OnNewIntent.
    /// </summary>
    public class AuthServiceAndroid : IAuthService
    {
        Auth0Client Client => new Auth0Client(new Auth0ClientOptions
        {
            Domain = APPConstants.Domain,
            ClientId = APPConstants.ClientId,
            Scope = "openid profile email"
        });

        public async Task<Auth0Result> Authenticate(string email)
        {
            var loginResult = await Client.LoginAsync(new { login_hint = email });
            if (loginResult.IsError)
            {
                return new Auth0Result(true, loginResult.Error);
            }
            return new Auth0Result
            {
                IdToken = loginResult.IdentityToken,
                AccessToken = loginResult.AccessToken,
                UserClaims = loginResult.User.Claims
            };
        }

        public async Task Logout(bool clearSession = false)
        {
            await Client.LogoutAsync(clearSession);
        }
    }
}
