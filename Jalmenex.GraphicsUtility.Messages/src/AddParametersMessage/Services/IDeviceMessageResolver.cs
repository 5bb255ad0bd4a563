using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services
{
    /// <summary>
    /// Device message resolver.
    /// </summary>
    public interface IDeviceMessageResolver
    {
        /// <summary>
        /// Determines if resolver supports the device.
        /// </summary>
        /// <param name="device">The device.</param>
        bool IsForDevice(Device device);

        /// <summary>
        /// Gets the device message.
        /// </summary>
        /// <param name="device">Device.</param>
        DeviceMessage GetDevice(Device device);
    }
}
