using System;
using System.Linq;
using System.Runtime.Serialization;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Converters
{
    /// <summary>
    /// A converter of one value type. Values are little-endian, with the first byte the least
    /// significant.
    /// </summary>
    [DataContract]
    public abstract class BaseSimpleTypeConverter : IModbusValueConverter
    {
        public abstract object Convert(byte[] rawValue);

        public abstract byte[] ConvertBack(object value);

        /// <summary>
        /// A simple value is given by its bytes alone; the prior value is not needed.
        /// </summary>
        public virtual object Update(byte[] rawValue, object oldValue) => Convert(rawValue);

        public abstract string ValueType { get; }

        protected static ulong ToUnsigned(byte[] rawValue)
        {
            ulong result = 0;
            for (var i = Math.Min(rawValue.Length, 8) - 1; i >= 0; i--)
            {
                result = (result << 8) | rawValue[i];
            }

            return result;
        }

        protected static byte[] FromUnsigned(ulong value, int length) => BitConverter.GetBytes(value).Take(length).ToArray();
    }
}
