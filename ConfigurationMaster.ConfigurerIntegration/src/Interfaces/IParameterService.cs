/*
 * Maps between parameter DTOs and models: a single incoming parameter DTO becomes a
 * ParameterMessageModel, and a list of write-parameter models becomes a list of write DTOs.
 */
using ConfigurationMaster.Messages.ConfigureDevice;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.WriteParameters;
using ConfigurationMaster.Messages.WriteParameters;
using System.Collections.Generic;

namespace ConfigurationMaster.ConfigurerIntegration.Interfaces;

internal interface IParameterService
{
    ParameterMessageModel GetParameterMessageModel(ParameterMessageDto parameterMessageDto);
    List<WriteParameterMessageDto> GetWriteParameterMessageDtos(List<WriteParameterMessageModel> parameters);
}
