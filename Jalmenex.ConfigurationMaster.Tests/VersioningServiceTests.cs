/*
 * Tests how ConfigurationMasterVersioningService picks a device's wizard file from an in-memory
 * file system. With a versions file, listed versions are matched first and otherwise a lower entry
 * is used; without one, the first version folder is taken. Devices are built with the
 * file-configuration protocol name and a chosen version, and the program data root comes from an
 * environment variable.
 */
using System.IO.Abstractions.TestingHelpers;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Services;
using Xunit;

namespace Jalmenex.ConfigurationMaster.Tests;

/// <summary>
/// The wizard file of a device is looked up under
/// Configurations/&lt;Protocol&gt;Configurations/&lt;group&gt;/&lt;device&gt;/&lt;version&gt;/.
/// </summary>
public class VersioningServiceTests
{
    private const string DeviceDir = "/pd/ConfigurationMaster/Configurations/JalmenexConfigurations/Group/DEV1";

    public VersioningServiceTests()
    {
        // This setting applies to the whole process and puts every looked-up path under /pd,
        // matching DeviceDir.
        Environment.SetEnvironmentVariable("Jalmenex_ProgramDataPath", "/pd");
    }

    /// <summary>
    /// Traced cases: 2.5 is listed exactly, 2.1 and 1.5 fall back to 2.0 and 1.0, 0.5 is below
    /// every entry, and the one-part "2" is expected to find nothing even though 2.0 is listed.
    /// </summary>
    [Theory]
    [InlineData("2.5", "special")]
    [InlineData("2.1", "v2")]
    [InlineData("1.5", "v1")]
    [InlineData("0.5", null)]
    [InlineData("2", null)]
    public void The_versions_file_chooses_the_folder(string deviceVersion, string expectedFolder)
    {
        // The versions file contains a // comment, so the service must parse it with comments
        // allowed.
        var fileSystem = new MockFileSystem(new Dictionary<string, MockFileData>
        {
            [$"{DeviceDir}/DEV1_ver.json"] = new("""
                {
                  // listed versions first, else the highest version not above the device's
                  "versions": [
                    { "Versions": [ "2.5" ], "Path": "special" },
                    { "Version": "2.0", "Path": "v2" },
                    { "Version": "1.0", "Path": "v1" }
                  ]
                }
                """),
            [$"{DeviceDir}/special/DEV1.json"] = new("{}"),
            [$"{DeviceDir}/v2/DEV1.json"] = new("{}"),
            [$"{DeviceDir}/v1/DEV1.json"] = new("{}"),
        });

        var path = new ConfigurationMasterVersioningService(fileSystem).GetFilePath(CreateDevice(deviceVersion));

        Assert.Equal(expectedFolder == null ? null : $"{DeviceDir}/{expectedFolder}/DEV1.json", path);
    }

    [Fact]
    public void Without_a_versions_file_the_first_version_folder_is_taken()
    {
        var fileSystem = new MockFileSystem(new Dictionary<string, MockFileData>
        {
            [$"{DeviceDir}/1.0/DEV1.json"] = new("{}"),
        });

        var service = new ConfigurationMasterVersioningService(fileSystem);

        // Device version 3.0 has no folder of its own, yet the only folder, 1.0, is still chosen.
        Assert.Equal($"{DeviceDir}/1.0/DEV1.json", service.GetFilePath(CreateDevice("3.0")));
        // A device named OTHER on the test protocol has no configuration folder and is reported as
        // unsupported.
        Assert.False(service.IsConfigurationMasterSupported(new Device(ParameterCatalogue.Empty, new TestDeviceCommunication(), "OTHER")));
    }

    private static Device CreateDevice(string version)
    {
        var communication = new TestDeviceCommunication
        {
            ProtocolName = FenleLix.Brand.Properties.Resources.FileConfigurationProtocolName,
            Version = version
        };
        return new Device(ParameterCatalogue.Empty, communication, "DEV1");
    }
}
