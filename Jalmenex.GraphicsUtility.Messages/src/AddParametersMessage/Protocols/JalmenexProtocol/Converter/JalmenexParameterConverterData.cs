/*
 * Root of all Jalmenex converter data, holding only the data size fixed at construction.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    public class JalmenexParameterConverterData
    {
        public JalmenexParameterConverterData(int size)
        {
            Size = size;
        }

        public int Size { get; }
    }
}
