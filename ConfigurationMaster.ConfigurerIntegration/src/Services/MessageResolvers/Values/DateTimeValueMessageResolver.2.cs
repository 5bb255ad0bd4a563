/*
 * Maps a DateTime value DTO into a DateTimeValueMessageModel, copying the value, id and name. It
 * is selected for ElementTypeDto.DateTime.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Values;

using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;


namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

internal class DateTimeValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public DateTimeValueMessageResolver() : base(ElementTypeDto.DateTime)
    {
    }

    public ValueMessageModelBase GetValueMessageModel(DataCollectorValueMessageBase valueDto)
    {
        // GetTypedDtoModel returns null on a type mismatch. The ! only silences the compiler, so a
        // wrong DTO type throws NullReferenceException when Value is read.
        var dto = GetTypedDtoModel<DateTimeValueMessageDto>(valueDto);

        return new DateTimeValueMessageModel(dto!.Value)
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
