/*
 * Turns an encrypted calibration blob held since construction into readable lines or into a file
 * on disk. ReadCalibration decrypts with the given password, gunzips the result and splits the
 * UTF-8 text into lines, while SaveData only decrypts and writes the still-compressed bytes out as
 * device.zip. Both start from the same stored array, so each call decrypts afresh and nothing is
 * cached between calls.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CommonMxCommunication.Helpers;

namespace Adjustment.CommonMxCommunication
{
    public class CalibDeviceSerializer
    {
        private readonly byte[] _deviceCalib;
        private readonly string _version;

        public CalibDeviceSerializer(byte[] deviceCalib, string version)
        {
            _deviceCalib = deviceCalib;
            _version = version;
        }

        public CalibDeviceSerializer(byte[] deviceCalib)
        {
            _deviceCalib = deviceCalib;
        }
        
        public System.Collections.Generic.IEnumerable<string> ReadCalibration(string password)
        {
            var bytes = Unzip(CryptoHelper.Decrypt(_deviceCalib, password, PaddingMode.None));
            // Splits only on the current platform's newline sequence and keeps empty entries, so
            // text that ends with a newline yields a trailing empty string.
            return Encoding.UTF8.GetString(bytes).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        private static byte[] Unzip(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            using (var objStream = new MemoryStream())
            using (var gzStream = new GZipStream(stream, CompressionMode.Decompress))
            {
                gzStream.CopyTo(objStream);

                objStream.Position = 0;
                return objStream.ToArray();
            }
        }
        
        public void SaveData(string password)
        {
            SaveZip(CryptoHelper.Decrypt(_deviceCalib, password, PaddingMode.None));
        }

        private static void SaveZip(byte[] bytes)
        {
            var directoryPath = Path.Combine(CalibrationUtilityTool.Config.Default.CalibrationPath, "device.zip");
            if (Directory.Exists(CalibrationUtilityTool.Config.Default.CalibrationPath))
            {
               // Deletes the whole calibration directory recursively, not just an old device.zip,
               // so every other file in it is gone before the new file is written.
               Directory.Delete(CalibrationUtilityTool.Config.Default.CalibrationPath, true);
            }
            Directory.CreateDirectory(CalibrationUtilityTool.Config.Default.CalibrationPath);
            using (var fs = new FileStream(directoryPath, FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
