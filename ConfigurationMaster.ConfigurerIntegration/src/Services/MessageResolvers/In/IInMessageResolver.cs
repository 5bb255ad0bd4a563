/*
 * Resolver for incoming text: IsDataSatisfied tells whether it applies, and GetMessage builds the
 * model.
 */
using ConfigurationMaster.Model.Communication;
using System.Text.Json;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

public interface IInMessageResolver
{
    bool IsDataSatisfied(string data);
    MessageModelBase GetMessage(string configurerData);
}
