/*
 * Converts enum values between JSON text, message DTOs and value models; each value carries its
 * dictionary of possible values and the selected key. Every method falls back to an empty
 * dictionary with selected key 0 when its input is missing or of another type. The two model-based
 * methods build the same DTO, and one of them also serializes it.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using MessageDto = ConfigurationMaster.Messages.Values.ValueMessageBaseDto;

public class EnumValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    /// <summary>
    /// Passes ElementTypeDto.Enum to the base constructor; the resolver keeps no state.
    /// </summary>
    public EnumValueMessageResolver()
        : base(ElementTypeDto.Enum)
    {
    }

    public MessageDto GetMessage(string valueJsonString)
    {
        var messageDto = valueJsonString.DeserializeValueMessage<EnumValueMessageDto>();
        // In the fallback, key 0 is selected even though the empty dictionary holds no entries.
        return messageDto ?? new EnumValueMessageDto(new Dictionary<int, string>(), 0);
    }

    public ValueModelBase GetMessageModel(MessageDto valueMessageBaseDto)
    {
        var currentTypedDto = GetTypedDtoModel<EnumValueMessageDto>(valueMessageBaseDto) ??
                              new EnumValueMessageDto(new Dictionary<int, string>(), 0);

        // The model receives the DTO's dictionary and selected key as they are.
        return new EnumValueModel(currentTypedDto.PossibleValues, currentTypedDto.TypedValue);
    }
    
    public MessageDto GetMessage(ValueModelBase valueMessageBaseDto)
    {
        var currentTypedDto = valueMessageBaseDto as EnumValueModel;
        // Each field falls back on its own. For example, a model whose PossibleValues is null and
        // whose TypedValue is 3 becomes an empty dictionary with key 3, while a non-enum model
        // becomes an empty dictionary with key 0.
        return new EnumValueMessageDto(
            currentTypedDto?.PossibleValues ?? new Dictionary<int, string>(),
            currentTypedDto?.TypedValue ?? 0);
    }

    public string GetMessageContent(ValueModelBase valueModel)
    {
        var currentTypedDto = valueModel as EnumValueModel;
        
        // Uses the same per-field fallbacks as GetMessage(ValueModelBase) before serializing.
        var messageDto = new EnumValueMessageDto(
            currentTypedDto?.PossibleValues ?? new Dictionary<int, string>(),
            currentTypedDto?.TypedValue ?? 0);
        
        return messageDto.SerializeValueMessage();
    }

    public string GetMessageContent(MessageDto valueDto)
    {
        var currentTypedDto = GetTypedDtoModel<EnumValueMessageDto>(valueDto) ?? 
                              new EnumValueMessageDto(new Dictionary<int, string>(), 0);
        
        return currentTypedDto.SerializeValueMessage();
    }
}
