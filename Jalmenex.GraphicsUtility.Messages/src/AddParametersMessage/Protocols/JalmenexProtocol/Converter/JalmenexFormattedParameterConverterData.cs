/*
 * Base converter data for Jalmenex types that need a FormatStorageType. The resolver uses it
 * directly for the dotted decimal types, and the date and time data derive from it.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using OwenioNet.DataConverter.Types;

    public class JalmenexFormattedParameterConverterData : JalmenexParameterConverterData
    {
        public JalmenexFormattedParameterConverterData(FormatStorageType formatStorageType, int size)
            : base(size)
        {
            FormatStorageType = formatStorageType;
        }

        public FormatStorageType FormatStorageType { get; set; }
    }
}
