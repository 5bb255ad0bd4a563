/*
 * Outgoing counterpart: IsDataSatisfied tests whether a resolver fits a model, and
 * GetMessageContent renders that model as text.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

internal interface IOutMessageResolver
{
    bool IsDataSatisfied(MessageModelBase outMessageModelBase);
    string GetMessageContent(MessageModelBase outMessageModelBase);
}
