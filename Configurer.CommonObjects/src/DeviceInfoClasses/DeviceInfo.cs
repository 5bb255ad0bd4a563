namespace Configurer.CommonObjects.DeviceInfoClasses
{
    /// <summary>
    /// An extra state of a device, found while reading it.
    /// </summary>
    public class AdditionalStatus
    {
    }

    /// <summary>
    /// Extra information about a device.
    /// </summary>
    public interface IDeviceAdvancedInfo
    {
    }
}
