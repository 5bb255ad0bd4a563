/*
 * Converts DateTime values between JSON text, message DTOs and value models, in both directions.
 * Raw JSON is deserialized into a DateTimeValueMessageDto, a DTO is turned into a
 * DateTimeValueModel, and a model is turned into a DTO or straight into JSON. Whenever a method
 * gets nothing usable, it substitutes a DTO holding DateTime.Now instead of returning null.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

public class DateTimeValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.DateTime to the base constructor; the resolver keeps no state of its
    /// own.
    /// </summary>
    public DateTimeValueMessageResolver()
        : base(ElementTypeDto.DateTime)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<DateTimeValueMessageDto>();
        // The fallback is the local clock time at the moment of the call, so an unreadable payload
        // yields a value that changes from call to call rather than a fixed default.
        return messageDto ?? new DateTimeValueMessageDto(DateTime.Now);
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        // A null result from the base helper gets the same current-time fallback, so the model
        // built below always has a value.
        var currentTypedDto = GetTypedDtoModel<DateTimeValueMessageDto>(valueMessageBaseDto) ??
                              new DateTimeValueMessageDto(DateTime.Now);

        return new DateTimeValueModel(currentTypedDto.TypedValue);
    }

    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        // The as cast gives null both for a null model and for a model of another type, and both
        // cases then take the current-time fallback.
        var currentTypedDto = valueMessageBaseDto as DateTimeValueModel;
        return new DateTimeValueMessageDto(currentTypedDto?.TypedValue ?? DateTime.Now);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as DateTimeValueModel;
        var messageDto = new DateTimeValueMessageDto(currentTypedDto?.TypedValue ?? DateTime.Now);
        return messageDto.SerializeValueMessage();
    }

    public string GetMessageContent(MessageDto valueDto)
    {
        // Same fallback as GetMessageModel, after which the typed DTO is serialized as it is.
        var currentTypedDto = GetTypedDtoModel<DateTimeValueMessageDto>(valueDto) ??
                              new DateTimeValueMessageDto(DateTime.Now);
        return currentTypedDto.SerializeValueMessage();
    }
}
