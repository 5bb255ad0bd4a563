/*
 * Device message for the Autodetect protocol, holding the base device identity plus the Modbus
 * address copied from the device's communication settings.
 */
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol
{
    public class AutodetectDeviceMessage : DeviceMessage
    {
        public AutodetectDeviceMessage(Guid id, string deviceName, string deviceUserName) : base(id, deviceName,
            deviceUserName, DeviceCommunicationProtocol.Autodetect)
        {
        }

        /// <summary>
        /// Copied by AutodetectDeviceMessageResolver from MxDeviceCommunication.ModbusAddress.
        /// </summary>
        public byte ModbusAddress { get; set; }
    }
}
