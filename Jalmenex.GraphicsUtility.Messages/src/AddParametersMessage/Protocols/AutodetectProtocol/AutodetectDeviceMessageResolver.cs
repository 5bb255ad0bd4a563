/*
 * Builds an AutodetectDeviceMessage from a project Device whose communication settings are
 * MxDeviceCommunication. IsForDevice tests the same type GetDevice needs, so a caller that checks
 * IsForDevice first avoids the exception GetDevice throws for any other settings.
 */
using CommonMxCommunication.Communications;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
using Jalmenex.GraphicsUtility.Messages.Exceptions;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol
{
    public class AutodetectDeviceMessageResolver : IDeviceMessageResolver
    {
        public DeviceMessage GetDevice(Device device)
        {
            // A safe cast: settings of another type, or no settings, give null and lead to the
            // exception below, which names the device.
            var communicationSettings = device.DeviceCommunication as MxDeviceCommunication;

            if (communicationSettings == null)
            {
                throw new DeviceCommunicationSettingsNotDefinedException("CommunicationSettings is null for " +
                                                                         device.DeviceName);
            }

            // Null names become empty strings, so the message is always built with non-null names.
            var name = device.DeviceName ?? string.Empty;
            var userName = device.UserDeviceName ?? string.Empty;
            var messageDevice = new AutodetectDeviceMessage(device.Id, name, userName)
            {
                ModbusAddress = communicationSettings.ModbusAddress,
            };

            return messageDevice;
        }

        public bool IsForDevice(Device device)
        {
            return device.DeviceCommunication is MxDeviceCommunication;
        }
    }
}
