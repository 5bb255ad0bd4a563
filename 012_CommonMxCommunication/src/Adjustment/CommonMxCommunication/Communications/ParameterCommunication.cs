/*
 * Binds one device parameter to a block of Modbus holding registers and moves its value across the
 * wire. The constructor fixes the register address, the number of 16-bit words to transfer and the
 * converter. WriteRegistry turns a value into bytes through the converter, packs them into words
 * and writes them. ReadRegistry reads the same word count back, unpacks it to bytes and lets the
 * converter merge it with the previous value. A parameter without a register address is inert:
 * writes do nothing and reads return the old value.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Adjustment.CommonMxCommunication.ExtensionMethods;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.Config.Logging;
using CalibrationUtilityTool.Localization.Properties;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;
using Modbus;
using Modbus.Device;
using CommonMxCommunication.Interfaces;

namespace Adjustment.CommonMxCommunication.Communications
{
    [DataContract]
    public class ParameterCommunication : IParametersCommunication
    {
        /// <summary>
        /// Null means the parameter has no register; Equals and GetHashCode still include it, so
        /// two parameters that differ only here are unequal.
        /// </summary>
        [DataMember] private readonly ushort? _modbusRegistry;
        [DataMember] private readonly ushort _wordsLength;

        [DataMember]
        private readonly IModbusValueConverter _converter;

        [DataMember]
        private readonly int _index;

        internal int Index
        {
            get { return _index; }
        }

        internal IModbusValueConverter Converter
        {
            get
            {
                return _converter;
            }
        }

        internal string DataType
        {
            get
            {
                return _converter.ValueType;
            }
        }

        internal ushort WordsLength
        {
            get { return _wordsLength; }
        }

        internal ushort? ModbusRegistry
        {
            get { return _modbusRegistry; }
        }

        public object Id { get; private set; }

        public async Task WriteRegistry(ModbusMaster master, byte slaveAddress, object value)
        {
            if (value == null || _modbusRegistry == null)
            {
                return;
            }
            var registerValue = _converter.ConvertBack(value).ToModbusUshorts();
            await master.WriteMultipleRegistersAsync(slaveAddress, _modbusRegistry.Value, registerValue);
        }

        public async Task<object> ReadRegistry(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            if (_modbusRegistry == null)
            {
                return oldValue;
            }

            // Reads exactly _wordsLength registers, so the converter receives 2 × _wordsLength
            // bytes, including any pad byte added when the value was written.
            var registers = (await master.ReadHoldingRegistersAsync(slaveAddress, _modbusRegistry.Value, _wordsLength)).FromModbusUshorts();
            return _converter.Update(registers, oldValue);
        }

        public ParameterCommunication(int index, object id, ushort? modbusRegistry, int valueLength, ValueTypes valueType, IModbusValueConverter converter)
        {
            Id = id;
            _index = index;
            _modbusRegistry = modbusRegistry;
            if (valueType == ValueTypes.Enum)
            {
                // For enums the length is divided by eight, rounding up: 9 becomes 2, 16 stays 2
                // and 17 becomes 3.
                valueLength = (valueLength + 7) / 8;
            }
            _converter = converter;
            // Each register holds two bytes, so the word count rounds up: 5 bytes give 3 words and
            // 4 bytes give 2.
            if (valueLength % 2 != 0)
            {
                _wordsLength = (ushort)((valueLength + 1) / 2);
            }
            else
            {
                _wordsLength = (ushort)(valueLength / 2);
            }
        }

        public override bool Equals(object obj)
        {
            var p = obj as ParameterCommunication;
            if (null == p)
            {
                return false;
            }
            return Equals(p);
        }

        /// <summary>
        /// Equality ignores Id and the converter and compares only register, word count and index,
        /// which matches the fields GetHashCode mixes.
        /// </summary>
        protected bool Equals(ParameterCommunication other)
        {
            return _modbusRegistry == other._modbusRegistry &&
                   _wordsLength == other._wordsLength &&
                   _index == other._index;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = _modbusRegistry.GetHashCode();
                result = result * 397 ^ _wordsLength.GetHashCode();
                result = result * 397 ^ _index;
                return result;
            }
        }

        public override string ToString()
        {
            return _modbusRegistry != null ? _modbusRegistry.Value.ToString("X") : _index.ToString();
        }
    }
}
