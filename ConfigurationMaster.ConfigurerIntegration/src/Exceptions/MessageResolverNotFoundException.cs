/*
 * Thrown when no resolver matches a message; one constructor takes raw incoming text, the other an
 * outgoing model and reports its MessageType instead.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Exceptions;

internal class MessageResolverNotFoundException : ConfigurerIntegrationExceptionBase
{
    internal MessageResolverNotFoundException(string data) : base(@$"Message resolver not found for {data}")
    { }

    internal MessageResolverNotFoundException(MessageModelBase outMessageModelBase) : base($"Message resolver not found for {outMessageModelBase.MessageType}")
    {
    }
}
