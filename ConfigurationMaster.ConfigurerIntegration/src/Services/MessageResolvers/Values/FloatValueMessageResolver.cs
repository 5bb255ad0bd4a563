/*
 * Converts float values between JSON text, message DTOs and value models, using 0 wherever the
 * input cannot be used. JSON is deserialized into a FloatValueMessageDto, a DTO is turned into a
 * FloatValueModel, and a model is turned into a DTO or directly into JSON.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

public class FloatValueMessageResolver
    : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.Float to the base constructor; no state of its own.
    /// </summary>
    public FloatValueMessageResolver()
        : base(ElementTypeDto.Float)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<FloatValueMessageDto>();
        // A null deserialization result becomes a DTO with value 0 rather than null.
        return messageDto ?? new FloatValueMessageDto(0);
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        // When the base helper returns null, a zero DTO stands in, so the model always carries a
        // number.
        var currentTypedDto = GetTypedDtoModel<FloatValueMessageDto>(valueMessageBaseDto) ??
                              new FloatValueMessageDto(0);
        
        return new FloatValueModel(currentTypedDto.TypedValue);
    }

    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        // A null model, or a model that is not a FloatValueModel, leads to value 0 in the DTO.
        var currentTypedDto = valueMessageBaseDto as FloatValueModel;
        return new FloatValueMessageDto(currentTypedDto?.TypedValue ?? 0);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as FloatValueModel;
        var messageDto = new FloatValueMessageDto(currentTypedDto?.TypedValue ?? 0);
        return messageDto.SerializeValueMessage();
    }
    
    public string GetMessageContent(MessageDto valueDto)
    {
        // Same zero fallback as GetMessageModel, then the typed DTO is serialized.
        var currentTypedDto = GetTypedDtoModel<FloatValueMessageDto>(valueDto) ?? new FloatValueMessageDto(0);
        return currentTypedDto.SerializeValueMessage();
    }
}
