/*
 * Converter data for Jalmenex float parameters: timestamp and error-code flags, and a code-to-text
 * map. The map starts empty and is filled only from FloatWithErrorCodeConverter.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using System.Collections.Generic;

    public class JalmenexFloatParameterConverterData : JalmenexParameterConverterData
    {
        public JalmenexFloatParameterConverterData(int size)
            : base(size)
        {
        }

        public bool HasTimestamp { get; set; }

        public bool WithErrorCode { get; set; }

        public Dictionary<int, string> Strings { get; set; } = new Dictionary<int, string>();
    }
}
