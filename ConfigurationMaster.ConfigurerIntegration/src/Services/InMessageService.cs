/*
 * Converts raw pipe text into a message model by trimming it and passing it to the first
 * registered resolver that accepts it. SwitchDevice flips a flag and returns its new value.
 */
using ConfigurationMaster.ConfigurerIntegration.Exceptions;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.NamedPipe;

namespace ConfigurationMaster.ConfigurerIntegration.Services
{
    public class InMessageService : IInMessageService
    {
        private readonly IEnumerable<IInMessageResolver> _messageResolvers;

        private bool _isDeviceAlwaysOffline;

        public InMessageService(IEnumerable<IInMessageResolver> messageResolvers)
        {
            _messageResolvers = messageResolvers;
        }

        public MessageModelBase ResolveMessage(NamedPipeMessageReceivedEventArgs e)
        {
            var configurerMessageJson = e.Message.Trim();

            // When several resolvers accept the same text, registration order decides which one is
            // used. If none accepts it, the exception carries the trimmed JSON.
            var messageResolver = _messageResolvers.FirstOrDefault(r => r.IsDataSatisfied(configurerMessageJson)) ??
                                  throw new MessageResolverNotFoundException(configurerMessageJson);

            return messageResolver.GetMessage(configurerMessageJson);
        }

        public bool SwitchDevice()
        {
            // Starts at false, so the first call returns true, the second false, and so on.
            _isDeviceAlwaysOffline = !_isDeviceAlwaysOffline;
            return _isDeviceAlwaysOffline;
        }
    }
}
