/*
 * Returns the outcome of a sign-in: ID and access tokens plus claims on success, or an error flag
 * and message.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace NortaTro.BOs
{
    public class Auth0Result
    {
        public string IdToken { get; set; }
        public string AccessToken { get; set; }

        public IEnumerable<Claim> UserClaims { get; set; }

        /// <summary>
        /// These are get-only, so only the two-argument constructor sets them; the parameterless
        /// one leaves IsError false and Error null.
        /// </summary>
        public bool IsError { get; }
        public string Error { get; }

        public Auth0Result() { }

        public Auth0Result(bool isError, string error)
        {
            IsError = isError;
            Error = error;
        }
    }
}
