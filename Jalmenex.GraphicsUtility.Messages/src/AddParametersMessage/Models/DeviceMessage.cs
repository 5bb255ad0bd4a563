using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models
{
    /// <summary>
    /// Device message.
    /// </summary>
    public abstract class DeviceMessage
    {
        /// <summary>
        /// Device id object.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Device name.
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// User-created device name.
        /// </summary>
        public string UserDeviceName { get; }

        /// <summary>
        /// Device communication protocol name.
        /// </summary>
        public DeviceCommunicationProtocol CommunicationProtocol { get; }

        /// <summary>
        /// Device connection.
        /// </summary>
        public Connection DeviceConnection { get; set; }

        /// <summary>
        /// Initializes the instance of <see cref="DeviceMessage"/> class.
        /// </summary>
        /// <param name="id">Device id.</param>
        /// <param name="deviceName">Device name.</param>
        /// <param name="userDeviceName">User device (assigned) name.</param>
        /// <param name="communicationProtocol">Device communication protocol.</param>
        protected DeviceMessage(Guid id, string deviceName, string userDeviceName,
            DeviceCommunicationProtocol communicationProtocol)
        {
            // Only DeviceConnection has a setter, so the connection is attached after construction
            // while the identity fields stay fixed.
            DeviceName = deviceName;
            UserDeviceName = userDeviceName;
            CommunicationProtocol = communicationProtocol;
            Id = id;
        }
    }
}
