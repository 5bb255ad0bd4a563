/*
 * Archive device model that passes the device name as both name arguments.
 */
using GraphicsUtility.Models.Device;
using System;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceModel : DeviceModel
{
    public ArchiveDeviceModel(Guid id, string deviceName) : base(id, deviceName, deviceName) { }
}
