/*
 * Number converters for Mx parameters. Each one turns the little-endian bytes of a register value
 * into a .NET number and, going back, writes at most DataLength bytes. The signed converter
 * sign-extends what ToUnsigned reads, and FixPointConverter reuses that to pair the raw integer
 * with a point position. ValueType names the type with its width in bits, such as "Signed 16".
 */
using System.Runtime.Serialization;
using Configurer.CommonObjects.ValueTypes;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class UnsignedModbusConverter : BaseSimpleTypeConverter
    {
        public UnsignedModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        [DataMember]
        public int DataLength { get; private set; }

        /// <summary>
        /// Returns a ulong from up to the first eight bytes, whatever DataLength is.
        /// </summary>
        public override object Convert(byte[] rawValue) => ToUnsigned(rawValue);

        /// <summary>
        /// A negative value makes System.Convert.ToUInt64 throw an OverflowException; larger values
        /// keep only their first DataLength bytes.
        /// </summary>
        public override byte[] ConvertBack(object value) => FromUnsigned(System.Convert.ToUInt64(value), DataLength);

        public override string ValueType => $"Unsigned {DataLength * 8}";
    }

    [DataContract]
    public class SignedModbusConverter : BaseSimpleTypeConverter
    {
        public SignedModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        [DataMember]
        public int DataLength { get; private set; }

        public override object Convert(byte[] rawValue) => ConvertSigned(rawValue);

        public override byte[] ConvertBack(object value) => ConvertBackSigned(System.Convert.ToInt64(value));

        public override string ValueType => $"Signed {DataLength * 8}";

        /// <summary>
        /// The highest bit of the last byte is the sign: {0xFF, 0xFF} gives -1.
        /// </summary>
        protected long ConvertSigned(byte[] rawValue)
        {
            var bits = rawValue.Length * 8;
            var value = ToUnsigned(rawValue);
            // Shifting left moves the value's top bit into bit 63, and the arithmetic shift right
            // copies it back down. For example, {0x00, 0x80} gives 0x8000, shifted to
            // 0x8000000000000000 and back to -32768. Eight bytes need no extension, and an empty
            // array gives 0.
            return bits is > 0 and < 64 ? (long)(value << (64 - bits)) >> (64 - bits) : (long)value;
        }

        /// <summary>
        /// The 64-bit two's complement form is cut to DataLength bytes, so -1 with a length of 2
        /// becomes {0xFF, 0xFF}.
        /// </summary>
        protected byte[] ConvertBackSigned(long value) => FromUnsigned((ulong)value, DataLength);
    }

    [DataContract]
    public class FloatModbusConveter : BaseSimpleTypeConverter
    {
        [DataMember]
        public int DataLength { get; private set; } = sizeof(float);

        /// <summary>
        /// Reads the first four bytes; fewer than four makes BitConverter throw.
        /// </summary>
        public override object Convert(byte[] rawValue) => System.BitConverter.ToSingle(rawValue, 0);

        public override byte[] ConvertBack(object value) => System.BitConverter.GetBytes(System.Convert.ToSingle(value));

        public override string ValueType => $"Float {DataLength * 8}";
    }

    /// <summary>
    /// A signed integer with a fixed number of digits after the point.
    /// </summary>
    [DataContract]
    public class FixPointConverter : SignedModbusConverter
    {
        public FixPointConverter(int dataLength, int pointPosition) : base(dataLength)
        {
            PointPosition = pointPosition;
        }

        [DataMember]
        public int PointPosition { get; private set; }

        public override object Convert(byte[] rawValue) => new FixPoint(ConvertSigned(rawValue), PointPosition);

        /// <summary>
        /// Anything but a FixPoint makes the cast throw; only its Value is written back, and the
        /// point position is not.
        /// </summary>
        public override byte[] ConvertBack(object value) => ConvertBackSigned(((FixPoint)value).Value);

        public override string ValueType => $"FixPoint {DataLength * 8}";
    }
}
