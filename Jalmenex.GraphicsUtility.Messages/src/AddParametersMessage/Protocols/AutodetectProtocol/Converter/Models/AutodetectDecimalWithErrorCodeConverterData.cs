using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models
{
    /// <summary>
    /// Autodetect converter data for decimal with error code convert.
    /// </summary>
    public class AutodetectDecimalWithErrorCodeConverterData : AutodetectConverterDataBase
    {
        /// <summary>
        /// Error code string collection.
        /// </summary>
        public Dictionary<int, string> ErrorCodeStringCollection { get; }

        /// <summary>
        /// Initializes the instance class.
        /// </summary>
        /// <param name="valType">Value type.</param>
        /// <param name="dataLength">Data length.</param>
        /// <param name="errorCodeStringCollection">Error code string collection.</param>
        public AutodetectDecimalWithErrorCodeConverterData(string valType, int dataLength,
            Dictionary<int, string> errorCodeStringCollection)
            : base(valType, dataLength)
        {
            // The dictionary is stored by reference; the resolver passes a fresh copy so that
            // messages do not share the converter's dictionary.
            ErrorCodeStringCollection = errorCodeStringCollection;
        }
    }
}
