/*
 * Turns device parameters into outgoing messages and applies requested values to them. A write
 * first snapshots the old values as messages, then sets each new value in memory through a writer
 * chosen by parameter type. If no value failed and the request asks for it, the changed parameters
 * are sent to the device. If that send throws, the snapshot is written back in memory, IsChanged
 * is cleared and an error result is returned.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.Options;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using Jalmenex.ConfigurationMaster.Services.ValueWriters;
using AttributeMessageDto = Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute.AttributeMessageDto;

namespace Jalmenex.ConfigurationMaster.Services
{
	internal class ParameterService : IParameterService
	{
		/// <summary>
		/// Both lists are searched in order and the first entry whose type matches wins, so each
		/// element type should appear only once.
		/// </summary>
		private readonly IEnumerable<IValueWriter> _valueWriters;
		private readonly List<IValueMessageResolver> _parameterValueResolvers;
		private readonly IAttributeService _attributeService;

		private Type _type = typeof(ParameterService);

		public ParameterService()
		{
			_valueWriters = new List<IValueWriter>
			{
				new DateTimeValueWriter(),
				new EnumValueWriter(),
				new FloatValueWriter(),
				new LongValueWriter(),
				new StringValueWriter(),
				new UlongValueWriter()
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

		/// <summary>
		/// The uid is taken from the first source present, in this order: the AdditionalIdOption
		/// when the protocol flag is set, then the communication id, then the parameter's own Id.
		/// </summary>
		public ParameterMessageDto GetParameterMessage(Parameter parameter, bool isJalmenexDeviceProtocol = false)
		{
			string uid;

			if (isJalmenexDeviceProtocol)
			{
				// First throws InvalidOperationException when the flag is set but the parameter
				// has no AdditionalIdOption.
				uid = ((AdditionalIdOption)parameter.Options.First(o => o is AdditionalIdOption)).Id.ToString();
			}
			else if (parameter.CommunicationParameters.Id != null)
			{
				uid = parameter.CommunicationParameters.Id.ToString();
			}
			else
			{
				uid = parameter.Id.ToString();
			}

			// A type with no matching resolver falls back to the string resolver, so a message is
			// always produced.
			var valueMessage = (_parameterValueResolvers
				.FirstOrDefault(x => x.IsForElementType(parameter.ParameterType))
				?? new StringValueMessageResolver())
				.GetMessage(parameter.Value);

			var attributeMessageDtoList = _attributeService.GetParameterAttributes(parameter);

			return new ParameterMessageDto(
				parameter.Id,
				uid,
				parameter.Name,
				parameter.FullName,
				parameter.ParameterType,
				valueMessage,
				attributeMessageDtoList);
		}

		public async Task<WriteParametersResult> WriteDeviceParametersAsync(IDeviceAccessor deviceAccessor,
			WriteParametersMessageBaseDto writeParametersMessageDto)
		{
			const string methodName = "WriteDeviceParametersAsync";

			var deviceId = deviceAccessor.GetDeviceId();
			var deviceName = deviceAccessor.GetDeviceName();
			var deviceParameters = deviceAccessor.GetParameters();

			// ToDictionary throws ArgumentException if the request names the same parameter Id
			// twice.
			Dictionary<Guid, ValueMessageBaseDto> paramIdValueDict = writeParametersMessageDto.Parameters
				.ToDictionary(p => p.Id, p => p.ParameterValueMessage);

			HashSet<Guid> parameterIds = paramIdValueDict.Keys.ToHashSet();

			// The old values must be captured before WriteDeviceParameters runs, because the
			// writers change the same Parameter objects in place. The snapshot is used only for
			// the rollback in the catch below.
			var oldValues = deviceParameters
				.Where(p => parameterIds.Contains(p.Id))
				.Select(p => GetParameterMessage(p))
				.ToList();

			// Holds one result per requested parameter that exists on the device and has a
			// non-null value, whether or not that write succeeded.
			List<WriteParameterValueResult> writeValuesResult =
				WriteDeviceParameters(paramIdValueDict, deviceAccessor);

			// Parameters whose in-memory write failed are included here too.
			HashSet<Guid> changedParameterIds = writeValuesResult.Select(x => x.ParameterId).ToHashSet();

			var changedParameters = deviceParameters
				.Where(p => changedParameterIds.Contains(p.Id))
				.Select(p => p)
				.ToList();

			// When any result is an error, nothing is sent to the device and the values already
			// set in memory stay as they are. This branch's own message id is a new random Guid,
			// while the other branches use GetNextMessageId.
			var itOriginallyHasError = writeValuesResult.FirstOrDefault(r => r.IsError);

			if (itOriginallyHasError != null)
			{
				return new WriteParametersResult(
					writeValuesResult,
					itOriginallyHasError.IsError,
					itOriginallyHasError.ErrorText,
					deviceId,
					deviceName,
					Guid.NewGuid(),
					writeParametersMessageDto.MessageId);
			}
			else
			if (writeParametersMessageDto.WriteToDevice)
			{
				// Only an exception starts the rollback. A returned error status comes back as an
				// error result and the in-memory values are left changed.
				try
				{
					return await WriteDeviceParametersAsync(deviceAccessor,
					changedParameters,
					writeValuesResult,
					writeParametersMessageDto.MessageId);
				}
				catch (Exception ex)
				{
					// The snapshot is keyed by parameter id, so the same writer path that applied
					// the new values restores the old ones.
					paramIdValueDict = oldValues.ToDictionary(p => p.Id, p => p.ParameterValueMessage);

					// The reply carries the results of the restore writes, not those of the
					// original request. A missing writer here throws ValueWriterNotFoundException
					// out of the catch.
					writeValuesResult =
						WriteDeviceParameters(paramIdValueDict, deviceAccessor);

					foreach (var parameter in changedParameters)
					{
						parameter.IsChanged = false;
					}

					JalmenexLogging.LogErrorException(_type, methodName, "Exception", ex, "");

					return new WriteParametersResult(
						writeValuesResult,
						true,
						ex.Message,
						deviceId,
						deviceName,
						MessageExtensions.GetNextMessageId(),
						writeParametersMessageDto.MessageId);
				}
			}
			else
			{
				// When WriteToDevice is false the values are changed only in memory, and the
				// result reports success.
				return new WriteParametersResult(
					writeValuesResult,
					false,
					string.Empty,
					deviceId,
					deviceName,
					MessageExtensions.GetNextMessageId(),
					writeParametersMessageDto.MessageId);
			}
		}

		/// <summary>
		/// Sends the changed parameters in a single call. ErrorWhileWriting and
		/// InterfaceIsNotOpened become an error result, and every other status counts as success.
		/// Both carry the device's message text.
		/// </summary>
		private async Task<WriteParametersResult> WriteDeviceParametersAsync(
			IDeviceAccessor deviceAccessor,
			List<Parameter> changedParameters,
			List<WriteParameterValueResult> writeValuesResult,
			Guid requestId)
		{
			var result = await deviceAccessor.WriteAsync(changedParameters);

			switch (result.Status)
			{
				case Configurer.CommonObjects.CommunicationClasses.ReadWriteStatus.ErrorWhileWriting:
				case Configurer.CommonObjects.CommunicationClasses.ReadWriteStatus.InterfaceIsNotOpened:
					{
						return new WriteParametersResult(
							writeValuesResult,
							true,
							result.Message,
							deviceAccessor.GetDeviceId(),
							deviceAccessor.GetDeviceName(),
							MessageExtensions.GetNextMessageId(),
							requestId
						);
					}
				default:
					return new WriteParametersResult(
					writeValuesResult,
					false,
					result.Message,
					deviceAccessor.GetDeviceId(),
					deviceAccessor.GetDeviceName(),
					MessageExtensions.GetNextMessageId(),
					requestId
					);
			}
		}

		/// <summary>
		/// Loops over a copy of the keys. Ids unknown to the device or mapped to a null message are
		/// skipped without a result, so the list can be shorter than the request.
		/// </summary>
		private List<WriteParameterValueResult> WriteDeviceParameters(Dictionary<Guid, ValueMessageBaseDto> paramIdValueDict,
		IDeviceAccessor deviceAccessor)
		{
			var writeParameterValueResults = new List<WriteParameterValueResult>();

			var keys = paramIdValueDict.Keys.ToHashSet();

			foreach (var guid in keys)
			{
				var parameter = deviceAccessor.GetParameter(guid);

				if (parameter is not null)
				{
					paramIdValueDict.TryGetValue(guid, out ValueMessageBaseDto? valueMessageBaseDto);

					if (valueMessageBaseDto != null)
					{
						var result = GetValueWriter(parameter)
							.WriteValue(valueMessageBaseDto, parameter);

						writeParameterValueResults.Add(result);
					}
				}
			}

			return writeParameterValueResults;
		}

		/// <summary>
		/// Throws ValueWriterNotFoundException when no writer matches the parameter's type. Nothing
		/// here catches it, so it aborts the whole batch.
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
