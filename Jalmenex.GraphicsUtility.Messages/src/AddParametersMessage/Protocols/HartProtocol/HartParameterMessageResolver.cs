/*
 * Maps a configuration Parameter with HartParameterCommunication to a HartParameterMessage.
 * IsParameterSatisfied tests the communication type that GetParameterMessage requires.
 * GetParameterMessage then turns the parameter value into a default-value string, parses the read
 * function name into a HartReadCommand and copies the read parameter into the message.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.Common.HartConfigurations.Communications;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
using Jalmenex.GraphicsUtility.Messages.Exceptions;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.HartProtocol
{
    public class HartParameterMessageResolver : IParameterMessageResolver
    {
        public bool IsParameterSatisfied(Parameter parameter)
        {
            return parameter.CommunicationParameters is HartParameterCommunication;
        }

        public ParameterMessage GetParameterMessage(Parameter parameter)
        {
            var paramCommunication = parameter.CommunicationParameters as HartParameterCommunication;

            if (paramCommunication == null)
            {
                // Reached only when IsParameterSatisfied would have returned false for this
                // parameter.
                throw new ParameterCommunicationNotFoundException("Communication is null for " + parameter.Name);
            }

            var defaultValue = GetParameterDefaultValue(parameter);

            // The success flag is discarded, so the message takes readCommand as TryParse left it,
            // whether or not the name parsed.
            HartReadCommand.TryParse(paramCommunication.ReadFunctionName, out HartReadCommand readCommand);

            var result = new HartParameterMessage(parameter.Id, parameter.Name, parameter.FullName,
                parameter.ParameterType, defaultValue)
            {
                HartReadCommand = readCommand,
                ReadParameter = paramCommunication.ReadParameter,
            };

            return result;
        }

        /// <summary>
        /// Produces the default value as text. For an Enum parameter with selected value 1 and
        /// three possible values, the second possible-value entry's ToString is returned. With
        /// selected value 3 the index is not below the count, so the EnumValue itself is
        /// stringified.
        /// </summary>
        private string GetParameterDefaultValue(Parameter parameter)
        {
            var result = parameter.Value;

            if (parameter.ParameterType == ElementType.Enum)
            {
                var enumVal = parameter.Value as Configurer.CommonObjects.ValueTypes.EnumValue;
                if (enumVal.SelectedValue.Value < enumVal.ElementPossibleValues.Count)
                {
                    result = enumVal.ElementPossibleValues[enumVal.SelectedValue.Value];
                }
            }

            return result.ToString();
        }
    }
}
