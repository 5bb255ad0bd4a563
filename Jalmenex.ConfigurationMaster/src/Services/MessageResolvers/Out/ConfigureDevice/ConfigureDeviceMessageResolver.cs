/*
 * Builds the configure device message for the helper application from a device model: id, names,
 * device number, connection text, configuration file path and all parameters. Each part is read
 * from the device by its own helper and then packed into one DTO with a new message id. That DTO
 * is serialized together with the value resolver list built in the constructor. A model of another
 * type still yields a serialized message, with an empty id and texts and no parameters. Parameters
 * that fail to convert are logged and left out.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using CommonMxCommunication.Communications;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using FenleLix.Brand.Properties;
using SerialCommunicationSettings = Configurer.CommonObjects.CommunicationClasses.SerialCommunicationSettings;
using TcpCommunicationSettings = Configurer.CommonObjects.CommunicationClasses.TcpCommunicationSettings;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice
{
    internal class ConfigureDeviceMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        /// <summary>
        /// Type passed to the logger to name the source of errors.
        /// </summary>
        private readonly Type _serviceType = typeof(ConfigureDeviceMessageResolver);
        private readonly IEnumerable<IValueMessageResolver> _parameterValueResolvers;
        private readonly IParameterService _parameterService;
        private readonly ConfigurationMasterVersioningService _configurationMasterVersioningService;

        internal ConfigureDeviceMessageResolver() : base(MessageTypeDto.ConfigureDevice)
        {
            // Created with the real FileSystem from System.IO.Abstractions; this service supplies
            // the configuration file path.
            _configurationMasterVersioningService = new ConfigurationMasterVersioningService(new FileSystem());
            // This list is passed to the serializer with every message, including the fallback
            // one.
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
            var message = configurationMasterCommunicationModelBase as ConfigureDeviceModel;

            if (message == null)
            {
                // The fallback DTO has a Guid.Empty id, empty strings and no parameters, but a
                // fresh message id.
                return new ConfigureDeviceMessageDto(Guid.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new List<ParameterMessageDto>(), Guid.NewGuid()).SerializeConfigureDeviceMessageDto(_parameterValueResolvers);
            }
            
            var device = message.Device;
            string deviceNumber = GetDeviceNumber(device);
            string deviceConnection = GetDeviceConnection(device);
            string deviceConfigurationFilePath = GetDeviceConfigurationFilePath(device);
            List<ParameterMessageDto> parameters = GetParameters(device);
            
            // Guid.NewGuid gives each call its own message id, so two messages for the same device
            // differ in id.
            var configureDeviceMessageDto = new ConfigureDeviceMessageDto(device.Id, device.DeviceName, device.UserDeviceName, deviceNumber, deviceConnection, deviceConfigurationFilePath, parameters, Guid.NewGuid());
            return configureDeviceMessageDto.SerializeConfigureDeviceMessageDto(_parameterValueResolvers);
        }

        private List<ParameterMessageDto> GetParameters(Device device)
        {
            string functionName = "GetParameters";
            var parametersDto = new List<ParameterMessageDto>();

            foreach (var parameter in device.AllDeviceParameters)
            {
                try
                {
                    // True when the device's protocol name equals the file configuration protocol
                    // name, ignoring case under the current culture. This tells the parameter
                    // service whether values come from a file configuration.
                    bool isFileConfigurationParameter = string.Equals(device.DeviceCommunication.ProtocolName, FenleLix.Brand.Properties.Resources.FileConfigurationProtocolName, StringComparison.CurrentCultureIgnoreCase);
                    ParameterMessageDto parameterMessageDto = _parameterService.GetParameterMessage(parameter, isFileConfigurationParameter);
                    parametersDto.Add(parameterMessageDto);
                }
                catch (Exception ex)
                {
                    // A parameter that throws is logged and skipped, so the remaining parameters
                    // still go out.
                    JalmenexLogging.LogErrorException(_serviceType, functionName, string.Empty, ex, string.Empty);
                }
            }

            return parametersDto;
        }

        private string GetDeviceConfigurationFilePath(Device device)
        {
            // A null path from the versioning service becomes an empty string.
            return _configurationMasterVersioningService.GetFilePath(device) ?? string.Empty;
        }

        private static string GetDeviceConnection(Device device)
        {
            string deviceConnection = string.Empty;
            ICommunicationSettings communicationSettings = device.DeviceCommunication.GetCommunicationSettings();

            // TCP settings give address:port and serial settings give port(address), so COM3 with
            // address 5 gives COM3(5). Any other settings type leaves the string empty.
            switch (communicationSettings)
            {
                case TcpCommunicationSettings tcpCommunication:
                    deviceConnection = $"{tcpCommunication.IpAddress}:{tcpCommunication.IpPort}";
                    break;
                
                case SerialCommunicationSettings serialCommunicationSettings:
                    deviceConnection = $"{serialCommunicationSettings.Port}({serialCommunicationSettings.Address})";
                    break;
            }

            return deviceConnection;
        }

        private static string GetDeviceNumber(Device device)
        {
            var deviceNumber = string.Empty;

            // Only MxDeviceCommunication carries a device number; other communication types give
            // an empty string.
            if (device.DeviceCommunication is MxDeviceCommunication mxCommunication)
            {
                deviceNumber = mxCommunication.DeviceNumber;
            }

            return deviceNumber;
        }
    }
}
