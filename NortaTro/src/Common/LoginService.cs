using System;
using System.IdentityModel.Tokens.Jwt;
using Xamarin.Essentials;
using NortaTro.Models;

namespace NortaTro.Common
{
    /// <summary>
    /// The OpenID Connect sign-in of the identity provider (OktaConfiguration): the authorize
    /// address the web authenticator opens, and the ID token that comes back.
    /// </summary>
    public class LoginService
    {
        /// <summary>
        /// Asks for an ID token with the user's profile, returned to OktaConfiguration.Callback.
        /// </summary>
        public string BuildAuthenticationUrl()
        {
            string state = Guid.NewGuid().ToString("N");
            string nonce = Guid.NewGuid().ToString("N");
            return OktaConfiguration.OrganizationUrl + "/oauth2/default/v1/authorize?response_type=id_token&scope=openid%20profile%20email"
                + "&redirect_uri=" + Uri.EscapeDataString(OktaConfiguration.Callback)
                + "&client_id=" + Uri.EscapeDataString(OktaConfiguration.ClientId)
                + "&state=" + state + "&nonce=" + nonce;
        }

        /// <summary>
        /// Reads the ID token of the result; its claims name the signed-in user.
        /// </summary>
        public JwtSecurityToken ParseAuthenticationResult(WebAuthenticatorResult authenticationResult)
        {
            return new JwtSecurityTokenHandler().ReadJwtToken(authenticationResult.IdToken);
        }
    }
}
