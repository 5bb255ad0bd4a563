/*
 * Builds a TCP connection description for a device whose communication settings are TCP, and
 * reports whether a device qualifies, by testing the type of the same settings object.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.Exceptions;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device ethernet connection resolver.
    /// </summary>
    public class TcpConnectionResolver : IDeviceConnectionResolver
    {
        /// <inheritdoc/>
        public Connection GetConnection(Device device)
        {
            // The settings are read and matched by type in one step, so only TCP settings reach
            // the TcpConnection constructor.
            if (device.DeviceCommunication.GetCommunicationSettings() is TcpCommunicationSettings communication)
            {
                return new TcpConnection(communication);
            }

            // Any other settings type, such as serial, throws here rather than returning null.
            throw new DeviceConnectionNotRecognizedException(device);
        }

        /// <inheritdoc/>
        public bool IsDeviceSatisfied(Device device)
        {
            // Applies the same type test as GetConnection, so a true result means GetConnection
            // takes the TCP branch for that device.
            return device.DeviceCommunication.GetCommunicationSettings() is TcpCommunicationSettings;
        }
    }
}
