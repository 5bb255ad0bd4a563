/*
 * Serializes an outgoing message model with the first registered out-resolver that accepts it, so
 * registration order matters when several match.
 */
using ConfigurationMaster.ConfigurerIntegration.Exceptions;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

namespace ConfigurationMaster.ConfigurerIntegration.Services
{
    internal class OutMessageService : IOutMessageService
    {
        private readonly IEnumerable<IOutMessageResolver> _resolvers;

        public OutMessageService(IEnumerable<IOutMessageResolver> outMessageResolvers)
        {
            _resolvers = outMessageResolvers;
        }

        public string GetMessageContent(MessageModelBase outMessageModelBase)
        {
            // With no match, the exception carries the model itself. SendMessage's catch logs it
            // and drops the pending callback.
            var resolver = _resolvers.FirstOrDefault(r => r.IsDataSatisfied(outMessageModelBase)) ??
                           throw new MessageResolverNotFoundException(outMessageModelBase);

            return resolver.GetMessageContent(outMessageModelBase);
        }
    }
}
