/*
 * Converter data for string parameters, adding the table number reported by the StringConverter;
 * here DataLength holds the maximum string length.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models
{
    public class ModbusStringConverterData : ModbusConverterDataBase
    {
        public int Table { get; }

        public ModbusStringConverterData(string valType, int dataLength, int table)
            : base(valType, dataLength)
        {
            Table = table;
        }
    }
}
