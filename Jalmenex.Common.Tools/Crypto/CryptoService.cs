using System;
using System.Linq;
using System.Text;

namespace Jalmenex.Common.Tools.Crypto
{
    /// <summary>
    /// Checks a password against a device key: the key is the 8-byte hash of the password in code
    /// page 1251, the same hash the device files are encrypted with.
    /// </summary>
    public class CryptoService
    {
        static CryptoService()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public bool VerifyPassword(string password, byte[] key)
        {
            return GetKeyHash(password ?? string.Empty).SequenceEqual(key);
        }

        private static byte[] GetKeyHash(string password)
        {
            uint h1 = 0, h2 = 0;
            var bytes = Encoding.GetEncoding(1251).GetBytes(password);
            for (var i = 0; i < bytes.Length; i++)
            {
                h1 += bytes[i];
                h1 -= h1 << 13 | h1 >> 19;

                i++;
                if (i >= bytes.Length)
                {
                    break;
                }

                h2 += bytes[i];
                h2 -= h2 << 13 | h2 >> 19;
            }

            return BitConverter.GetBytes(h1).Concat(BitConverter.GetBytes(h2)).ToArray();
        }
    }
}
