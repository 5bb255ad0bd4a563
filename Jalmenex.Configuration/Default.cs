using System;
using System.Configuration;
using System.IO;

namespace Jalmenex.Configuration
{
    /// <summary>
    /// Program-wide paths. Each is read from the environment variable "Jalmenex_&lt;Name&gt;", else
    /// from the host's appSettings key "&lt;Name&gt;", else it takes its default. A relative
    /// program-data path is taken from the program's folder.
    /// </summary>
    public static class Default
    {
        public static string ProgramDataPath => Path.GetFullPath(Get(nameof(ProgramDataPath), Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), AppContext.BaseDirectory);

        public static string MasterUtilityAppDataPath => Get(nameof(MasterUtilityAppDataPath), "ConfigurationMaster");

        public static string AutoDetectionFirmwareFilesPath => Get(nameof(AutoDetectionFirmwareFilesPath), Path.Combine(ProgramDataPath, "AutoDetection", "Firmware"));

        public static string AutoDetectionDevicesConfigurationPath => Get(nameof(AutoDetectionDevicesConfigurationPath), Path.Combine(ProgramDataPath, "AutoDetection", "Devices"));

        public static string AutoDetectionFirmwareLocalConfigsPath => Get(nameof(AutoDetectionFirmwareLocalConfigsPath), Path.Combine(ProgramDataPath, "AutoDetection", "LocalConfigs"));

        private static string Get(string name, string defaultValue)
        {
            var value = Environment.GetEnvironmentVariable("Jalmenex_" + name);
            if (string.IsNullOrEmpty(value))
            {
                value = ConfigurationManager.AppSettings[name];
            }

            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
