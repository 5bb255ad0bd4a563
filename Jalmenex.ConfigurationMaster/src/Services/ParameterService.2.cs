/*
 * Builds outgoing parameter messages and applies incoming write requests to a device's parameters.
 * A write first assigns each requested value to the in-memory Parameter through the writer
 * registered for that parameter's element type, after snapshotting the parameters' current
 * messages. If any assignment reports an error, the result is returned without contacting the
 * device. When the request asks for a device write, the changed parameters are sent through the
 * accessor. If that throws, the snapshot is written back into the parameters and their IsChanged
 * flags are cleared. The resolvers and writers are created once in the constructor and reused for
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using Jalmenex.ConfigurationMaster.Services.ValueWriters;
using Jalmenex.Common.Tools.Logging;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class ParameterService : IParameterService
    {
        /// <summary>
        /// The first writer whose element type equals the parameter's type is used.
        /// </summary>
        private readonly IEnumerable<IValueWriter> _valueWriters;
        /// <summary>
        /// Looked up in list order by element type; the first match wins.
        /// </summary>
        private readonly List<IValueMessageResolver> _parameterValueResolvers;
        private readonly IAttributeService _attributeService;
        /// <summary>
        /// Passed as the source type when logging errors.
        /// </summary>
        private Type _type = typeof(ParameterService);

        public ParameterService()
        {
            _valueWriters = new List<IValueWriter>{
                new DateTimeValueWriter(),
                new EnumValueWriter(),
                new FloatValueWriter(),
                new LongValueWriter(),
                new StringValueWriter(),
                new UlongValueWriter(),
            };
            _parameterValueResolvers = new List<IValueMessageResolver>
            {
                new UlongValueMessageResolver(),
                new LongValueMessageResolver(),
                new EnumValueMessageResolver(),
                new FloatValueMessageResolver(),
                new DateTimeValueMessageResolver(),
                new StringValueMessageResolver(),
            };
            _attributeService = new AttributeService();
        }
        public ParameterMessageDto GetParameterMessage(Parameter parameter)
        {
            // The communication Id becomes the full parameter name as text.
            var parametrNameFull = parameter.CommunicationParameters.Id.ToString();
            // A type with no matching resolver falls back to a new string resolver, so a value
            // message is always produced.
            var valueResolver = _parameterValueResolvers
                               .FirstOrDefault(x => x.IsForElementType(parameter.ParameterType)) ??
                            new StringValueMessageResolver();
            var valuemessage = valueResolver.GetMessage(parameter.Value);
            var attributeMessageDtos = _attributeService.GetParameterAttributes(parameter);
            var parameterMsgDto =
                new ParameterMessageDto(parameter.Id, parametrNameFull, parameter.Name, parameter.FullName,
                                        parameter.ParameterType,
                                        valuemessage, attributeMessageDtos);
            return parameterMsgDto;
        }
        public async Task<WriteParametersResult> WriteDeviceParametersAsync(IDeviceAccessor deviceAccessor,
                                                                            WriteParametersMessageBaseDto writeParametersMessageDto)
        {
            var methodName = nameof(WriteDeviceParametersAsync);
            var deviceId = deviceAccessor.GetDeviceId();
            var deviceName = deviceAccessor.GetDeviceName();
            var parameters = deviceAccessor.GetParameters();
            // ToDictionary throws if the request lists the same parameter Id twice.
            var paramIdValueDict = writeParametersMessageDto.Parameters.ToDictionary(p => p.Id,
                                                                                     p => p.ParameterValueMessage);
            //selecting device parameters from parameter message
            var parameterIds = paramIdValueDict.Keys.ToHashSet();
            //old messages for parameters (for write rollback)
            var oldValues = parameters.Where(p => parameterIds.Contains(p.Id)).Select(p => GetParameterMessage(p))
                                      .ToList();
            // Exceptions here, such as a missing writer, are not caught and reach the caller.
            var writeValuesResult = WriteDeviceParameters(paramIdValueDict, deviceAccessor);
            // Includes every parameter whose writer ran, even those whose result is an error.
            var changedParameterIds = writeValuesResult.Select(x => x.ParameterId).ToHashSet();
            var changedParameters = parameters.Where(p => changedParameterIds.Contains(p.Id))
                                              .Select(p => p)
                                              .ToList();
            // Only the first error's text is reported, but every per-parameter result is returned.
            var errorResult = writeValuesResult.FirstOrDefault(r => r.IsError);
            if (errorResult != null)
            {
                return new WriteParametersResult(writeValuesResult, errorResult.IsError, errorResult.ErrorText, deviceId,
                                                 deviceName, Guid.NewGuid(), writeParametersMessageDto.MessageId);
            }
            // When WriteToDevice is false, the new values stay only in the in-memory parameters
            // and a success result is returned.
            if (writeParametersMessageDto.WriteToDevice)
            {
                try
                {
                    return await WriteDeviceParametersAsync(deviceAccessor, changedParameters, writeValuesResult,
                                                            writeParametersMessageDto.MessageId);
                }
                catch (Exception e)
                {
                    // Rebuilds the id-to-value map from the snapshot and runs the same writers to
                    // restore the old values. The error result then carries the results of this
                    // restore, not of the failed write.
                    paramIdValueDict = oldValues.ToDictionary(p => p.Id, p => p.ParameterValueMessage);
                    writeValuesResult = WriteDeviceParameters(paramIdValueDict, deviceAccessor);
                    foreach (var parameter in changedParameters)
                    {
                        // Clears the change flag so the restored parameters are not treated as
                        // pending changes.
                        parameter.IsChanged = false;
                    }
                    JalmenexLogging.LogErrorException(_type, methodName, "Exception", e, "");
                    return new WriteParametersResult(writeValuesResult,
                                                     true,
                                                     e.Message,
                                                     deviceId,
                                                     deviceName,
                                                     MessageExtensions.GetNextMessageId(),
                                                     writeParametersMessageDto.MessageId);
                }
            }
            return new WriteParametersResult(writeValuesResult, false, string.Empty, deviceId,
                                             deviceName, MessageExtensions.GetNextMessageId(),
                                             writeParametersMessageDto.MessageId);
        }

        //метод записи в устройство
        private async Task<WriteParametersResult> WriteDeviceParametersAsync(IDeviceAccessor deviceAccessor,
                                                                             List<Parameter> changedParameters,
                                                                             List<WriteParameterValueResult>
                                                                                 writeValuesResult,
                                                                             Guid requestId)
        {
            // An exception from WriteAsync propagates to the public overload, which rolls the
            // values back.
            ReadWriteResult writeResult = await deviceAccessor.WriteAsync(changedParameters);
            var readWriteResult = writeResult.Status;
            var isError = false;
            // The discrepancy, write-error and interface-not-opened statuses count as an error; any
            // other status is treated as success and its message is passed through.
            if (readWriteResult == ReadWriteStatus.DiscrepancyinotherParameters ||
                readWriteResult == ReadWriteStatus.DiscrepancyInCurrentParameter ||
                readWriteResult == ReadWriteStatus.ErrorWhileWriting ||
                readWriteResult == ReadWriteStatus.InterfaceNotOpened)
            {
                isError = true;
            }
            // The device id and name are read from the accessor again rather than passed in.
            return new WriteParametersResult(writeValuesResult,
                                             isError,
                                             writeResult.Message,
                                             deviceAccessor.GetDeviceId(),
                                             deviceAccessor.GetDeviceName(),
                                             MessageExtensions.GetNextMessageId(),
                                             requestId);
        }

        /// <summary>
        /// Ids the accessor does not know, or whose value message is null, are skipped silently, so
        /// the result list can be shorter than the request. A parameter type with no writer throws
        /// ValueWriterNotFoundException out of the loop, and parameters handled before it stay
        /// changed.
        /// </summary>
        private List<WriteParameterValueResult> WriteDeviceParameters(
            Dictionary<Guid, ValueMessageBaseDto> paramIdValueDict,
            IDeviceAccessor deviceAccessor)
        {
            var writeValuesResult = new List<WriteParameterValueResult>();

            var paramIds = paramIdValueDict.Keys.ToHashSet();
            foreach (var paramId in paramIds)
            {
                var deviceParameter = deviceAccessor.GetParameter(paramId);
                if (deviceParameter != null)
                {
                    paramIdValueDict.TryGetValue(paramId, out var valueMessage);
                    if (valueMessage != null)
                    {
                        var valueWriter = GetValueWriter(deviceParameter);
                        var writeValueResult = valueWriter.WriteValue(valueMessage, deviceParameter);
                        writeValuesResult.Add(writeValueResult);
                    }
                }
            }
            return writeValuesResult;
        }

        /// <summary>
        /// Throws instead of returning null, so callers can use the writer directly.
        /// </summary>
        private IValueWriter GetValueWriter(Parameter deviceParameter) 
        {
            var valueWriter = _valueWriters.FirstOrDefault(x => x.IsForParameter(deviceParameter));
            if (valueWriter == null)
            {
                throw new ValueWriterNotFoundException(deviceParameter);
            }
            return valueWriter;
        }
    }
}
