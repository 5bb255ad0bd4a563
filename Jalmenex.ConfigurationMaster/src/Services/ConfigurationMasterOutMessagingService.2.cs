/*
 * Turns an outgoing message model into the text sent to the configuration master by asking an
 * ordered list of resolvers which one accepts it. The list is built once in the constructor and
 * reused on every call. The first resolver whose IsSatisfied returns true produces the content. If
 * none accepts the model, a MessageResolverNotFoundException carrying the model is thrown.
 */
using System.Collections.Generic;
using System.Linq;
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class ConfigurationMasterOutMessagingService
        : IConfigurationMasterOutMessagingService
    {
        private readonly List<IOutMessageResolver> _messageRersolvers;

        internal ConfigurationMasterOutMessagingService()
        {
            // Order matters because FirstOrDefault stops at the first match, so an earlier
            // resolver wins over any later one that would also accept the same model.
            _messageRersolvers = new List<IOutMessageResolver>
            {
                new ConfigureDeviceMessageResolver(),
                new CloseApplicationMessageResolver(),
                new WriteParametersResultMessageResolver(),
                new DeviceDataMessageResolver(),
                new BaseResponseOutMessageResolver(),
                new ConfigurationMasterPositionMessageResolver()
            };
        }

        public string GetMessageToConfigurationMaster(MessageModelBase configurationMasterCommunicationModel)
        {
            return (_messageRersolvers
                .FirstOrDefault(x => x.IsSatisfied(configurationMasterCommunicationModel))
                    ?? throw new MessageResolverNotFoundException(configurationMasterCommunicationModel))
                .GetMessageContent(configurationMasterCommunicationModel);
        }
    }
}
