/*
 * Maps an enum value DTO into an EnumValueMessageModel, copying the value, id and name. It is
 * selected for ElementTypeDto.Enum.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public class EnumValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public EnumValueMessageResolver() : base(ElementTypeDto.Enum)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // A DTO of another type comes back as null, so reading Value would throw
        // NullReferenceException.
        var dto = GetTypedDtoModel<EnumValueMessageDto>(valueDto);

        return new EnumValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
