/*
 * Converts between unsigned integers and their little-endian byte form, with the byte width fixed
 * at construction.
 */
using System.Linq;
using System.Runtime.Serialization;
using CommonMxCommunication.Converters;
using CalibrationUtilityTool.Localization.Properties;
using CommonMxCommunication.Interfaces;
using System;

namespace Adjustment.CommonMxCommunication.Converters
{
    [DataContract]
    public class UnsignedModbusConverter : BaseSimpleTypeConverter
    {
        [DataMember]
        protected readonly int DataLength;
        public UnsignedModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        /// <summary>
        /// Byte i is shifted left by 8·i and OR-ed into the result, so [0x34, 0x12] becomes 0x1234.
        /// </summary>
        protected ulong ConvertUnsigned(byte[] rawValue)
        {
            int shift = 0;
            
            ulong result = 0U;
            foreach (var valuePart in rawValue)
            {
                ulong valuePartUnsigned = valuePart;
                result |= valuePartUnsigned << shift;
                shift += 8;
            }

            return result;
        }

        public override object Convert(byte[] rawValue)
        {
            return ConvertUnsigned(rawValue);
        }
        
        protected byte[] ConvertBackUnsigned(ulong value)
        {
            // Keeps the first DataLength bytes of the machine-order encoding; on little-endian
            // hosts 0x1234 with DataLength 2 gives [0x34, 0x12], and higher bytes are dropped.
            return BitConverter.GetBytes(value).Take(DataLength).ToArray();
        }

        public override byte[] ConvertBack(object value)
        {
            // The value must be a boxed ulong; a boxed int or any other type makes the unboxing
            // cast throw InvalidCastException.
            return ConvertBackUnsigned((ulong) value);
        }

        public override string ValueType
        {
            get { return $"{Resources.ConfigurationProtocol_UnsignedValueType} {DataLength * 8}"; }
        }
    }
}
