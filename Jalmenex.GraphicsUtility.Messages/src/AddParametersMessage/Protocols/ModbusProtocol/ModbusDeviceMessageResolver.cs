/*
 * Maps a project device with DeviceModbusCommunication settings to a ModbusDeviceMessage holding
 * its id, names and Modbus address. IsForDevice is the test the top-level resolver uses to pick
 * this class.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol
{
    using Configurer.CommonObjects.ProjectClasses;
    using CommonFileConfigurationCommunication.Communications;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
    using Jalmenex.GraphicsUtility.Messages.Exceptions;

    public class ModbusDeviceMessageResolver : IDeviceMessageResolver
    {
        public DeviceMessage GetDevice(Device device)
        {
            var deviceSettings = device.DeviceCommunication as DeviceModbusCommunication;
            // Settings of another type also land here and throw, because the as-cast yields null.
            if (deviceSettings == null)
            {
                throw new DeviceCommunicationSettingsNotDefinedException("CommunicationSettings is null for " + device.DeviceName);
            }

            // Null names are replaced with empty strings before construction.
            var deviceName = device.DeviceName ?? string.Empty;
            var deviceUserName = device.UserDeviceName ?? string.Empty;

            var message = new ModbusDeviceMessage(device.Id, deviceName, deviceUserName)
            {
                ModbusAddress = deviceSettings.ModbusAddress
            };

            return message;
        }

        public bool IsForDevice(Device device)
        {
            return device.DeviceCommunication is DeviceModbusCommunication;
        }
    }
}
