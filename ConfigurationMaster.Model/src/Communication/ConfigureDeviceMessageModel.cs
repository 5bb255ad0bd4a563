/*
 * Message asking to configure one device. It names the device in several ways, gives its address
 * and a configuration file path, and lists its parameters with their values and attributes. Every
 * property has a public setter, so a receiver may change it after construction.
 */
namespace ConfigurationMaster.Model.Communication;

public class ConfigureDeviceMessageModel : MessageModelBase
{
    public Guid DeviceId { get; set; }

    public string DeviceName { get; set; }

    public string UserDeviceName { get; set; }

    public string DeviceNumber { get; set; }

    public string DeviceAddress { get; set; }

    public string ConfigurationFilePath { get; set; }

    public List<ParameterMessageModel> Parameters { get; set; }

    /// <summary>
    /// The assignments follow a different order from the parameters, but each argument goes into
    /// the property of the same name. Adding a field therefore needs both a new argument and a
    /// matching assignment.
    /// </summary>
    public ConfigureDeviceMessageModel(
        Guid deviceId, 
        string deviceName, 
        string userDeviceName, 
        string deviceNumber,
        string deviceAddress, 
        string configurationFilePath, 
        List<ParameterMessageModel> parameters,
        Guid messageId) 
        : base(messageId, MessageType.ConfigureDevice)
    {
        DeviceId = deviceId;
        UserDeviceName = userDeviceName;
        DeviceNumber = deviceNumber;
        DeviceAddress = deviceAddress;
        ConfigurationFilePath = configurationFilePath;
        DeviceName = deviceName;
        Parameters = parameters;
    }
}
