/*
 * Converter data for Jalmenex enum parameters: size plus a value-to-title map. The resolver passes
 * an empty map when the parameter holds no enum values.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using System.Collections.Generic;

    public class JalmenexEnumParameterConverterData : JalmenexParameterConverterData
    {
        public JalmenexEnumParameterConverterData(int size, Dictionary<long, string> possibleVals)
            : base(size)
        {
            this.PossibleValues = possibleVals;
        }

        public Dictionary<long, string> PossibleValues { get; }
    }
}
