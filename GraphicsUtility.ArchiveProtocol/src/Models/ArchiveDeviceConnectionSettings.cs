/*
 * Archive device connection settings, fixed to the specialized connection type with an empty
 * string argument.
 */
using GraphicsUtility.Models.Connection;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceConnectionSettings : DeviceConnectionSettingsBase
{
    public ArchiveDeviceConnectionSettings() : base(ConnectionType.Specialized, string.Empty) { }
}
