/*
 * Thrown when a message model reaches a resolver that cannot handle it; the message names the
 * model's MessageType and the resolver's type.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Exceptions;

internal class IncorrectMessageModelForResolverException : ConfigurerIntegrationExceptionBase
{
    internal IncorrectMessageModelForResolverException(Type resolverType, MessageModelBase outMessageModelBase) : base($"Message {outMessageModelBase.MessageType} not satisfied resolver {resolverType}")
    { }
}
