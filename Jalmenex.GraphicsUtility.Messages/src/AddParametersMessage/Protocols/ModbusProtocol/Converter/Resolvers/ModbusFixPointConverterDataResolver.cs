/*
 * Converter-data resolver for Fp64 parameters. It combines the FixPointConverter's value type and
 * data length with the point position stored in the parameter's FixPoint value. A missing
 * converter gives an empty value type and length 0, but the point position is always read from the
 * value.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers
{
    public class ModbusFixPointConverterDataResolver : IModbusConverterDataResolver
    {
        private HashSet<ElementType> types = new HashSet<ElementType>
        {
            ElementType.Fp64,
        };

        public ModbusConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = GetTypedConverter(parameter);
            var valType = converter?.ValueType ?? string.Empty;
            var dataLen = converter?.GetDataLength() ?? 0;
            var pointPos = GetPointPosition(parameter);

            return new ModbusFixPointConverterData(valType, dataLen, pointPos);
        }

        public bool IsForParameter(Parameter parameter)
        {
            var type = parameter.ParameterType;
            return types.Contains(type);
        }

        /// <summary>
        /// A direct cast, unlike the converter lookup: a Value that is null or not a FixPoint
        /// throws rather than giving a default.
        /// </summary>
        private static int GetPointPosition(Parameter parameter)
        {
            var fp = (FixPoint)parameter.Value;
            return fp.PointPosition;
        }

        /// <summary>
        /// Null when there is no Modbus converter or it is not a FixPointConverter.
        /// </summary>
        private static FixPointConverter? GetTypedConverter(Parameter parameter)
        {
            return parameter.GetTypedModbusConverter() as FixPointConverter;
        }
    }
}
