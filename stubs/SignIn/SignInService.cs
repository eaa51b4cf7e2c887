// Stand-in for the identity provider's hosted sign-in (the single sign-on service), which is not rebuilt: its sign-in
// page (an /authorize address) signs in whoever gives an e-mail address, and sends the browser back to the app's
// redirect address with a code (response_type=code) or an ID token (response_type=id_token); a code is exchanged for
// the ID token; its sign-out page sends the browser straight back. ID tokens are JWTs signed with this stand-in's own
// key (HS256), which IdTokens.EmailOf checks for the backend stand-in. Codes live in the process that signed in (the
// phone's).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace SignIn
{
    public static class SignInService
    {
        static readonly ConcurrentDictionary<string, string> codes = new ConcurrentDictionary<string, string>();

        /// <summary>True for the address of a sign-in page.</summary>
        public static bool IsSignInPage(string address) => Uri.TryCreate(address, UriKind.Absolute, out var uri) && uri.AbsolutePath.EndsWith("/authorize", StringComparison.OrdinalIgnoreCase);

        /// <summary>The address the sign-in page sends the browser to once the user gave the e-mail address.</summary>
        public static string SignIn(string authorizeAddress, string email)
        {
            var uri = new Uri(authorizeAddress);
            var query = Query(uri.Query);
            var redirect = query.GetValueOrDefault("redirect_uri") ?? throw new ArgumentException("the sign-in page was opened without a redirect address");
            var answer = new List<string>();
            var idToken = IdTokens.Issue("https://" + uri.Authority + "/", query.GetValueOrDefault("client_id") ?? "", email.Trim(), query.GetValueOrDefault("nonce"));
            if (query.GetValueOrDefault("response_type") == "id_token")
            {
                answer.Add("id_token=" + idToken);
            }
            else
            {
                var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                codes[code] = idToken;
                answer.Add("code=" + code);
            }
            if (query.TryGetValue("state", out var state))
            {
                answer.Add("state=" + Uri.EscapeDataString(state));
            }
            return redirect + (redirect.Contains('?') ? "&" : "?") + string.Join("&", answer);
        }

        /// <summary>Where a page of the service sends the browser at once: the sign-out page (/v2/logout) back to its
        /// returnTo address; null for any other page.</summary>
        public static string Redirect(string address)
        {
            if (!Uri.TryCreate(address, UriKind.Absolute, out var uri) || !uri.AbsolutePath.EndsWith("/v2/logout", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return Query(uri.Query).GetValueOrDefault("returnTo");
        }

        /// <summary>The ID token for a code the sign-in page gave out, once; null for any other.</summary>
        public static string Exchange(string code) => code != null && codes.TryRemove(code, out var idToken) ? idToken : null;

        static Dictionary<string, string> Query(string query) => query.TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(part => part.Split('=', 2))
            .GroupBy(pair => WebUtility.UrlDecode(pair[0]))
            .ToDictionary(group => group.Key, group => group.Last().Length > 1 ? WebUtility.UrlDecode(group.Last()[1]) : "");
    }

    /// <summary>The sign-in service's ID tokens.</summary>
    public static class IdTokens
    {
        /// <summary>The stand-in service's signing key.</summary>
        static readonly byte[] Key = Encoding.UTF8.GetBytes("NortaTro sign-in stand-in key");

        public static string Issue(string issuer, string audience, string email, string nonce)
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var claims = new Dictionary<string, object>
            {
                ["iss"] = issuer,
                ["sub"] = "email|" + email,
                ["aud"] = audience,
                ["email"] = email,
                ["name"] = email.Split('@')[0],
                ["iat"] = now,
                ["exp"] = now + 3600
            };
            if (nonce != null)
            {
                claims["nonce"] = nonce;
            }
            var unsigned = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "HS256", typ = "JWT" })) + "." + Base64Url(JsonSerializer.SerializeToUtf8Bytes(claims));
            return unsigned + "." + Base64Url(HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(unsigned)));
        }

        /// <summary>The claims of a token this service signed, while it has not expired; null for any other.</summary>
        public static Dictionary<string, string> Read(string idToken)
        {
            var parts = idToken?.Split('.');
            if (parts == null || parts.Length != 3)
            {
                return null;
            }
            var signature = Base64Url(HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])));
            if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(signature), Encoding.ASCII.GetBytes(parts[2])))
            {
                return null;
            }
            using var payload = JsonDocument.Parse(FromBase64Url(parts[1]));
            var claims = payload.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ToString());
            return long.Parse(claims["exp"]) > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? claims : null;
        }

        /// <summary>The e-mail address of a valid token this service signed for the given client; null otherwise.</summary>
        public static string EmailOf(string idToken, string clientId)
        {
            var claims = Read(idToken);
            return claims != null && claims.GetValueOrDefault("aud") == clientId ? claims.GetValueOrDefault("email") : null;
        }

        static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        static byte[] FromBase64Url(string text)
        {
            text = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '='));
        }
    }
}
