using Configurer.CommonObjects.CommunicationClasses;
using System.IO.Ports;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device serial port connection.
    /// </summary>
    public class SerialPortConnection : Connection
    {
        /// <summary>
        /// Initializes an class instance using serial communication settings.
        /// </summary>
        /// <param name="serialCommunicationSettings">Serial communication settings.</param>
        public SerialPortConnection(SerialCommunicationSettings serialCommunicationSettings)
        {
            // Every setting is copied at construction, so later changes to the settings object do
            // not reach this connection.
            Parity = serialCommunicationSettings.Parity;
            BaudRate = serialCommunicationSettings.BaudRate;
            DataBits = serialCommunicationSettings.DataBits;
            StopBits = serialCommunicationSettings.StopBits;
            SerialPort = serialCommunicationSettings.Port;
            // Set here so that receivers can tell which subclass to expect from the base
            // ConnectionType alone.
            ConnectionType = ConnectionType.Serial;
            Address = serialCommunicationSettings.Address;
        }

        /// <summary>
        /// Serial port name.
        /// </summary>
        public string SerialPort { get; set; }

        /// <summary>
        /// Port address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Port baud rate.
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Port parity.
        /// </summary>
        public Parity Parity { get; set; }

        /// <summary>
        /// Port data bits.
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// Port stop bits.
        /// </summary>
        public StopBits StopBits { get; set; }
    }
}
