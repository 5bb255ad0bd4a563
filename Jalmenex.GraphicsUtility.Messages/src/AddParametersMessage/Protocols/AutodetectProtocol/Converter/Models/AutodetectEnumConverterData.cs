using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models
{
    /// <summary>
    /// Autodetect converter enum data.
    /// </summary>
    public class AutodetectEnumConverterData : AutodetectConverterDataBase
    {
        /// <summary>
        /// Minimum value.
        /// </summary>
        public long MinValue { get; set; }

        /// <summary>
        /// Maximum value.
        /// </summary>
        public long MaxValue { get; set; }

        /// <summary>
        /// Strings.
        /// </summary>
        public List<string> Strings { get; set; }

        /// <summary>
        /// Initializes the instance class.
        /// </summary>
        /// <param name="valType">Value type.</param>
        /// <param name="dataLength">Data length.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="strings">Strings collection.</param>
        public AutodetectEnumConverterData(string valType, int dataLength, long minValue, long maxValue,
            List<string> strings)
            : base(valType, dataLength)
        {
            // The order here differs from the parameters (min comes before max); both are taken
            // from the converter unchanged, and 0 when it is missing.
            MaxValue = maxValue;
            MinValue = minValue;
            Strings = strings;
        }
    }
}
