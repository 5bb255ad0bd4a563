/*
 * Maps a long value DTO into a LongValueMessageModel, copying the value, id and name. It is
 * selected for ElementTypeDto.Long.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class LongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public LongValueMessageResolver() : base(ElementTypeDto.Long)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // A DTO of another type comes back as null, so reading Value would throw
        // NullReferenceException.
        var dto = GetTypedDtoModel<LongValueMessageDto>(valueDto);

        return new LongValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
