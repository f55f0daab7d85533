/*
 * Encrypts and decrypts strings with Rijndael and computes an HMAC-MD5 of a message. The string
 * methods encode text as UTF-16, derive a key and IV from a fixed password and salt, and exchange
 * ciphertext as Base64. The byte-array overloads take the key and IV directly, so the two layers
 * can be used separately.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ArcMap10Connect.ConnectAddIn
{
#pragma warning disable 618
    public class Crypto : ICrypto
#pragma warning restore 618
    {
#pragma warning disable 169
#pragma warning disable 414
        internal const string Password = "PASSWORD_PLACEHOLDER";
#pragma warning restore 169
#pragma warning restore 414
        internal readonly byte[] Salt = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

        public string Encrypt(string clearText)
        {
            var clearBytes = Encoding.Unicode.GetBytes(clearText);
            // Each call uses a fresh PasswordDeriveBytes and asks for 32 key bytes and then 16 IV
            // bytes. Decrypt repeats this order, so both sides get identical values.
            var pdb = new PasswordDeriveBytes(Password, Salt);
            return Convert.ToBase64String(Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        public byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
        {
            var ms = new MemoryStream();
            var alg = Rijndael.Create();
            alg.Key = key;
            alg.IV = iv;
            var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            // Closing the CryptoStream flushes the final padded block into the memory stream;
            // calling ToArray before Close would lose that block.
            cs.Close();
            return ms.ToArray();
        }

        public string Decrypt(string cipherText)
        {
            var cipherBytes = Convert.FromBase64String(cipherText);
            var pdb = new PasswordDeriveBytes(Password, Salt);
            return Encoding.Unicode.GetString(Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        public byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
        {
            var ms = new MemoryStream();
            var alg = Rijndael.Create();
            alg.Key = key;
            alg.IV = iv;
            var cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            // With a wrong key or corrupted input, Close is where the padding check fails and
            // throws CryptographicException.
            cs.Close();
            return ms.ToArray();
        }

        public byte[] ComputeHash(string message, string key)
        {
            var encoder = Encoding.UTF8;
            // Key and message are both UTF-8 encoded; the result is the 16-byte MD5-based MAC.
            var hmacMd5 = new HMACMD5(encoder.GetBytes(key));
            return hmacMd5.ComputeHash(encoder.GetBytes(message));
        }
    }
}
