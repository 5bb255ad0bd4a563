/*
 * Converter-data resolver for TString parameters. It reads the StringConverter's maximum length,
 * value type and table number into ModbusStringConverterData. With no StringConverter, the result
 * carries an empty value type, length 0 and table 0.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers
{
    public class ModbusStringConverterDataResolver : IModbusConverterDataResolver
    {
        private HashSet<ElementType> types = new HashSet<ElementType>
        {
            ElementType.TString,
        };

        public ModbusConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetTypedConverter(parameter);
            var maxStrLen = converter?.GetDataLength() ?? 0;
            // ValueType is read through the BaseSimpleTypeConverter type. A null converter stays
            // null through the cast and falls back to an empty string.
            var valType = ((BaseSimpleTypeConverter)converter)?.ValueType ?? string.Empty;
            var table = converter?.GetTable() ?? 0;

            return new ModbusStringConverterData(valType, maxStrLen, table);
        }

        public bool IsForParameter(Parameter parameter)
        {
            var type = parameter.ParameterType;
            return types.Contains(type);
        }

        private static StringConverter GetTypedConverter(Parameter parameter)
        {
            return parameter.GetTypedModbusConverter() as StringConverter;
        }
    }
}
