/*
 * Converts string values between JSON text, message DTOs and value models, with string.Empty as
 * the single default behind every fallback. JSON is deserialized into a StringValueMessageDto, a
 * DTO is turned into a StringValueModel, and a model is turned into a DTO or into JSON. The class
 * is internal, so it cannot be used outside its assembly.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

internal class StringValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.String to the base constructor.
    /// </summary>
    public StringValueMessageResolver()
        : base(ElementTypeDto.String)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<StringValueMessageDto>();
        // A null deserialization result becomes a DTO with an empty string.
        return messageDto ?? GetDefaultMessage();
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        // A null result from the base helper is replaced by the empty-string DTO before the model
        // is built.
        var currentTypedDto = GetTypedDtoModel<StringValueMessageDto>(valueMessageBaseDto) ?? GetDefaultMessage();
        return new StringValueModel(currentTypedDto.TypedValue);
    }
    
    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        var currentTypedDto = valueMessageBaseDto as StringValueModel;
        // The null-coalescing covers a null model, a non-string model, and a string model whose
        // TypedValue is null; all three give string.Empty.
        return new StringValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultMessage().TypedValue);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as StringValueModel;
        // Same fallback as GetMessage(ValueModelBase), then serialized.
        var messageDto = new StringValueMessageDto(currentTypedDto?.TypedValue ?? GetDefaultMessage().TypedValue);
        return messageDto.SerializeValueMessage();
    }
    
    public string GetMessageContent(MessageDto valueDto)
    {
        var currentTypedDto = GetTypedDtoModel<StringValueMessageDto>(valueDto) ?? GetDefaultMessage();
        return currentTypedDto.SerializeValueMessage();
    }

    /// <summary>
    /// Creates a fresh DTO on each call; callers use either the whole DTO or only its TypedValue.
    /// </summary>
    private StringValueMessageDto GetDefaultMessage()
    {
        return new StringValueMessageDto(string.Empty);
    }
}
