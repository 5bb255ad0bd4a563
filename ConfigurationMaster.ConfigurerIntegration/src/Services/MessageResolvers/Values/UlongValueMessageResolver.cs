/*
 * Converts unsigned long values between JSON text, message DTOs and value models. Every fallback
 * is routed through GetDefaultValue, which yields 0. JSON is deserialized into an
 * UlongValueMessageDto, a DTO is turned into an UlongValueModel, and a model is turned into a DTO
 * or into JSON.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

public class UlongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.Ulong to the base constructor.
    /// </summary>
    public UlongValueMessageResolver()
        : base(ElementTypeDto.Ulong)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<UlongValueMessageDto>();
        // A null deserialization result is replaced by the zero default.
        return messageDto ?? GetDefaultValue();
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        var currentTypedDto = GetTypedDtoModel<UlongValueMessageDto>(valueMessageBaseDto) ?? GetDefaultValue();
        return new UlongValueModel(currentTypedDto.TypedValue);
    }
    
    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        var currentTypedDto = valueMessageBaseDto as UlongValueModel;
        // A null model, or a model that is not an UlongValueModel, produces a DTO holding 0.
        return new UlongValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultValue().TypedValue);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as UlongValueModel;
        // Same mapping as GetMessage(ValueModelBase), then serialized.
        var messageDto = new UlongValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultValue().TypedValue);
        return messageDto.SerializeValueMessage();
    }
    
    public string GetMessageContent(MessageDto valueDto)
    {
        var currentTypedDto = GetTypedDtoModel<UlongValueMessageDto>(valueDto) ?? GetDefaultValue();
        return currentTypedDto.SerializeValueMessage();
    }

    /// <summary>
    /// Returns a new zero DTO on each call rather than a shared instance.
    /// </summary>
    private UlongValueMessageDto GetDefaultValue()
    {
        return new UlongValueMessageDto(0);
    }
}
