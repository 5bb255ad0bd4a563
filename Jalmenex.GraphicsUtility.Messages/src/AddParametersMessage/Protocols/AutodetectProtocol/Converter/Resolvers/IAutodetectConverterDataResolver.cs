using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Autodetect converter data resolver.
    /// </summary>
    public interface IAutodetectConverterDataResolver
    {
        /// <summary>
        /// Determines if the resolver resolves the parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        bool IsForParameter(Parameter parameter);

        /// <summary>
        /// Returns the autodetect converter data.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        AutodetectConverterDataBase GetConverterData(Parameter parameter);
    }
}
