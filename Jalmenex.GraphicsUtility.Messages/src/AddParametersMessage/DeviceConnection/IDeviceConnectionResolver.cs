using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device connection resolver.
    /// </summary>
    public interface IDeviceConnectionResolver
    {
        /// <summary>
        /// Returns a device connection.
        /// </summary>
        /// <param name="device">The device.</param>
        Connection GetConnection(Device device);

        /// <summary>
        /// Determines if device is supported.
        /// </summary>
        /// <param name="device">The device.</param>
        bool IsDeviceSatisfied(Device device);
    }
}
