using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models
{
    /// <summary>
    /// Autodetect converter data for string convert.
    /// </summary>
    public class AutodetectStringConverterData : AutodetectConverterDataBase
    {
        /// <summary>
        /// Locales.
        /// </summary>
        public HashSet<int> Locales { get; }

        /// <summary>
        /// Initializes the instance class.
        /// </summary>
        /// <param name="valType">Value type.</param>
        /// <param name="dataLength">Data length.</param>
        /// <param name="locales">Locales.</param>
        public AutodetectStringConverterData(string valType, int dataLength, HashSet<int> locales)
            : base(valType, dataLength)
        {
            // Stored by reference, unlike the property, which has no setter; the set itself can
            // still change after construction.
            Locales = locales;
        }
    }
}
