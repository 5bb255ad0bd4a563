/*
 * Internal device connection state, with Online as the zero default.
 */
namespace Jalmenex.ConfigurationMaster.Models
{
    internal enum DeviceStatus
    {
        Online, 
        Offline
    }
}
