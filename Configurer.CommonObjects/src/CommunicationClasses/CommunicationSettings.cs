/*
 * Describes where a device link connects: either a TCP address and port, or a serial port with its
 * line settings and the device's address on that line. Both kinds are set once in the constructor
 * and expose only getters. The interface has no members, so the kind of settings is known only
 * from the type.
 */
using System.IO.Ports;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Where a device link connects.
    /// </summary>
    public interface ICommunicationSettings
    {
    }

    public class TcpCommunicationSettings : ICommunicationSettings
    {
        /// <summary>
        /// The address and the port are kept as the text given, with no parsing or range check.
        /// </summary>
        public TcpCommunicationSettings(string ipAddress, string ipPort)
        {
            IpAddress = ipAddress;
            IpPort = ipPort;
        }

        public string IpAddress { get; }

        public string IpPort { get; }
    }

    public class SerialCommunicationSettings : ICommunicationSettings
    {
        public SerialCommunicationSettings(string port, string address, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            Port = port;
            Address = address;
            BaudRate = baudRate;
            Parity = parity;
            DataBits = dataBits;
            StopBits = stopBits;
        }

        public string Port { get; }

        /// <summary>
        /// Address of the device on the line.
        /// </summary>
        public string Address { get; }

        public int BaudRate { get; }

        public Parity Parity { get; }

        public int DataBits { get; }

        public StopBits StopBits { get; }
    }
}
