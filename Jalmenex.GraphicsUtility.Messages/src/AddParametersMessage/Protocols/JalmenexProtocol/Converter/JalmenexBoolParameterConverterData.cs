/*
 * Converter data for boolean Jalmenex parameters: the base data size plus the BoolValue copied
 * from the source BoolConverter.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using OwenioNet.DataConverter.Types;

    public class JalmenexBoolParameterConverterData : JalmenexParameterConverterData
    {
        public JalmenexBoolParameterConverterData(int size)
            : base(size)
        {
        }

        public BoolValue BoolValue { get; set; }
    }
}
