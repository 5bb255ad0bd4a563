/*
 * Finds a device's configuration file under the program data Configurations folder by protocol,
 * device name and firmware version. GetFilePath takes the protocol folder from the communication
 * type and collects version folders below device folders whose names start with the device name.
 * It then reads an optional *_ver.json file in the first device folder to choose one version
 * folder; without that file, the first collected folder is used. The answer is the first file
 * there whose name starts with the device name, or null when any step finds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Text.Json;
using Configurer.CommonObjects.ProjectClasses;
using CommonFileConfigurationCommunication.Communications;
using CommonMxCommunication.Communications;
using FenleLix.Brand.Properties;
using Configuration = Jalmenex.Configuration;

namespace Jalmenex.ConfigurationMaster.Services
{
    public class ConfigurationMasterVersioningService
    {
        private readonly IFileSystem _fileSystem;
        private readonly Dictionary<Type, string> _deviceCommunicationTypeConfigDirs =
            new Dictionary<Type, string>
            {
                { typeof(MxDeviceCommunication),  "AutoDetectionConfigurations"},
                { typeof(DeviceHartCommunication),  "HartConfigurations"},
                { typeof(DeviceModbusCommunication),  "ModbusConfigurations"},
                { typeof(DeviceJalmenexCommunication),  "JalmenexConfigurations"},
            };

        public ConfigurationMasterVersioningService(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }
        public string GetFilePath(Device device)
        {
            var protocolSubPath = GetProtocolSubPath(device);
            // When the communication type is unknown and the fallback does not apply, the sub-path
            // is empty and Combine yields the base path itself.
            var protocolConfigDir = _fileSystem.Path.Combine(GetBasePath(),protocolSubPath);

            var deviceConfigDirs = GetDeviceConfigDirectories(protocolConfigDir, device);
            if (deviceConfigDirs.Count == 0)
            {
                return null;
            }

            // The parent of the first version folder is its device folder, which holds the
            // *_ver.json file and the version folders; other matching device folders are not
            // consulted.
            var parentDirectory = _fileSystem.DirectoryInfo.New(deviceConfigDirs.First()).Parent.FullName;
            var versionsFilePath = _fileSystem.Directory.GetFiles(parentDirectory).FirstOrDefault(f => f.EndsWith("_ver.json"));

            string versionFolder;

            // When no *_ver.json file exists, versionsFilePath is null and Exists returns false,
            // so the first collected folder is searched directly.
            if (_fileSystem.File.Exists(versionsFilePath))
            {
                versionFolder = GetVersionFolder(versionsFilePath, device);
            }
            else
            {
                versionFolder = deviceConfigDirs.First();
                return _fileSystem.Directory.GetFiles(Path.Combine(parentDirectory, versionFolder))
                    .Order(StringComparer.Ordinal).FirstOrDefault(f => _fileSystem.Path.GetFileNameWithoutExtension(f).ToLower().StartsWith(device.DeviceName.ToLower()));
            }

            if (string.IsNullOrEmpty(versionFolder))
            {
                return null;
            }

            // File names are compared by prefix, ignoring case: device ABC matches abc_config.json
            // as well as ABCD.json. They are taken in ordinal order, so ABC.json comes before ABC_loc.json
            // whatever order the file system lists them in.
            return _fileSystem.Directory.GetFiles(Path.Combine(parentDirectory, versionFolder))
                .Order(StringComparer.Ordinal).FirstOrDefault(f => _fileSystem.Path.GetFileNameWithoutExtension(f).ToLower().StartsWith(device.DeviceName.ToLower()));
        }

        public bool IsConfigurationMasterSupported(Device device)
        {
            return GetFilePath(device) != null;
        }

        /// <summary>
        /// Picks a folder in two passes. The first looks for an entry whose Versions list holds the
        /// device's version string exactly. Otherwise it takes the entry without a list whose
        /// Version is the highest not above the device's version.
        /// </summary>
        private string GetVersionFolder(string versionsFilePath, Device device)
        {
            VersionsRoot versionsRoot = null;
            try
            {
                // Comments are stripped first because the serializer rejects them by default; any
                // read or parse failure leaves versionsRoot null.
                versionsRoot = JsonSerializer.Deserialize<VersionsRoot>(
                    GetCleanJson(_fileSystem.File.ReadAllText(versionsFilePath)));
            }
            catch (Exception) { }

            if (versionsRoot == null)
            {
                return null;
            }

            var versionModel = versionsRoot.Versions
                .Where(e => e.VersionsList != null && e.VersionsList.Any())
                .ToList()
                .FirstOrDefault(e => e.VersionsList.Contains(device.DeviceCommunication.Version));
            if (versionModel != null)
            {
                return versionModel.Path;
            }

            var versions = new List<VersionEntry>();
            try
            {
                // A FormatException or ArgumentException while parsing leaves the list empty, so
                // only an exact Versions match can succeed then.
                versions = versionsRoot.Versions.Where(e => e.VersionsList == null)
                .OrderBy(e => new Version(e.Version)).ToList();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // ignored
            }

            if (!Version.TryParse(device.DeviceCommunication.Version, out var deviceVersion))
            {
                return null;
            }
            VersionEntry minVersionModel = null;
            foreach (var version in versions)
            {
                var v = new Version(version.Version);
                // The list is ascending, so each match overwrites the previous one: with entries
                // 1.0, 2.0 and 3.0 and a device at 2.5, minVersionModel ends as 2.0; a device at
                // 0.9 matches nothing and gets null.
                if (deviceVersion >= v)
                {
                    minVersionModel = version;
                }
            }


            return minVersionModel?.Path;

        }

        private string GetProtocolSubPath(Device device)
        {
            // Matches the runtime type of the communication object in the listed order. The
            // Jalmenex folder is also chosen for other types whose protocol name equals the
            // file-configuration protocol name, ignoring case.
            string bottomLevelPath = device.DeviceCommunication switch
            {
                DeviceModbusCommunication _ => _deviceCommunicationTypeConfigDirs[typeof(DeviceModbusCommunication)],
                MxDeviceCommunication _ => _deviceCommunicationTypeConfigDirs[typeof(MxDeviceCommunication)],
                DeviceHartCommunication _ => _deviceCommunicationTypeConfigDirs[typeof(DeviceHartCommunication)],
                DeviceJalmenexCommunication _ => _deviceCommunicationTypeConfigDirs[typeof(DeviceJalmenexCommunication)],
                _ => string.Empty
            };

            // Если не найдено значение для директории, то выбираем JalmenexConfigurations
            if (string.IsNullOrEmpty(bottomLevelPath) &&
                string.Equals(device.DeviceCommunication.ProtocolName, FenleLix.Brand.Properties.Resources.FileConfigurationProtocolName, StringComparison.CurrentCultureIgnoreCase))
            {
                return _deviceCommunicationTypeConfigDirs[typeof(DeviceJalmenexCommunication)];
            }

            return bottomLevelPath;
        }

        /// <summary>
        /// Searches two levels below the protocol folder: group folders, then device folders whose
        /// trimmed name starts with the trimmed device name, ignoring case. It returns every child
        /// folder of every match, and an empty list when the protocol folder is missing.
        /// </summary>
        private List<string> GetDeviceConfigDirectories(string protocolConfigDir, Device device)
        {
            if (!_fileSystem.Directory.Exists(protocolConfigDir))
                return new List<string>();

            var firstFolder = _fileSystem.Directory.GetDirectories(protocolConfigDir);

            var versionsDirs = new List<string>();
            foreach (var fd in firstFolder)
            {
                foreach (var sd in _fileSystem.Directory.GetDirectories(fd))
                {
                    if (_fileSystem.DirectoryInfo.New(sd).Name.Trim().ToLower().StartsWith(device.DeviceName.Trim().ToLower()))
                    {
                        versionsDirs.AddRange(_fileSystem.Directory.GetDirectories(sd));
                    }
                }
            }

            return versionsDirs;
        }

        private string GetBasePath()
        {
            return _fileSystem.Path.Combine(Configuration.Default.ProgramDataPath, Configuration.Default.MasterUtilityAppDataPath,"Configurations");
        }

        private static string GetCleanJson(string text)
        {
            // Drops lines that start with // after leading whitespace and cuts every other line at
            // its first //, keeping what comes before it.
            var clearJson = new StringBuilder();
            var lines = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
            foreach (var line in lines)
            {
                if (line.TrimStart().StartsWith(@"//")) continue;
                var indexOfCommentSign = line.IndexOf(@"//", StringComparison.Ordinal);
                var renewedLine = line;
                if (indexOfCommentSign != -1)
                {
                    renewedLine = line.Substring(0, indexOfCommentSign);
                }

                clearJson.AppendLine(renewedLine);
            }
            return clearJson.ToString();
        }

    }

    public class VersionsRoot
    {
        [System.Text.Json.Serialization.JsonPropertyName("versions")]
        public List<VersionEntry> Versions { get; set; }
    }

    /// <summary>
    /// An entry either lists exact firmware versions in Versions or gives a minimum Version; Path
    /// names the folder to search, combined with the device folder.
    /// </summary>
    public class VersionEntry
    {
        [System.Text.Json.Serialization.JsonPropertyName("Versions")]
        public List<string> VersionsList { get; set; }
        [System.Text.Json.Serialization.JsonPropertyName("Version")]
        public string Version { get; set; }
        [System.Text.Json.Serialization.JsonPropertyName("Path")]
        public string Path { get; set; }
    }
}
