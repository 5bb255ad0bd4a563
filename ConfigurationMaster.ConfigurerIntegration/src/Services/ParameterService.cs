/*
 * Converts parameter data between the pipe's DTO shape and the model shape, choosing a value
 * converter by element type. For incoming parameters, each attribute value and the parameter value
 * are converted by the resolver for that value's own element type. Outgoing write requests are
 * converted back the same way. When no resolver matches, or a resolver returns null, a new
 * StringValueModel or StringValueMessageDto is used, so no value ends up null.
 */
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;

using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.ConfigureDevice;
using ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Messages.WriteParameters;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Communication.WriteParameters;

namespace ConfigurationMaster.ConfigurerIntegration.Services
{
    internal class ParameterService : IParameterService
    {
        private readonly IEnumerable<IValueMessageResolver> _parameterValueMessageResolvers;

        public ParameterService(IEnumerable<IValueMessageResolver> parameterValueMessageResolvers)
        {
            _parameterValueMessageResolvers = parameterValueMessageResolvers;
        }

        public ParameterMessageModel GetParameterMessageModel(ParameterMessageDto parameterMessageDto)
        {
            var attributes = new List<AttributeMessageModel>();

            foreach (var attributeMessageDto in parameterMessageDto.Attributes)
            {
                var attributeType = attributeMessageDto.AttributeType;

                // Each attribute uses its own ElementType, not the parameter's, so one parameter
                // can carry attributes of different value kinds.
                var attributeValueModel = GetValueResolver(attributeMessageDto.ElementType)
                    ?.GetMessageModel(attributeMessageDto.AttributeValueMessage);
                // Covers both cases: no resolver for the type, or a resolver returning null.
                attributeValueModel ??= new StringValueModel();

                // AttributeType is cast numerically from the DTO value, so the two enums must keep
                // matching numbers.
                var attributeMessageModel = new AttributeMessageModel((AttributeType)attributeType, attributeMessageDto.Name,
                    attributeValueModel);
                attributes.Add(attributeMessageModel);
            }

            var parameterValueMessage = parameterMessageDto.ParameterValueMessage;
            var parameterValueModel = GetValueResolver(parameterMessageDto.ElementType)
                ?.GetMessageModel(parameterValueMessage);
            parameterValueModel ??= new StringValueModel();

            // ElementType is likewise cast numerically, and attributes keep the DTO's order.
            return new ParameterMessageModel(parameterMessageDto.Id, parameterMessageDto.Uid, parameterMessageDto.Name,
                parameterMessageDto.FullName, parameterValueModel, attributes, (ElementType)parameterMessageDto.ElementType);
        }

        public List<WriteParameterMessageDto> GetWriteParameterMessageDtos(List<WriteParameterMessageModel> parameters)
        {
            var result = new List<WriteParameterMessageDto>();

            // Produces one DTO per model in input order. An empty input list gives an empty
            // result.
            foreach (var writeParameterMessageModel in parameters)
            {
                var writeParameterMessageDto = GetWriteParameterMessageDto(writeParameterMessageModel);
                result.Add(writeParameterMessageDto);
            }

            return result;
        }

        private WriteParameterMessageDto GetWriteParameterMessageDto(WriteParameterMessageModel writeParamterMessageModel)
        {
            var valueElementType = writeParamterMessageModel.ElementType;

            // The model's ElementType is cast to the DTO enum to select the resolver, mirroring
            // the incoming direction. The same cast fills ElementType below.
            var parameterValueMessage = GetValueResolver((ElementTypeDto)valueElementType)
                                            ?.GetMessage(writeParamterMessageModel.ParameterValueModel) ??
                                        new StringValueMessageDto();

            var writeParameterMessageDto = new WriteParameterMessageDto
            {
                Name = writeParamterMessageModel.Name,
                ElementType = (ElementTypeDto)writeParamterMessageModel.ElementType,
                Id = writeParamterMessageModel.Id,
                ParameterValueMessage = parameterValueMessage
            };

            return writeParameterMessageDto;
        }

        /// <summary>
        /// Returns the first resolver claiming the element type, or null when none does. Callers
        /// then use a string value.
        /// </summary>
        private IValueMessageResolver? GetValueResolver(ElementTypeDto elementTypeDto) =>
            _parameterValueMessageResolvers.FirstOrDefault(r => r.IsForElementType(elementTypeDto));
    }
}
