namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models
{
    /// <summary>
    /// Base class for autodetect converter data.
    /// </summary>
    public class AutodetectConverterDataBase
    {
        /// <summary>
        /// Initializes the instance class.
        /// </summary>
        /// <param name="valType">Value type.</param>
        /// <param name="dataLength">Data length.</param>
        public AutodetectConverterDataBase(string valType, int dataLength)
        {
            // No checks here: resolvers pass an empty string and 0 when no converter is found.
            ValueType = valType;
            DataLength = dataLength;
        }

        /// <summary>
        /// Value type.
        /// </summary>
        public string ValueType { get; }

        /// <summary>
        /// Data length.
        /// </summary>
        public int DataLength { get; }
    }
}
