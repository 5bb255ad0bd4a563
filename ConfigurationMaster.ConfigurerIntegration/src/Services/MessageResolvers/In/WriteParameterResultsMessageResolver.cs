/*
 * Turns inbound write-parameters-result JSON text into a WriteParametersResultMessageModel. The
 * per-parameter results are mapped into WriteParameterValueResultMessage entries alongside the
 * overall error flag and device identity.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.WriteParametersResult;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.WriteParametersResult;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;

internal class WriteParameterResultsMessageResolver : InMessageResolverBase, IInMessageResolver
{
    public WriteParameterResultsMessageResolver() : base(MessageTypeDto.WriteParametersResultMessage)
    {
    }

    public MessageModelBase GetMessage(string configurerData)
    {
        var dto = configurerData.DeserializeWriteParametersResult();

        // Each DTO result becomes one result model. Order is kept, and no results gives an empty
        // list.
        var writeValueResults = dto.WriteValueResults.Select(GetWriteParameterValueResultMessage).ToList();

        // Both MessageId and RequestId are passed on, so the result can be matched to the write
        // request it answers.
        return new WriteParametersResultMessageModel(writeValueResults, dto.IsError, dto.ErrorMessage, dto.DeviceId, dto.DeviceName,  dto.MessageId, dto.RequestId);
    }

    /// <summary>
    /// Copies parameter id, name, description and error text field by field.
    /// </summary>
    private WriteParameterValueResultMessage GetWriteParameterValueResultMessage(WriteParameterValueResultMessageDto dtoModel)
    {
        return new WriteParameterValueResultMessage(dtoModel.ParameterId, dtoModel.ParameterName, dtoModel.Description, dtoModel.ErrorText);
    }
}
