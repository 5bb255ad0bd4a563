/*
 * Turns a project Device with DeviceHartCommunication settings into a HartDeviceMessage, copying
 * its id, its names and its HART addressing. IsForDevice checks the same type, so callers can
 * filter devices first; GetDevice throws for any other settings type.
 */
using CommonFileConfigurationCommunication.Communications;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
using Jalmenex.GraphicsUtility.Messages.Exceptions;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.HartProtocol
{
    public class HartDeviceMessageResolver : IDeviceMessageResolver
    {
        public DeviceMessage GetDevice(Device device)
        {
            // The cast gives null for non-HART or missing settings, which triggers the
            // DeviceCommunicationSettingsNotDefinedException below with the device name in its
            // message.
            var communicationSettings = device.DeviceCommunication as DeviceHartCommunication;

            if (communicationSettings == null)
            {
                throw new DeviceCommunicationSettingsNotDefinedException("CommunicationSettings is null for " +
                                                                         device.DeviceName);
            }

            // Missing names are replaced by empty strings before the message is built.
            var name = device.DeviceName ?? string.Empty;
            var userName = device.UserDeviceName ?? string.Empty;
            var messageDevice = new HartDeviceMessage(device.Id, name, userName)
            {
                LongAddress = communicationSettings?.LongAddress,
                SharedReadBuffer = communicationSettings.SharedReadBuffer,
                ShortAddress = communicationSettings.ShortAddress,
            };

            return messageDevice;
        }

        public bool IsForDevice(Device device)
        {
            return device.DeviceCommunication is DeviceHartCommunication;
        }
    }
}
