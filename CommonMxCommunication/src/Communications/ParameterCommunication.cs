using System.Runtime.Serialization;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.CommunicationClasses;

namespace CommonMxCommunication.Communications
{
    /// <summary>
    /// Where a parameter of an Mx device lies: its holding register, the number of registers and
    /// the converter of its value.
    /// </summary>
    [DataContract]
    public class ParameterCommunication : IParametersCommunication
    {
        public ParameterCommunication(int index, object id, ushort? modbusRegistry, int valueLength, ValueTypes valueType, IModbusValueConverter converter)
        {
            Id = id;
            Index = index;
            ModbusRegistry = modbusRegistry;
            Converter = converter;
            if (valueType == ValueTypes.Enum)
            {
                // The length of an enumeration is given in bits: 10 bits take 2 bytes.
                valueLength = (valueLength + 7) / 8;
            }

            // Bytes are rounded up to 16-bit registers: 3 bytes take 2 registers.
            WordsLength = (ushort)((valueLength + 1) / 2);
        }

        [DataMember]
        public object Id { get; private set; }

        [DataMember]
        public int Index { get; private set; }

        /// <summary>
        /// Null for a parameter with no register.
        /// </summary>
        [DataMember]
        public ushort? ModbusRegistry { get; private set; }

        [DataMember]
        public ushort WordsLength { get; private set; }

        [DataMember]
        public IModbusValueConverter Converter { get; private set; }
    }
}
