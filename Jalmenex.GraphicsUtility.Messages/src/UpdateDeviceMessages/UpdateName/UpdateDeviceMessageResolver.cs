/*
 * Converts UpdatedDevice-typed data into JSON for the chart. It sends only the device's Id,
 * DeviceName and UserDeviceName rather than the whole device object.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;

namespace Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateName
{
    public class UpdateDeviceMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // A model flagged UpdatedDevice but of another class yields JSON with just the type
            // tag.
            if (data is not UpdateDeviceModel updateDeviceModel)
            {
                return JsonConvert.SerializeObject(new ConfigurerMessageBase(data.ConfigurerMessageType));
            }

            // A null Device throws NullReferenceException here when its Id is read.
            Configurer.CommonObjects.ProjectClasses.Device deviceFromDatabase = updateDeviceModel.Device;
            UpdatedDeviceMessage message = new UpdatedDeviceMessage(
                deviceFromDatabase.Id,
                deviceFromDatabase.DeviceName,
                deviceFromDatabase.UserDeviceName);
            return JsonConvert.SerializeObject(message);
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.UpdatedDevice;
    }
}
