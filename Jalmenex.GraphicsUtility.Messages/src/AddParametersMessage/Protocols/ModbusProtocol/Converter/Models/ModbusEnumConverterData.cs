/*
 * Converter data for enum parameters. It adds a map from each possible numeric value to its title,
 * built by ModbusEnumConverterDataResolver.
 */
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models
{
    public class ModbusEnumConverterData : ModbusConverterDataBase
    {
        public Dictionary<long, string> PossibleValues { get; }

        public ModbusEnumConverterData(string valType, int dataLength, Dictionary<long, string> possibleValues)
            : base(valType, dataLength)
        {
            PossibleValues = possibleValues;
        }
    }
}
