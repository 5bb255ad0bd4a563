/*
 * Fallback converter-data resolver for the numeric and buffer types in its set. It builds only the
 * base ModbusConverterDataBase, from the converter's value type and a data length chosen per
 * converter type. ModbusParameterMessageResolver also uses a new instance when no resolver claims
 * a parameter, so GetConverterData copes with any parameter type.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using System.Collections.Generic;
using ModbusParameterCommunication = Jalmenex.Common.ModbusConfigurations.Communications.ModbusParameterCommunication;
using SignedModbusConverter = Jalmenex.Common.ModbusConfigurations.Converters.SignedModbusConverter;
using UnsignedModbusConverter = Jalmenex.Common.ModbusConfigurations.Converters.UnsignedModbusConverter;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers
{
    public class ModbusDefaultConverterDataResolver : IModbusConverterDataResolver
    {
        /// <summary>
        /// The types this resolver claims through IsForParameter; none of them appears in the enum,
        /// fixed-point or string resolvers' sets.
        /// </summary>
        private HashSet<ElementType> types = new HashSet<ElementType>
        {
            ElementType.UOffsetBuff,
            ElementType.UStreamBuff,
            ElementType.UPowerTime,
            ElementType.U8,
            ElementType.U16,
            ElementType.U32,
            ElementType.U64,
            ElementType.Double,
        };

        public bool IsForParameter(Parameter parameter)
        {
            var type = parameter.ParameterType;
            return types.Contains(type);
        }

        public ModbusConverterDataBase GetConverterData(Parameter parameter)
        {
            var paramCommunication = parameter.GetTypedModbusParamCommunication();
            var converter = parameter.GetTypedModbusConverter();

            // A parameter with no Modbus communication or no converter gets an empty value type.
            var valType = converter?.ValueType ?? string.Empty;

            // The first arm whose type matches wins, so arm order matters if these converter types
            // derive from one another. Signed and unsigned converters expose DataLength directly,
            // four others compute it, IP-address and stream converters take it from the
            // communication settings, and a null or unlisted converter gives 0.
            var dataLen = converter switch
            {
                SignedModbusConverter s => s?.DataLength ?? 0,
                UnsignedModbusConverter u => u?.DataLength ?? 0,
                FloatModbusConveter fl => fl?.GetDataLength() ?? 0,
                EnumConverter en => en?.GetDataLength() ?? 0,
                StringConverter st => st?.GetDataLength() ?? 0,
                FixPointConverter fp => fp?.GetDataLength() ?? 0,
                IpAddressConverter _ => paramCommunication?.DataLength ?? 0,
                StreamConveter _ => paramCommunication?.DataLength ?? 0,
                _ => 0,
            };

            return new ModbusConverterDataBase(valType, dataLen);
        }
    }
}
