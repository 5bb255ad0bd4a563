/*
 * Serializes the window position model, top and left coordinates plus message id, into JSON, and
 * returns an empty string for any other model type.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class ConfigurationMasterPositionMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        internal ConfigurationMasterPositionMessageResolver() : base(MessageTypeDto.Position)
        {
        }

        public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
        {
            var positionMessageModel = configurationMasterCommunicationModelBase as ConfigurationMasterPositionModel;

            if (positionMessageModel == null)
            {
                return string.Empty;
            }

            // The DTO constructor takes top first, then left, then the message id last, so this
            // call must keep that order whenever either side changes.
            var configurationMasterPositionMessageDto = new ConfigurationMasterPositionMessageDto(positionMessageModel.Top, positionMessageModel.Left, positionMessageModel.MessageId);
            return configurationMasterPositionMessageDto.SerializePositionMessage();
        }
    }
}
