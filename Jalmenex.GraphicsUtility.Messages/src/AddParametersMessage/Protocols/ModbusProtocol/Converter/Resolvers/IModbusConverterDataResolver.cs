using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers
{
    /// <summary>
    /// Modbus registry converter data resolver.
    /// </summary>
    internal interface IModbusConverterDataResolver
    {
        /// <summary>
        /// Determines if the resolver resolves the parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        bool IsForParameter(Parameter parameter);

        /// <summary>
        /// Returns the Modbus registry converter data.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        ModbusConverterDataBase GetConverterData(Parameter parameter);
    }
}
