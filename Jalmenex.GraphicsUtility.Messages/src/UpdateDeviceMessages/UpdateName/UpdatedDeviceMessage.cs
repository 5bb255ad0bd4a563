/*
 * Outgoing message announcing a device update, identified by a Guid and carrying both DeviceName
 * and UserDeviceName; all values are read-only.
 */
using System;

namespace Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateName
{
    public class UpdatedDeviceMessage : ConfigurerMessageBase
    {
        public UpdatedDeviceMessage(
            Guid deviceId,
            string deviceName,
            string userDeviceName) : base(ConfigurerMessageType.UpdatedDevice)
        {
            DeviceName = deviceName;
            DeviceId = deviceId;
            UserDeviceName = userDeviceName;
        }

        public Guid DeviceId { get; }

        public string DeviceName { get; }

        public string UserDeviceName { get; }
    }
}
