/*
 * Serializes the result of writing parameters to a device: overall error flag and text, device id
 * and name, message and request ids, and one entry per written value. A model of another type
 * yields a serialized error message, not the empty string the other resolvers return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.WriteParametersResult;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal class WriteParametersResultMessageResolver : OutMessageResolverBase, IOutMessageResolver
    {
        internal WriteParametersResultMessageResolver() : base(MessageTypeDto.WriteParametersResult)
        {
        }

        public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
        {
            var specificMessage = configurationMasterCommunicationModelBase as WriteParametersResult;

            if (specificMessage == null)
            {
                return GetDefaultMessage().SerializeWriteParametersResultMessageDto();
            }

            var messageDto = new WriteParametersResultMessageDto(GetValueResults(specificMessage),
                specificMessage.IsError, specificMessage.ErrorMessage, specificMessage.DeviceId, specificMessage.DeviceName, specificMessage.MessageId, specificMessage.RequestId);
            
            return messageDto.SerializeWriteParametersResultMessageDto();
        }

        private List<WriteParameterValueResultMessageDto> GetValueResults(WriteParametersResult writeParametersResultModel)
        {
            // Maps each write result one to one, keeping their order, into a DTO with parameter
            // id, name, description and error text.
            return writeParametersResultModel.WriteValueResults.Select(v =>
                new WriteParameterValueResultMessageDto(v.ParameterId, v.ParameterName, v.Description, v.ErrorText)).ToList();
        }

        public WriteParametersResultMessageDto GetDefaultMessage()
        {
            // Sets the error flag to true, with empty results, empty device and request ids, and a
            // new message id, so the receiver still gets a distinct message it can see as failed.
            return new WriteParametersResultMessageDto(new List<WriteParameterValueResultMessageDto>(), true, "Incorrect model type", Guid.Empty, string.Empty, Guid.NewGuid(), Guid.Empty);
        }
    }
}
