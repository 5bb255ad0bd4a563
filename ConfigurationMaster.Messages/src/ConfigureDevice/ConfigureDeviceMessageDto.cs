/*
 * Message of type ConfigureDevice that describes one device: its names, number, address and
 * configuration file path, along with its parameters and their attributes.
 */
using ConfigurationMaster.Messages.ConfigureDevice.Attribute;

namespace ConfigurationMaster.Messages.ConfigureDevice;

internal class ConfigureDeviceMessageDto : MessageBaseDto
{
    public ConfigureDeviceMessageDto(Guid messageId, Guid deviceId, string deviceName, string userDeviceName,
        string deviceNumber,
        string deviceAddress, string configFilePath, List<ParameterMessageDto> parametersMessage) : base(messageId,
        MessageTypeDto.ConfigureDevice)
    {
        DeviceId = deviceId;
        DeviceName = deviceName;
        UserDeviceName = userDeviceName;
        DeviceNumber = deviceNumber;
        DeviceAddress = deviceAddress;
        ConfigurationFilePath = configFilePath;
        // The list is stored as the same reference, so later changes the caller makes to it show
        // through Parameters.
        Parameters = parametersMessage;
    }

    public Guid DeviceId { get; }
    public string DeviceName { get; }
    public string UserDeviceName { get; }
    public string DeviceNumber { get; }
    public string DeviceAddress { get; }
    public string ConfigurationFilePath { get; }
    public List<ParameterMessageDto> Parameters { get; }
}
