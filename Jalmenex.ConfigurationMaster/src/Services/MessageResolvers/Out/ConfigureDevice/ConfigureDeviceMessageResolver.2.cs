/*
 * Builds the configure-device message for one device. GetMessageContent takes the device from a
 * ConfigureDeviceModel and uses the private helpers to gather its device number, connection text,
 * configuration file path and parameter messages. It then serializes them into a
 * ConfigureDeviceMessageDto. The file path comes from ConfigurationFilePathResolver, each
 * parameter message comes from ParameterService, and the value resolvers built in the constructor
 * are handed to every serialize call. A model of another class still yields a serialized message,
 * filled with empty values and no parameters.
 */
using Jalmenex.Common.Tools.Logging;
using CommonMxCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.FilePathResolvers;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using ConfigureDeviceMessageDto = Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.ConfigureDeviceMessageDto;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice;

internal class ConfigureDeviceMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    /// <summary>
    /// Passed to the logger so that errors from GetParameters are tagged with this class.
    /// </summary>
    private static readonly Type _serviceType = typeof(ConfigureDeviceMessageResolver);
    private readonly IConfigurationFilePathResolver _configurationFilePathResolver;
    private readonly IEnumerable<IValueMessageResolver> _parameterValueResolvers;
    private readonly IParameterService _parameterService;

    internal ConfigureDeviceMessageResolver() : base(MessageTypeDto.ConfigureDevice)
    {
        _configurationFilePathResolver = new ConfigurationFilePathResolver();
        // The six value resolvers are created once per instance and passed to each
        // SerializeConfigureDeviceMessageDto call below.
        _parameterValueResolvers = new List<IValueMessageResolver>
        {
            new UlongValueMessageResolver(),
            new LongValueMessageResolver(),
            new EnumValueMessageResolver(),
            new FloatValueMessageResolver(),
            new DateTimeValueMessageResolver(),
            new StringValueMessageResolver()
        };
        _parameterService = new ParameterService();
    }
    
    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        // Fallback for a wrong model class: Guid.Empty id, empty strings, no parameters and a
        // fresh Guid. The caller still gets serializable output instead of an empty string.
        if(configurationMasterCommunicationModelBase is not ConfigureDeviceModel configureDeviceModel)
            return (new Messages.ConfigureDevice.ConfigureDeviceMessageDto(
                Guid.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                new List<Messages.ConfigureDevice.ParameterMessageDto>(),
                Guid.NewGuid())).SerializeConfigureDeviceMessageDto(_parameterValueResolvers);
            
        var device = configureDeviceModel.Device;
        
        // The helpers run in this order. GetDeviceConfigurationFilePath can throw
        // DeviceConfigFileNotFoundException, which is not caught here, so the method then returns
        // no result.
        var numberDevice = GetDeviceNumber(device);
        var connection = GetDeviceConnection(device);
        var configPath = GetDeviceConfigurationFilePath(device);
        var parameters = GetParameters(device);
        
        // A new Guid is generated on every call, so two calls for the same device serialize
        // different values in that last field.
        return (new Messages.ConfigureDevice.ConfigureDeviceMessageDto(
            device.Id, 
            device.DeviceName,
            device.UserDeviceName,
            numberDevice,
            connection,
            configPath, 
            parameters,
            Guid.NewGuid())).SerializeConfigureDeviceMessageDto(_parameterValueResolvers);
    }

    private List<Messages.ConfigureDevice.ParameterMessageDto> GetParameters(Device device)
    {
        var functionName = nameof(GetParameters);
        
        var configurationParameterMessages = new List<Messages.ConfigureDevice.ParameterMessageDto>();
        // Each parameter is converted on its own. One that throws is logged and left out, and the
        // rest still reach the message. A device with no parameters yields an empty list.
        foreach (var parameter in device.AllDeviceParameters)
        {
            try
            {
                var parameterMessage = _parameterService.GetParameterMessage(parameter);

                configurationParameterMessages.Add(parameterMessage);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(
                    _serviceType,
                    functionName,
                    string.Empty,
                    ex);
            }
        }

        return configurationParameterMessages;
    }

    /// <summary>
    /// Passes the device to the path resolver unchanged. An empty string means no matching
    /// configuration folder was found.
    /// </summary>
    private string GetDeviceConfigurationFilePath(Device device)
    {
        var configFilePath = _configurationFilePathResolver.GetFilePath(device);
        
        return configFilePath;
    }
    
    /// <summary>
    /// Only TCP and serial settings produce text, in the forms IpAddress:IpPort and Port(Address).
    /// Any other settings type leaves the connection empty.
    /// </summary>
    private static string GetDeviceConnection(Device device)
    {
        var connection = string.Empty;
        
        var communicationSettings = device.DeviceCommunication.GetCommunicationSettings();

        if (communicationSettings is TcpCommunicationSettings tcpCommunicationSettings)
            connection = $"{tcpCommunicationSettings.IpAddress}:{tcpCommunicationSettings.IpPort}";
        
        else if (communicationSettings is SerialCommunicationSettings serialCommunicationSettings)
            connection = $"{serialCommunicationSettings.Port}({serialCommunicationSettings.Address})";

        return connection;
    }
    
    /// <summary>
    /// Only an MxDeviceCommunication carries a device number. For every other communication type
    /// the field is sent as an empty string.
    /// </summary>
    private static string GetDeviceNumber(Device device)
    {
        var numberDevice = string.Empty;
        
        if (device.DeviceCommunication is MxDeviceCommunication mxDeviceCommunication)
            numberDevice = mxDeviceCommunication.DeviceNumber;

        return numberDevice;
    }
}
