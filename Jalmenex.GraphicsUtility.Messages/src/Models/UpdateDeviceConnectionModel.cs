/*
 * Input model carrying one device whose connection changed; the resolver derives both the device
 * details and the connection from it.
 */
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class UpdateDeviceConnectionModel : GraphicsCommunicationModelBase
    {
        public UpdateDeviceConnectionModel(Device device) : base(ConfigurerMessageType.UpdateDeviceConnection)
        {
            Device = device;
        }

        public Device Device { get; }
    }
}
