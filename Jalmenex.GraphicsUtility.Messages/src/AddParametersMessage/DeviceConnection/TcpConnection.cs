using System;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device ethernet connection.
    /// </summary>
    public class TcpConnection : Connection
    {
        /// <summary>
        /// Initializes a class instance using TCP communication settings.
        /// </summary>
        /// <param name="tcpCommunicationSettings">TCP communication settings.</param>
        public TcpConnection(TcpCommunicationSettings tcpCommunicationSettings)
        {
            // Convert.ToInt32 returns 0 for a null IpPort and throws on text that is not a number
            // or is outside the int range.
            Port = Convert.ToInt32(tcpCommunicationSettings.IpPort);
            Address = tcpCommunicationSettings.IpAddress;
            ConnectionType = ConnectionType.Tcp;
        }

        /// <summary>
        /// IP port.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// IP address.
        /// </summary>
        public string Address { get; set; }
    }
}
