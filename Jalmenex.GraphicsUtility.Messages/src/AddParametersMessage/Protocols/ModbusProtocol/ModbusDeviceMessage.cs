/*
 * Device part of the message for the Modbus protocol. The base identity and names are tagged
 * Modbus, and the resolver adds the device's one-byte Modbus address.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol
{
    using System;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;

    public class ModbusDeviceMessage : DeviceMessage
    {
        public ModbusDeviceMessage(Guid id, string deviceName, string deviceUserName)
            : base(id, deviceName, deviceUserName, DeviceCommunicationProtocol.Modbus)
        {
        }

        public byte ModbusAddress { get; set; }
    }
}
