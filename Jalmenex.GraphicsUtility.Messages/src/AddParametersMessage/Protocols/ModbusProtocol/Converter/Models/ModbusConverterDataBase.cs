/*
 * Converter data shared by every Modbus converter kind: the converter's value-type name and its
 * data length, both fixed at construction.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models
{
    public class ModbusConverterDataBase
    {
        public ModbusConverterDataBase(string valType, int dataLength)
        {
            ValueType = valType;
            DataLength = dataLength;
        }

        public string ValueType { get; }

        public int DataLength { get; }
    }
}
