/*
 * Maps a project device with Jalmenex communication settings to a JalmenexDeviceMessage carrying
 * its id, names, bus address and address length type.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol
{
    using Configurer.CommonObjects.ProjectClasses;
    using CommonFileConfigurationCommunication.Communications;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
    using Jalmenex.GraphicsUtility.Messages.Exceptions;

    /// <summary>
    /// Builds the Jalmenex device part; only devices whose communication settings are
    /// DeviceJalmenexCommunication are accepted.
    /// </summary>
    public class JalmenexDeviceMessageResolver : IDeviceMessageResolver
    {
        public DeviceMessage GetDevice(Device device)
        {
            var deviceSettings = device.DeviceCommunication as DeviceJalmenexCommunication;
            // GetDevice repeats the type test, so a call made without IsForDevice raises a
            // settings exception instead of a null reference.
            if (deviceSettings == null)
            {
                throw new DeviceCommunicationSettingsNotDefinedException("CommunicationSettings is null for " + device.DeviceName);
            }

            // Null names become empty strings before they reach the message constructor.
            var deviceName = device.DeviceName ?? string.Empty;
            var deviceUserName = device.UserDeviceName ?? string.Empty;

            var message = new JalmenexDeviceMessage(device.Id, deviceName, deviceUserName)
            {
                Address = deviceSettings.GetAddress(),
                AddressLengthType = deviceSettings.GetAddressLengthType(),
            };

            return message;
        }

        public bool IsForDevice(Device device)
        {
            return device.DeviceCommunication is DeviceJalmenexCommunication;
        }
    }
}
