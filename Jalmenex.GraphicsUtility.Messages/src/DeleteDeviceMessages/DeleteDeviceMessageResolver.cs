/*
 * Turns RemoveDevice-typed data into JSON for the chart. IsDataSatisfied matches on the type flag
 * only, and GetMessage passes the model's device-id set into a DeleteDevicesMessage.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;

namespace Jalmenex.GraphicsUtility.Messages.DeleteDeviceMessages
{
    public class DeleteDeviceMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // Data flagged RemoveDevice that is not a RemoveDevicesModel falls back to JSON that
            // carries only its type.
            if (data is not RemoveDevicesModel deleteDeviceModel)
            {
                return JsonConvert.SerializeObject(new ConfigurerMessageBase(data.ConfigurerMessageType));
            }

            DeleteDevicesMessage deleteDevicesMessage = new DeleteDevicesMessage(deleteDeviceModel.DeviceIds);
            return JsonConvert.SerializeObject(deleteDevicesMessage);
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.RemoveDevice;
    }
}
