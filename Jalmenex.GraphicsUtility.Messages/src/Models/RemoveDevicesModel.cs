/*
 * Input model listing the devices to remove, flagged RemoveDevice; the resolver passes this same
 * set into the outgoing message.
 */
using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class RemoveDevicesModel : GraphicsCommunicationModelBase
    {
        public RemoveDevicesModel(HashSet<Guid> deviceIds) : base(ConfigurerMessageType.RemoveDevice)
        {
            DeviceIds = deviceIds;
        }

        public HashSet<Guid> DeviceIds { get; }
    }
}
