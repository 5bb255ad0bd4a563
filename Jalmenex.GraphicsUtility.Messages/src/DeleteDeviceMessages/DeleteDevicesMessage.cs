/*
 * Remove-device message that holds the set of device ids to drop; because it is a HashSet, it
 * cannot hold the same id twice.
 */
using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.DeleteDeviceMessages
{
    public class DeleteDevicesMessage : ConfigurerMessageBase
    {
        public DeleteDevicesMessage(HashSet<Guid> deviceIds) : base(ConfigurerMessageType.RemoveDevice)
        {
            DeviceIds = deviceIds;
        }

        public HashSet<Guid> DeviceIds { get; }
    }
}
