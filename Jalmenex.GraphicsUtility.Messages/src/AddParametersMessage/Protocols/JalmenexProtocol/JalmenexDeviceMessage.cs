namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol
{
    using System;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using OwenioNet.Types;

    /// <summary>
    /// Device part of the message for the Jalmenex protocol, carrying its bus address and the
    /// address length used to read it.
    /// </summary>
    public class JalmenexDeviceMessage : DeviceMessage
    {
        public JalmenexDeviceMessage(Guid id, string deviceName, string userDeviceName)
            : base(id, deviceName, userDeviceName, DeviceCommunicationProtocol.Jalmenex)
        {
        }

        public int Address { get; set; }

        public AddressLengthType AddressLengthType { get; set; }
    }
}
