/*
 * Parameter part of the message for the Modbus protocol: base identity plus register address, byte
 * and word order flags, read command, data length and converter data.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol
{
    using System;
    using Configurer.CommonObjects.ConfigurationClasses;
    using Jalmenex.CommonConfiguration.Communications;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;

    public class ModbusParameterMessage : ParameterMessage
    {
        public ModbusParameterMessage(Guid id, string name, string fullName, ElementType elementType, object defaultValue)
            : base(id, name, fullName, elementType, defaultValue)
        {
        }

        /// <summary>
        /// Nullable, so a message can be built with no register address at all.
        /// </summary>
        public ushort? ModbusAddress { get; set; }

        public bool IsLittleEndian { get; set; }

        /// <summary>
        /// Word order is carried separately from byte order, so multi-register values need both
        /// flags.
        /// </summary>
        public bool IsLittleEndianWords { get; set; }

        public ModbusReadCommand ModbusReadCommand { get; set; }

        public ushort DataLength { get; set; }

        public ModbusConverterDataBase ModbusConverterData { get; set; }
    }
}
