/*
 * Finds a device's configuration file on disk. GetFilePath picks a protocol folder from the
 * device's communication type. GetDeviceConfigDirectories then collects the chosen version folder
 * under each device-named folder. A file whose name contains the device name is taken from the
 * first of those folders. No folder gives an empty string, while a folder without such a file
 * raises DeviceConfigFileNotFoundException.
 */
using CommonFileConfigurationCommunication.Communications;
using CommonMxCommunication.Communications;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Exceptions;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.FilePathResolvers;

internal class ConfigurationFilePathResolver : IConfigurationFilePathResolver
{
    /// <summary>
    /// Maps each supported communication type to its folder name under the Configurations base
    /// path. GetProtocolSubPath reads from this map.
    /// </summary>
    private readonly Dictionary<Type, string> _deviceCommunicationTypeConfigDirs = new()
    {
        [typeof(MxDeviceCommunication)] = "AutoDetectionConfigurations",
        [typeof(DeviceHartCommunication)] = "HartConfigurations",
        [typeof(DeviceModbusCommunication)] = "ModbusConfigurations",
        [typeof(DeviceJalmenexCommunication)] = "JalmenexConfigurations",
    };

    public string GetFilePath(Device device)
    {
        var protocolSubPath = GetProtocolSubPath(device);
        // With an empty protocol sub path, Path.Combine returns the base path itself, so the
        // search then runs directly under Configurations.
        var deviceBaseDirs = GetDeviceConfigDirectories(Path.Combine(GetBasePath(), protocolSubPath), device);
        
        // Only the first path the set yields is used, even when several parent folders hold a
        // matching device folder.
        var lastDeviceDir = deviceBaseDirs.FirstOrDefault<string>() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(lastDeviceDir))
            return string.Empty;
        
        var deviceConfigPathInfo = new DirectoryInfo(lastDeviceDir);
        
        var deviceConfigFiles = deviceConfigPathInfo.GetFiles();
        // The match is a case-insensitive substring test: a device named "Abc" matches
        // "abc_v2.cfg". When several files match, the first one returned by GetFiles is used.
        var configFile = 
            deviceConfigFiles.FirstOrDefault(f => f.Name.ToLower().Contains(device.DeviceName.ToLower()));
        
        var configFileName = string.Empty;
        if (configFile != null)
            configFileName = configFile.Name;
        
        // Reaching this point means a version folder exists but holds no matching file, which is
        // treated as an error rather than an empty result.
        if (string.IsNullOrWhiteSpace(configFileName))
            throw new DeviceConfigFileNotFoundException(deviceConfigPathInfo.FullName, device);
        
        return Path.Combine(lastDeviceDir, configFileName);
    }

    private static string GetBasePath()
    {
        // The lookup root depends on both Configuration.Default.ProgramDataPath and
        // MasterUtilityAppDataPath.
        return Path.Combine(Configuration.Default.ProgramDataPath,
            Configuration.Default.MasterUtilityAppDataPath, "Configurations");
    }

    /// <summary>
    /// Walks protocol/&lt;any&gt;/&lt;device name&gt;/&lt;version&gt; and keeps the last version
    /// folder of each match by version number sort, then path sort.
    /// </summary>
    private static HashSet<string> GetDeviceConfigDirectories(string protocolConfigDir, Device device)
    {
        // A missing protocol folder gives no candidates, which GetFilePath turns into an empty
        // string.
        if(!Directory.Exists(protocolConfigDir))
            return new HashSet<string>();
        
        var configRootDirectories = Directory.GetDirectories(protocolConfigDir);

        var directoryPaths = new HashSet<string>();
        foreach (var configRootDir in configRootDirectories)
        {
            foreach (var configDir in Directory.GetDirectories(configRootDir))
            {
                var preLastDir = new DirectoryInfo(configDir);

                // Folder names are compared with the device name after trimming and lowercasing
                // both sides.
                if (preLastDir.Name.Trim().ToLower().Equals(device.DeviceName.Trim().ToLower()))
                {
                    // Names that don't parse as Version sort first as null, so the last entry is
                    // the highest version. For example, folders 1.2, 1.10 and misc order as misc,
                    // 1.2, 1.10, and 1.10 is kept. A non-version folder is kept only when no
                    // versioned one exists.
                    var lastDeviceDir =
                        Directory.GetDirectories(configDir)
                            .OrderBy(dir => Version.TryParse(Path.GetFileName(dir), out var version) ? version : null)
                            .ThenBy(dir => dir)
                            .LastOrDefault() ?? string.Empty;

                    if (!string.IsNullOrWhiteSpace(lastDeviceDir))
                    {
                        directoryPaths.Add(lastDeviceDir);
                    }
                }
            }
        }

        return directoryPaths;
    }
    
    private string GetProtocolSubPath(Device device)
    {
        // Chosen by the runtime type of DeviceCommunication. An unlisted type gives an empty sub
        // path.
        var path = device.DeviceCommunication switch
        {
            DeviceModbusCommunication => _deviceCommunicationTypeConfigDirs[typeof(DeviceModbusCommunication)],
            MxDeviceCommunication =>  _deviceCommunicationTypeConfigDirs[typeof(MxDeviceCommunication)],
            DeviceHartCommunication => _deviceCommunicationTypeConfigDirs[typeof(DeviceHartCommunication)],
            DeviceJalmenexCommunication => _deviceCommunicationTypeConfigDirs[typeof(DeviceJalmenexCommunication)],
            _ => string.Empty
        };

        return path;
    }
}
