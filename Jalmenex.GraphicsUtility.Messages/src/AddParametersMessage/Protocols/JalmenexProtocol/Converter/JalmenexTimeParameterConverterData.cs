/*
 * Converter data for Jalmenex time parameters: the formatted base's storage format and size plus
 * the clock template copied from TimeConverter.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using OwenioNet.DataConverter.Types;

    public class JalmenexTimeParameterConverterData : JalmenexFormattedParameterConverterData
    {
        public JalmenexTimeParameterConverterData(FormatStorageType formatStorageType, int size)
            : base(formatStorageType, size)
        {
        }

        public byte ClockTemplate { get; set; }
    }
}
