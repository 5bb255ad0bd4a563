/*
 * Converts long values between JSON text, message DTOs and value models. Each fallback goes
 * through GetDefaultValue, which yields 0, so all paths share one default. JSON is deserialized
 * into a LongValueMessageDto, a DTO is turned into a LongValueModel, and a model is turned into a
 * DTO or into JSON.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

public class LongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.Long to the base constructor.
    /// </summary>
    public LongValueMessageResolver()
        : base(ElementTypeDto.Long)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<LongValueMessageDto>();
        // A null deserialization result is replaced by the zero default DTO.
        return messageDto ?? GetDefaultValue();
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        var currentTypedDto = GetTypedDtoModel<LongValueMessageDto>(valueMessageBaseDto) ?? GetDefaultValue();
        return new LongValueModel(currentTypedDto.TypedValue);
    }

    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        var currentTypedDto = valueMessageBaseDto as LongValueModel;
        // Only the default's TypedValue is used here, so a null or non-long model produces a DTO
        // holding 0.
        return new LongValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultValue().TypedValue);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as LongValueModel;
        // Same mapping as GetMessage(ValueModelBase), followed by serialization.
        var messageDto = new LongValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultValue().TypedValue);
        return messageDto.SerializeValueMessage();
    }
    
    public string GetMessageContent(MessageDto valueDto)
    {
        var currentTypedDto = GetTypedDtoModel<LongValueMessageDto>(valueDto) ?? GetDefaultValue();
        return currentTypedDto.SerializeValueMessage();
    }

    /// <summary>
    /// Builds a new DTO on every call, so no default instance is shared between callers.
    /// </summary>
    private LongValueMessageDto GetDefaultValue()
    {
        return new LongValueMessageDto(0);
    }
}
