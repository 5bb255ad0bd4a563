/*
 * Input model carrying an updated device; the resolver sends only its Id, DeviceName and
 * UserDeviceName.
 */
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class UpdateDeviceModel : GraphicsCommunicationModelBase
    {
        public UpdateDeviceModel(Device device) : base(ConfigurerMessageType.UpdatedDevice)
        {
            Device = device;
        }

        public Device Device { get; }
    }
}
