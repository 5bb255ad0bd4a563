/*
 * Maps a float value DTO into a FloatValueMessageModel, copying the value, id and name. It is
 * selected for ElementTypeDto.Float.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class FloatValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public FloatValueMessageResolver() : base(ElementTypeDto.Float)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // A DTO of another type comes back as null, so reading Value would throw
        // NullReferenceException.
        var dto = GetTypedDtoModel<FloatValueMessageDto>(valueDto);

        return new FloatValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
