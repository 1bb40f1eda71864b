/*
 * Produces the random values for the PKCE browser login: a code verifier with its S256 challenge,
 * and a separate state string. Both take 32 bytes from the cryptographic random generator and
 * encode them as Base64Url without padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TaldaTix.HTTPServices.Auth
{
    public static class PkceHelper
    {
        /// <summary>
        /// Generates a PKCE code_verifier and code_challenge pair.
        /// </summary>
        public static (string codeVerifier, string codeChallenge) GeneratePkce()
        {
            // 32 bytes encode to 43 Base64Url characters, within the 43 to 128 characters PKCE
            // allows for a verifier.
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            var codeVerifier = Base64UrlEncode(bytes);

            using (var sha256 = SHA256.Create())
            {
                // The hash is taken over the ASCII text of the verifier, not over the raw random
                // bytes; the 32-byte digest also encodes to 43 characters.
                var challengeBytes = sha256.ComputeHash(Encoding.ASCII.GetBytes(codeVerifier));
                var codeChallenge = Base64UrlEncode(challengeBytes);
                return (codeVerifier, codeChallenge);
            }
        }

        /// <summary>
        /// Generates a random state parameter for CSRF protection.
        /// </summary>
        public static string GenerateState()
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return Base64UrlEncode(bytes);
        }

        private static string Base64UrlEncode(byte[] bytes)
        {
            // Maps '+' to '-' and '/' to '_' and strips '=' padding; for example, 32 bytes give 44
            // Base64 characters ending in one '=', trimmed to 43.
            return Convert.ToBase64String(bytes)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }
    }
}
