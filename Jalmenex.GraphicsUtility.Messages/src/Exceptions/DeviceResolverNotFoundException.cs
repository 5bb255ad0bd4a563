/*
 * Raised when no device resolver accepts a device; the constructor is internal, so only this
 * assembly creates it.
 */
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class DeviceResolverNotFoundException : GraphicsUtilityExceptionBase
    {
        internal DeviceResolverNotFoundException(Device device) : base
        ($"Device resolver not implemented for {device.DeviceName}")
        {
        }
    }
}
