/*
 * Turns an outgoing message model into the text sent from Configuration Master by asking a fixed
 * list of resolvers in turn. The first resolver whose IsSatisfied accepts the model builds the
 * content through GetMessageContent. If none accepts it, a MessageResolverNotFoundException
 * carrying the model is thrown.
 */
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice;
using System.Collections.Generic;
using System.Linq;

namespace Jalmenex.ConfigurationMaster.Services
{
    /// <summary>
    /// Сервис для отправки сообщений из Configuration Master.
    /// </summary>
    internal class ConfigurationMasterOutMessagingService : IConfigurationMasterOutMessagingService
    {
        /// <summary>
        /// Резолверы сообщений.
        /// </summary>
        private readonly List<IOutMessageResolver> _messageRersolvers;

        internal ConfigurationMasterOutMessagingService()
        {
            // Order matters: resolvers are tried top to bottom and the first match wins, so a more
            // general resolver placed earlier would hide the specific ones after it.
            _messageRersolvers = new List<IOutMessageResolver>
            {
                new ConfigureDeviceMessageResolver(),
                new CloseApplicationMessageResolver(),
                new WriteParametersResultMessageResolver(),
                new DeviceDataMessageResolver(),
                new BaseResponseOutMessageResolver(),
                new ConfigurationMasterPositionMessageResolver(),
            };
        }

        /// <summary>
        /// Возвращает сообщение, отправляемое из Configuration Master.
        /// </summary>
        /// <returns>Сообщение, отправляемое из Configuration Master.</returns>
        /// <exception cref="MessageResolverNotFoundException">Исключение, указывающее, что резолвер для сообщения не найден.</exception>
        public string GetMessageToConfigurationMaster(MessageModelBase configurationMasterCommunicationModel)
        {

            // The null-coalescing throw runs before GetMessageContent, so no content is built when
            // no resolver matches.
            return (_messageRersolvers
                .FirstOrDefault(x => x.IsSatisfied(configurationMasterCommunicationModel))
                ?? throw new MessageResolverNotFoundException(configurationMasterCommunicationModel))
                .GetMessageContent(configurationMasterCommunicationModel);
        }
    }
}
