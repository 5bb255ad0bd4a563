using System;

namespace Configurer.CommonObjects.Exceptions
{
    /// <summary>
    /// The device does not answer at its address.
    /// </summary>
    public class DeviceOfflineException : Exception
    {
        public DeviceOfflineException(string address)
            : base($"Device at {address} is offline")
        {
            Address = address;
        }

        public string Address { get; }
    }

    /// <summary>
    /// Another device answers at the device's address.
    /// </summary>
    public class DeviceConflictException : Exception
    {
        public DeviceConflictException(string address, Guid deviceId, bool isMxDevice)
            : base($"Another device answers at {address}")
        {
            Address = address;
            DeviceId = deviceId;
            IsMxDevice = isMxDevice;
        }

        public string Address { get; }

        public Guid DeviceId { get; }

        public bool IsMxDevice { get; }
    }

    /// <summary>
    /// A changed parameter holds an invalid value, so nothing is written.
    /// </summary>
    public class ParameterErrorValueException : Exception
    {
        public ParameterErrorValueException()
            : base("A changed parameter holds an invalid value")
        {
        }
    }
}
