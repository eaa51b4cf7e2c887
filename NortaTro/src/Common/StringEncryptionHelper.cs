/*
 * Turns strings into Base64 TripleDES ciphertext and back, with the key and IV both set once in
 * the constructor from SHA-1 hashes cut or padded to the algorithm's sizes. Text is handled as
 * UTF-16 bytes on both sides, and every call reuses the one algorithm object, so only an instance
 * built from the same key string can read what another wrote.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NortaTro.Common
{
    public sealed class StringEncryptionHelper
    {
        /// <summary>
        /// Hashes the key's UTF-16 bytes with SHA-1, giving 20 bytes, then fits them to length. For
        /// the default 24-byte TripleDES key, all 20 bytes are copied and the last 4 stay zero. For
        /// the 8-byte IV, only the first 8 hash bytes are kept.
        /// </summary>
        private byte[] TruncateHash(string key, int length)
        {
            SHA1CryptoServiceProvider sha1CryptoServiceProvider = new SHA1CryptoServiceProvider();

            // Hash the key
            byte[] keyBytes = Encoding.Unicode.GetBytes(key);
            byte[] hash = sha1CryptoServiceProvider.ComputeHash(keyBytes);

            // Truncate or pad the hash
            byte[] tempKey = hash;
            hash = new byte[length - 1 + 1];
            if (tempKey != null)
            {
                Array.Copy(tempKey, hash, Math.Min((int)length - 1 + 1, (int)tempKey.Length));
            }

            return hash;
        }

        TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();

        public StringEncryptionHelper(string key)
        {
            TripleDes.Key = TruncateHash(key, TripleDes.KeySize / 8);
            TripleDes.IV = TruncateHash("", TripleDes.BlockSize / 8);
        }

        public string EncryptData(string plaintext)
        {
            // Convert the plain string to a byte Array
            byte[] buffer = Encoding.Unicode.GetBytes(plaintext);

            // Create the stream
            MemoryStream ms = new MemoryStream();
            // Create the encoder to write to the stream
            CryptoStream encStream = new CryptoStream(ms, TripleDes.CreateEncryptor(), CryptoStreamMode.Write);

            // Use the crypto stream to write the buffer to the stream
            encStream.Write(buffer, 0, buffer.Length);
            // Writes the padded last block; without it ms misses the tail. For example, "abc" is 6
            // UTF-16 bytes, padded to one 8-byte block, which becomes 12 Base64 characters.
            encStream.FlushFinalBlock();

            // Convert the crypted stream to a string
            return Convert.ToBase64String(ms.ToArray());
        }

        public string DecryptData(string encryptedtext)
        {
            // Convert the encrypted string to a byte Array
            byte[] encryptedBytes = Convert.FromBase64String(encryptedtext);

            // Create the Stream that will hold the decrypted text
            MemoryStream ms = new MemoryStream();
            // Create the decoder to write to the stream
            CryptoStream decStream = new CryptoStream(ms, TripleDes.CreateDecryptor(), CryptoStreamMode.Write);

            // Use the crypto stream to write the buffer to the stream
            decStream.Write(encryptedBytes, 0, encryptedBytes.Length);
            // Checks and removes the padding, so a wrong key or altered input usually throws
            // CryptographicException here. Bad Base64 has already thrown FormatException above.
            decStream.FlushFinalBlock();

            // Convert the decrypted data from a MemoryStream to a String
            return Encoding.Unicode.GetString(ms.ToArray());
        }
    }
}
