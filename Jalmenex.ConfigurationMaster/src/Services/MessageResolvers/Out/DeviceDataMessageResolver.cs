/*
 * Turns a device data model into JSON holding its id, names, status, check time, error text and
 * periodical parameters, each parameter converted by the parameter service. The value resolver
 * list built in the constructor is handed to the serializer together with the DTO. Parameters are
 * converted one at a time, and a failing one is logged and left out, so the message still goes out
 * with the rest.
 */
using System;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Options;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.DeviceStatus;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class DeviceDataMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        /// <summary>
        /// Static, so the type passed to logging is computed once for all instances.
        /// </summary>
        private static readonly Type _classType = typeof(DeviceDataMessageResolver);
        private readonly IEnumerable<IValueMessageResolver> _parameterValueResolvers;
        private readonly IParameterService _parameterService;

        internal DeviceDataMessageResolver() : base(MessageTypeDto.DeviceData)
        {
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

        public string GetMessageContent(MessageModelBase communicationModelBase)
        {
            var deviceStatusModel = communicationModelBase as DeviceDataModel;

            // A model of another type yields an empty string rather than a message.
            if (deviceStatusModel == null)
            {
                return string.Empty;
            }

            var deviceDataMessageDto = GetMessageModel(deviceStatusModel);
            return deviceDataMessageDto.SerializeDeviceStatusMessage(_parameterValueResolvers);
        }

        private DeviceDataMessageDto GetMessageModel(DeviceDataModel deviceStatusModel)
        {
            List<ParameterMessageDto> parameters = GetParameters(deviceStatusModel.PeriodicalParameters);

            // DeviceStatus is cast to DeviceStatusDto by numeric value, so the two enums must keep
            // matching numbers.
            return new DeviceDataMessageDto(deviceStatusModel.MessageId, deviceStatusModel.DeviceId, deviceStatusModel.DeviceName,
                (DeviceStatusDto)deviceStatusModel.DeviceStatus, deviceStatusModel.StatusCheckDate,
                deviceStatusModel.ErrorMessage, parameters);
        }

        private List<ParameterMessageDto> GetParameters(IReadOnlyList<Parameter> parameters)
        {
            var parametersDto = new List<ParameterMessageDto>();
            string methodName = nameof(GetParameters);

            foreach (var parameter in parameters)
            {
                try
                {
                    // Parameters of a file configuration protocol carry an AdditionalIdOption; its
                    // id is their uid here as in the configure device message.
                    ParameterMessageDto parameterMessageDto = _parameterService.GetParameterMessage(parameter, parameter.Options.OfType<AdditionalIdOption>().Any());
                    parametersDto.Add(parameterMessageDto);
                }
                catch (Exception ex)
                {
                    // Catching per parameter keeps one bad parameter from losing the whole list:
                    // with three parameters where the second throws, two DTOs are returned.
                    JalmenexLogging.LogErrorException(_classType, methodName, "Exception", ex, string.Empty);
                }
            }

            return parametersDto;
        }
    }
}
