/*
 * Value converter selected per element type through IsForElementType. The other members convert
 * values in both directions between JSON text, value DTOs and value models.
 */
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

public interface IValueMessageResolver
{
    bool IsForElementType(ElementTypeDto elementTypeDto);
    /// <summary>
    /// Parses a single value from its JSON text into the DTO for this resolver's element type.
    /// </summary>
    ValueMessageBaseDto GetMessage(string valueJsonString);
    ValueModelBase GetMessageModel(ValueMessageBaseDto valueMessageBaseDto);
    ValueMessageBaseDto GetMessage(ValueModelBase valueMessageBaseDto);
    /// <summary>
    /// Получить данные, отправляемые в конфигуратор
    /// </summary>
    string GetMessageContent(ValueModelBase valueModel);

    /// <summary>
    /// Получить данные, отправляемые на прибор
    /// </summary>
    string GetMessageContent(ValueMessageBaseDto valueDto);
}
