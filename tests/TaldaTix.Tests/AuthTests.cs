/*
 * Checks PKCE's S256 pairing: the challenge must equal the SHA-256 of the ASCII verifier in
 * base64url form ('+' to '-', '/' to '_', padding trimmed), the verifier must be 43 characters,
 * and neither may contain '='.
 */
using System.Security.Cryptography;
using System.Text;
using TaldaTix.HTTPServices.Auth;
using Xunit;

namespace TaldaTix.Tests
{
    public class AuthTests
    {
        [Fact]
        public void PkceChallengeIsBase64UrlSha256OfVerifier()
        {
            var (verifier, challenge) = PkceHelper.GeneratePkce();

            var expected = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
                .Replace('+', '-').Replace('/', '_').TrimEnd('=');
            Assert.Equal(expected, challenge);
            Assert.Equal(43, verifier.Length);
            Assert.DoesNotContain('=', verifier + challenge);
        }
    }
}
