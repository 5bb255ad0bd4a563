/*
 * Raised when a device's connection settings match no known kind; the message names the device by
 * its DeviceName.
 */
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class DeviceConnectionNotRecognizedException : GraphicsUtilityExceptionBase
    {
        public DeviceConnectionNotRecognizedException(Device device) : base($"Connection settings not recognized for {device.DeviceName}")
        {
        }
    }
}
