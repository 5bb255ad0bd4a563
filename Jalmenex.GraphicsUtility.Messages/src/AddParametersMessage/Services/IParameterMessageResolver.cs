using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services
{
    /// <summary>
    /// Parameter message resolver.
    /// </summary>
    public interface IParameterMessageResolver
    {
        /// <summary>
        /// Determines if parameter is supported.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        bool IsParameterSatisfied(Parameter parameter);

        /// <summary>
        /// Gets the parameter message.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        ParameterMessage GetParameterMessage(Parameter parameter);
    }
}
