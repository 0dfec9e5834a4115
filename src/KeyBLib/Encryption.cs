/*
 * Encrypts and decrypts strings with Triple DES, turning text into UTF-8 bytes and ciphertext into
 * Base64. The one-argument overloads take the key and IV from BaseAppGlobal's configuration, so
 * BaseAppGlobal.Init must run first. The three-argument Decrypt takes them directly. Both paths
 * force the key and IV strings to 24 and 8 characters before use.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace KeyBLib
{
    public class Encryption
    {
        /// <summary>
        /// Cuts the value to len characters or right-pads it with '@', so a 10-character key
        /// becomes 24 characters. Length counts characters, so non-ASCII text yields more than len
        /// bytes.
        /// </summary>
        private static byte[] GetByteArray(string value, int len)
        {
            if (value.Length >= len)
            {
                value = value.Substring(0, len);
            }
            else
            {
                value = value.PadRight(len, '@');
            }
            return Encoding.UTF8.GetBytes(value);
        }

        public static string Encrypt(string srcString)
        {
            return Encrypt(srcString, BaseAppGlobal.Instance().GetDesKey(), BaseAppGlobal.Instance().GetDesIV());
        }

        private static string Encrypt(string srcString, string key, string iv)
        {
            var keys = GetByteArray(key, 24);
            var ivs = GetByteArray(iv, 8);
            TripleDESCryptoServiceProvider des = new();
            using (MemoryStream ms = new())
            {
                var srcBytes = Encoding.UTF8.GetBytes(srcString);
                using (CryptoStream cs = new(ms, des.CreateEncryptor(keys, ivs), CryptoStreamMode.Write))
                {
                    cs.Write(srcBytes, 0, srcBytes.Length);
                    // This writes the padded final block; without it the output would lack its
                    // last bytes.
                    cs.FlushFinalBlock();
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt(string encrString)
        {
            return Decrypt(encrString, BaseAppGlobal.Instance().GetDesKey(), BaseAppGlobal.Instance().GetDesIV());
        }

        public static string Decrypt(string encrString, string key, string iv)
        {
            var keys = GetByteArray(key, 24);
            var ivs = GetByteArray(iv, 8);
            TripleDESCryptoServiceProvider des = new();
            using (MemoryStream ms = new())
            {
                // Throws FormatException when the input is not valid Base64.
                byte[] decBytes = Convert.FromBase64String(encrString);
                using (CryptoStream cs = new(ms, des.CreateDecryptor(keys, ivs), CryptoStreamMode.Write))
                {
                    cs.Write(decBytes, 0, decBytes.Length);
                    cs.FlushFinalBlock();
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
