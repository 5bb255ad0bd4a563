/*
 * Device connection state as sent in messages, with Online as the zero default.
 */
namespace Jalmenex.ConfigurationMaster.Messages.DeviceStatus
{
    internal enum DeviceStatusDto
    {
        Online,
        Offline
    }
}
