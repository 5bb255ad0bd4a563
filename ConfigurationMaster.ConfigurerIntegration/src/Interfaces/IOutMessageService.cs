/*
 * Produces the string content for an outgoing message model.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Interfaces;

internal interface IOutMessageService
{
    string GetMessageContent(MessageModelBase outMessageModelBase);
}
