/*
 * Extension helpers that read a Parameter's Modbus communication settings and their value
 * converter, returning null instead of throwing when the parameter is not set up for Modbus.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.Common.ModbusConfigurations.Converters;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter
{
    internal static class ModbusConverterExtensions
    {
        internal static ModbusParameterCommunication? GetTypedModbusParamCommunication(this Parameter parameter)
        {
            return parameter.CommunicationParameters as ModbusParameterCommunication;
        }

        internal static IModbusValueConverter? GetTypedModbusConverter(this Parameter parameter)
        {
            // Null propagates: non-Modbus communication gives null here, as does a Modbus
            // communication whose Converter is null.
            return parameter.GetTypedModbusParamCommunication()?.Converter;
        }
    }
}
