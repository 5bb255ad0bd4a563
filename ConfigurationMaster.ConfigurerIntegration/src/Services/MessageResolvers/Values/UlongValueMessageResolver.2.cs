/*
 * Maps an unsigned long value DTO into a UlongValueMessageModel, copying the value, id and name.
 * It is selected for ElementTypeDto.Ulong.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class UlongValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public UlongValueMessageResolver() : base(ElementTypeDto.Ulong)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // A DTO of another type comes back as null, so reading Value would throw
        // NullReferenceException.
        var dto = GetTypedDtoModel<UlongValueMessageDto>(valueDto);

        return new UlongValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
