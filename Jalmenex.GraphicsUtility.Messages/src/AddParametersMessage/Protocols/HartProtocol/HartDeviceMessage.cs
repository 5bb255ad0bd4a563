/*
 * HART device message: the base device identity plus the short and long addresses and the
 * SharedReadBuffer, which HartDeviceMessageResolver copies from the device's
 * DeviceHartCommunication settings.
 */
using Communication.HartLite;
using Jalmenex.Common.HartConfigurations.Auxiliary;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.HartProtocol
{
    public class HartDeviceMessage : DeviceMessage
    {
        public HartDeviceMessage(Guid id, string deviceName, string deviceUserName) : base(id, deviceName, deviceUserName,
            DeviceCommunicationProtocol.Hart)
        {
        }

        public ShortAddress ShortAddress { get; set; }
        public LongAddress LongAddress { get; set; }
        public SharedReadBuffer SharedReadBuffer { get; set; }
    }
}
