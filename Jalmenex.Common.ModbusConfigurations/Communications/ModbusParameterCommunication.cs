using Configurer.CommonObjects.CommunicationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Where a parameter of a Modbus device lies: an input register unless one of the subclasses
    /// names another area. The register address identifies the parameter.
    /// </summary>
    public class ModbusParameterCommunication : IParametersCommunication
    {
        public ModbusParameterCommunication(ushort? modbusAddress, ushort dataLength, IModbusValueConverter converter,
            bool isLittleEndian = false, bool isLittleEndianWords = false)
        {
            ModbusAddress = modbusAddress;
            DataLength = dataLength;
            Converter = converter;
            IsLittleEndian = isLittleEndian;
            IsLittleEndianWords = isLittleEndianWords;
        }

        public object Id => ModbusAddress;

        public ushort? ModbusAddress { get; }

        /// <summary>
        /// Length of the value in bytes.
        /// </summary>
        public ushort DataLength { get; }

        public IModbusValueConverter Converter { get; }

        /// <summary>
        /// The bytes of each register are low byte first.
        /// </summary>
        public bool IsLittleEndian { get; }

        /// <summary>
        /// The registers of a value are low word first.
        /// </summary>
        public bool IsLittleEndianWords { get; }
    }

    public class ModbusCoilsCommunication : ModbusParameterCommunication
    {
        public ModbusCoilsCommunication(ushort? modbusAddress, ushort dataLength, IModbusValueConverter converter,
            bool isLittleEndian = false, bool isLittleEndianWords = false)
            : base(modbusAddress, dataLength, converter, isLittleEndian, isLittleEndianWords)
        {
        }
    }

    public class ModbusDiscreteInputsCommunication : ModbusParameterCommunication
    {
        public ModbusDiscreteInputsCommunication(ushort? modbusAddress, ushort dataLength, IModbusValueConverter converter,
            bool isLittleEndian = false, bool isLittleEndianWords = false)
            : base(modbusAddress, dataLength, converter, isLittleEndian, isLittleEndianWords)
        {
        }
    }

    public class ModbusHoldingRegistryCommunication : ModbusParameterCommunication
    {
        public ModbusHoldingRegistryCommunication(ushort? modbusAddress, ushort dataLength, IModbusValueConverter converter,
            bool isLittleEndian = false, bool isLittleEndianWords = false)
            : base(modbusAddress, dataLength, converter, isLittleEndian, isLittleEndianWords)
        {
        }
    }
}
