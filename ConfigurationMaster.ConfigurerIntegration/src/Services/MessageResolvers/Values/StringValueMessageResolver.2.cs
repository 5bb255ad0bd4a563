/*
 * Maps a string value DTO into a StringValueMessageModel, copying the value, id and name. It is
 * selected for ElementTypeDto.String.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class StringValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public StringValueMessageResolver() : base(ElementTypeDto.String)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // A DTO of another type comes back as null, so reading Value would throw
        // NullReferenceException.
        var dto = GetTypedDtoModel<StringValueMessageDto>(valueDto);

        return new StringValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
