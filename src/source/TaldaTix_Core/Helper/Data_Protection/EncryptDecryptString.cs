/*
 * Encrypts strings with a passphrase using Rijndael with 256-bit blocks in CBC mode, deriving the
 * key by PBKDF2 from a random salt. Encrypt emits base64 of salt, IV and ciphertext in that order.
 * Decrypt splits that layout at fixed 32-byte offsets, so both methods must keep the same Keysize,
 * iteration count and block size.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TaldaTix.Helper.Data_Protection
{
    public class EncryptDecryptString
    {
        /// <summary>
        /// In bits; Keysize / 8 = 32 is the key length and also the width of the salt and IV fields
        /// in the payload.
        /// </summary>
        private const int Keysize = 256;
        /// <summary>
        /// Changing this derives a different key from the same passphrase and salt, so existing
        /// ciphertexts no longer decrypt.
        /// </summary>
        private const int DerivationIterations = 1000;
        public static string Encrypt(string plainText, string passPhrase)
        {
            var saltStringBytes = Generate256BitsOfRandomEntropy();
            // The IV is 32 bytes because a 256-bit block size needs an IV one block wide.
            var ivStringBytes = Generate256BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using var symmetricKey = new RijndaelManaged();
            symmetricKey.BlockSize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;
            using var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes);
            using var memoryStream = new MemoryStream();
            using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            cryptoStream.FlushFinalBlock();
            // Bytes 0–31 are salt, 32–63 IV, then ciphertext; for example "hello" is 5 bytes,
            // padded by PKCS7 to one 32-byte block, giving a 96-byte payload and 128 base64
            // characters.
            var cipherTextBytes = saltStringBytes.ToArray();
            cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
            cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            // Everything after the first 64 bytes is ciphertext; input shorter than 64 bytes
            // leaves this empty.
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8 * 2).Take(cipherTextBytesWithSaltAndIv.Length - Keysize / 8 * 2).ToArray();
            using var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using var symmetricKey = new RijndaelManaged();
            symmetricKey.BlockSize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;
            using var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes);
            using var memoryStream = new MemoryStream(cipherTextBytes);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // The ciphertext length is an upper bound, since decryption only removes padding.
            var plainTextBytes = new byte[cipherTextBytes.Length];
            // The count excludes PKCS7 padding; a wrong passphrase or altered data usually fails
            // the padding check and throws CryptographicException, which is not caught here.
            var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            // Decoding only decryptedByteCount bytes keeps the buffer's unused zero bytes out of
            // the string.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using var rngCsp = new RNGCryptoServiceProvider();
            // Fill the array with cryptographically secure random bytes.
            rngCsp.GetBytes(randomBytes);
            return randomBytes;
        }
    }

}
