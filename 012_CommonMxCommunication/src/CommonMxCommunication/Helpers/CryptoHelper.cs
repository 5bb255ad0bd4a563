/*
 * Encrypts and decrypts byte blocks with DES. The key comes from the password, or from the fixed
 * DefaultHash when the password is null or empty, and the IV is the ASCII bytes of a fixed string.
 * Encrypt pads the data with zeros to a multiple of eight bytes, then appends the original length
 * and a CRC of the original data. Decrypt reads these back and throws CryptographicException when
 * the CRC does not match, so Encrypt, Decrypt and GetKeyHash must agree on this layout and key
 * derivation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CommonMxCommunication.Helpers
{
    /// <summary>
    /// Класс-хэлпер для шифрования данных с помощью алгоритма DES
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// The eight-byte key used whenever the password is null or empty. Encrypt and Decrypt
        /// choose it by the same test.
        /// </summary>
        private static readonly byte[] DefaultHash = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };

        // The password hash reads code page 1251, which .NET offers only once this provider is registered.
        static CryptoHelper() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// Шифрование
        /// </summary>
        /// <param name="plainData">Незашифрованный массив байт</param>
        /// <returns>Массив зашифрованных байт</returns>
        public static byte[] Encrypt(byte[] plainData, string userPassword, PaddingMode padding = PaddingMode.None)
        {
            // Worked layout: 13 input bytes get 3 zero bytes to reach 16, then 4 length bytes
            // holding 13 and 4 CRC bytes, 24 bytes in all. This keeps the default PaddingMode.None
            // valid for DES's 8-byte blocks. The CRC covers only the original bytes.
            var crcValue = CrcGenerator.Compute(0xEDB88320u, uint.MaxValue, plainData);
            var dataWithCheck = plainData.ToList();

            var initLength = dataWithCheck.Count;
            while (dataWithCheck.Count % 8 != 0)
            {
                dataWithCheck.Add(0);
            }

            // The length and CRC go last and unpadded, so Decrypt finds them as the final 8 bytes
            // whatever the data length.
            dataWithCheck.AddRange(BitConverter.GetBytes(initLength));
            dataWithCheck.AddRange(BitConverter.GetBytes(crcValue));

            var hash = string.IsNullOrEmpty(userPassword)
                                ? DefaultHash
                                : GetKeyHash(userPassword);

            var encryptedData = EncryptToBytes(dataWithCheck.ToArray(), 
                                               hash, 
                                               Encoding.ASCII.GetBytes("superkey"), 
                                               padding);

            return encryptedData;
        }

        /// <summary>
        /// Дешифрование
        /// </summary>
        /// <param name="cipherData">Зашифрованный массив байт</param>
        /// <returns>Массив незашифрованных байт</returns>
        /// <exception cref="CryptographicException"></exception>
        public static byte[] Decrypt(byte[] cipherData, string userPassword, PaddingMode padding = PaddingMode.None)
        {
            // With PaddingMode.None the cipher text must be a whole number of 8-byte blocks, which
            // Encrypt's output always is.
            var hash = string.IsNullOrEmpty(userPassword) 
                                ? DefaultHash 
                                : GetKeyHash(userPassword);

            var encryptedBytes = DecryptFromBytes(cipherData, 
                                                  hash, 
                                                  Encoding.ASCII.GetBytes("superkey"), 
                                                  padding);
            
            // The last 8 plaintext bytes are the stored length and CRC. Taking length bytes drops
            // the zero padding: 24 bytes with a stored length of 13 give back the first 13.
            var length = BitConverter.ToInt32(encryptedBytes.Skip(encryptedBytes.Length - 8).Take(4).ToArray(), 0);
            var crcValueExpected = BitConverter.ToUInt32(encryptedBytes.Skip(encryptedBytes.Length - 4).ToArray(), 0);

            var decryptedData = encryptedBytes.Take(length).ToArray();
            var crcValue = CrcGenerator.Compute(0xEDB88320u, uint.MaxValue, decryptedData);

            // A wrong key yields different plaintext, so the recomputed CRC normally differs and
            // this exception is raised.
            if (crcValue != crcValueExpected)
            {
                throw new CryptographicException();
            }

            return decryptedData;
        }

        /// <summary>
        /// Шифрование в массив байт
        /// </summary>
        /// <param name="plainData">Текстовый массив</param>
        /// <param name="key">Ключ</param>
        /// <param name="iv">Вектор инициализации</param>
        /// <returns>Зашифрованный массив байт</returns>
        private static byte[] EncryptToBytes(byte[] plainData, byte[] key, byte[] iv, PaddingMode padding = PaddingMode.None)
        {
            // Empty arrays are rejected with ArgumentNullException, the same as null ones.
            if (plainData == null || plainData.Length == 0)
            {
                throw new ArgumentNullException("plainData");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException("iv");
            }

            byte[] encrypted;

            using (var DES = System.Security.Cryptography.DES.Create())
            {
                DES.Key = key;
                DES.IV = iv;
                DES.Padding = padding;

                var encryptor = DES.CreateEncryptor(DES.Key, DES.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainData, 0, plainData.Length);
                        // FlushFinalBlock must run before ToArray, or the last block would still
                        // sit in the transform and be missing from the result.
                        csEncrypt.FlushFinalBlock();
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }

        /// <summary>
        /// Дешифрование из массива байт
        /// </summary>
        /// <param name="cipherData">Зашифрованный массив байт</param>
        /// <param name="key">Ключ</param>
        /// <param name="iv">Вектор инициализации</param>
        /// <returns>задешифрованную строку</returns>
        private static byte[] DecryptFromBytes(byte[] cipherData, byte[] key, byte[] iv, PaddingMode padding = PaddingMode.None)
        {
            if (cipherData == null || cipherData.Length == 0)
            {
                throw new ArgumentNullException("cipherData");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException("iv");
            }

            using (var DES = System.Security.Cryptography.DES.Create())
            {
                DES.Key = key;
                DES.IV = iv;
                DES.Padding = padding;

                var decryptor = DES.CreateDecryptor(DES.Key, DES.IV);

                using (var msDecrypt = new MemoryStream())
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                    {
                        csDecrypt.Write(cipherData, 0, cipherData.Length);
                        csDecrypt.FlushFinalBlock();

                        return msDecrypt.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Вычисление хэша ключа для 
        /// алгоритмов, максимальная длина 
        /// ключа с каторой работает которых 8 байт.
        /// </summary>
        /// <param name="userPassword">пароль</param>
        /// <returns>хэш ключа</returns>
        private static byte[] GetKeyHash(string userPassword)
        {
            // Even-index bytes feed h1 and odd-index bytes feed h2. Each step adds the byte, then
            // subtracts the value rotated left by 13 bits, with uint arithmetic wrapping. Example:
            // "AB" gives h1 = 65 − (65 << 13) = 4294434881 and h2 = 66 − (66 << 13) = 4294426690
            // after wrap.
            uint h1 = 0, h2 = 0;
            byte[] bpass = Encoding.GetEncoding(1251).GetBytes(userPassword);
            for (int i = 0; i < bpass.Length; i++)
            {
                h1 += bpass[i];
                h1 -= (h1 << 13 | h1 >> 19);

                // This second increment means each pass consumes two bytes. With an odd-length
                // password, the last byte goes only into h1.
                i++;
                if (i >= bpass.Length)
                {
                    break;
                }
                h2 += bpass[i];
                h2 -= (h2 << 13 | h2 >> 19);
            }
            // h1's four bytes are followed by h2's, always 8 bytes, the key size DES requires.
            return new List<byte>(BitConverter.GetBytes(h1))
                        .Concat(BitConverter.GetBytes(h2))
                        .ToArray();
        }
    }
}
