/*
 * Parameter message for the Autodetect protocol: the base parameter data plus a register position,
 * a length in words and attached converter data.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol
{
    public class AutodetectParameterMessage : ParameterMessage
    {
        public AutodetectParameterMessage(Guid id, string name, string fullName, ElementType elementType,
            object defaultValue) : base(id, name, fullName, elementType, defaultValue)
        {
        }

        /// <summary>
        /// Nullable, so a parameter can carry no register number at all.
        /// </summary>
        public ushort? ModbusRegistry { get; set; }
        public ushort WordsLength { get; set; }
        /// <summary>
        /// Typed as the base converter data, so it can hold any derived converter-data kind.
        /// </summary>
        public AutodetectConverterDataBase AutodetectConverterData { get; set; }
    }
}
