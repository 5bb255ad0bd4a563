using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models
{
    /// <summary>
    /// Autodetect converter data for fixpoint convert.
    /// </summary>
    public class AutodetectFixPointConverterData : AutodetectConverterDataBase
    {
        /// <summary>
        /// Initializes the instance class.
        /// </summary>
        /// <param name="valType">Value type.</param>
        /// <param name="dataLength">Data length.</param>
        /// <param name="pointPos">Point position.</param>
        public AutodetectFixPointConverterData(string valType, int dataLength, int pointPos)
            : base(valType, dataLength)
        {
            // Default 0 when no fix-point converter is found, the same as a value with no decimal
            // places.
            PointPosition = pointPos;
        }

        /// <summary>
        /// Point position.
        /// </summary>
        public int PointPosition { get; }
    }
}
