/*
 * Serializes a write-parameters result into a WriteParametersResultMessageDto: per-parameter
 * outcomes, error flag and text, device details and message ids. A model of another class still
 * produces a message, the default one from GetDefaultMessage, which reports an error.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.WriteParametersResult;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;

internal class WriteParametersResultMessageResolver : OutMessageResolverBase, IOutMessageResolver
{
    internal WriteParametersResultMessageResolver() : base(MessageTypeDto.WriteParametersResult)
    {
    }

    public string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase)
    {
        if (configurationMasterCommunicationModelBase is not WriteParametersResult writeParametersResultModel)
            return GetDefaultMessage().SerializeWriteParametersResultMessageDto();

        // Each write value result maps to one entry holding parameter id, name, description and
        // error text. An empty result list gives an empty list.
        var valueResults = GetValueResults(writeParametersResultModel);
        
        var writeParametersResultMessageDto = new WriteParametersResultMessageDto(
            valueResults,
            writeParametersResultModel.IsError,
            writeParametersResultModel.ErrorMessage,
            writeParametersResultModel.DeviceId,
            writeParametersResultModel.DeviceName,
            writeParametersResultModel.MessageId,
            writeParametersResultModel.RequestId);

        return writeParametersResultMessageDto.SerializeWriteParametersResultMessageDto();
    }
    
    private List<WriteParameterValueResultMessageDto> GetValueResults(WriteParametersResult writeParametersResultModel)
    {
        return writeParametersResultModel.WriteValueResults
            .Select(v => new WriteParameterValueResultMessageDto(
                v.ParameterId,
                v.ParameterName,
                v.Description,
                v.ErrorText))
            .ToList();
    }

    public WriteParametersResultMessageDto GetDefaultMessage()
    {
        // Read by the argument order used above, the default message has no value results, IsError
        // true, a fixed error text, an empty DeviceId and name, a fresh MessageId and an empty
        // RequestId.
        return new WriteParametersResultMessageDto(
                new List<WriteParameterValueResultMessageDto>(), 
                true, 
                "Incorrect model type", 
                Guid.Empty, 
                string.Empty, 
                Guid.NewGuid(), 
                Guid.Empty);
    }
}
