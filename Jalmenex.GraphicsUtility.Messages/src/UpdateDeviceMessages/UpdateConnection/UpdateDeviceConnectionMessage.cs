/*
 * Outgoing message for a changed device connection; its DeviceMessage carries the device details
 * plus the connection the resolver set.
 */
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;

namespace Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateConnection
{
    public class UpdateDeviceConnectionMessage : ConfigurerMessageBase
    {
        public UpdateDeviceConnectionMessage(DeviceMessage deviceMessage) : base(ConfigurerMessageType.UpdateDeviceConnection)
        {
            DeviceMessage = deviceMessage;
        }

        public DeviceMessage DeviceMessage { get; set; }
    }
}
