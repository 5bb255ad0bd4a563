/*
 * Builds a serial connection description for a device whose communication settings are serial, and
 * reports whether a device qualifies, by testing the type of the same settings object.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.Exceptions;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device serial port connection resolver.
    /// </summary>
    public class SerialPortConnectionResolver : IDeviceConnectionResolver
    {
        /// <inheritdoc/>
        public Connection GetConnection(Device device)
        {
            // The settings are read and matched by type in one step, so only serial settings reach
            // the SerialPortConnection constructor.
            if (device.DeviceCommunication.GetCommunicationSettings() is SerialCommunicationSettings communication)
            {
                return new SerialPortConnection(communication);
            }

            // Any other settings type, such as TCP, throws here rather than returning null.
            throw new DeviceConnectionNotRecognizedException(device);
        }

        /// <inheritdoc/>
        public bool IsDeviceSatisfied(Device device)
        {
            // Applies the same type test as GetConnection, so a true result means GetConnection
            // takes the serial branch for that device.
            return device.DeviceCommunication.GetCommunicationSettings() is SerialCommunicationSettings;
        }
    }
}
