/*
 * Converter data for fixed-point parameters, adding the point position taken from the parameter's
 * FixPoint value.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models
{
    public class ModbusFixPointConverterData : ModbusConverterDataBase
    {
        public int PointPosition { get; }

        public ModbusFixPointConverterData(string valType, int dataLength, int pointPos)
            : base(valType, dataLength)
        {
            PointPosition = pointPos;
        }
    }
}
