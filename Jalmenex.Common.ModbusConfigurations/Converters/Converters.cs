/*
 * Describes the value type that a Modbus parameter's registers hold, and each class gives a
 * display name through ValueType. The fixed-length types keep their byte count behind
 * GetDataLength. The signed and unsigned types take an optional length, and the address and stream
 * types carry no length at all. The text type also keeps a code-page number.
 */
namespace Jalmenex.Common.ModbusConfigurations.Converters
{
    /// <summary>
    /// The value type a parameter's registers hold.
    /// </summary>
    public interface IModbusValueConverter
    {
        /// <summary>
        /// Name of the value type with its size, such as "Unsigned 16".
        /// </summary>
        string ValueType { get; }
    }

    public abstract class BaseSimpleTypeConverter : IModbusValueConverter
    {
        public abstract string ValueType { get; }
    }

    /// <summary>
    /// A value of a fixed number of bytes.
    /// </summary>
    public abstract class FixedLengthConverter : BaseSimpleTypeConverter
    {
        /// <summary>
        /// Set once in the constructor and exposed through GetDataLength rather than as a property.
        /// </summary>
        private readonly int _dataLength;

        protected FixedLengthConverter(int dataLength)
        {
            _dataLength = dataLength;
        }

        public int GetDataLength() => _dataLength;
    }

    public class SignedModbusConverter : BaseSimpleTypeConverter
    {
        public SignedModbusConverter(int? dataLength)
        {
            DataLength = dataLength;
        }

        public int? DataLength { get; }

        /// <summary>
        /// Bytes become bits, so a length of 2 gives "Signed 16". A null length leaves the number
        /// out and gives "Signed " with a trailing space.
        /// </summary>
        public override string ValueType => $"Signed {DataLength * 8}";
    }

    public class UnsignedModbusConverter : BaseSimpleTypeConverter
    {
        public UnsignedModbusConverter(int? dataLength)
        {
            DataLength = dataLength;
        }

        public int? DataLength { get; }

        /// <summary>
        /// The same rule as the signed type applies: 4 bytes read as "Unsigned 32".
        /// </summary>
        public override string ValueType => $"Unsigned {DataLength * 8}";
    }

    public class FloatModbusConveter : FixedLengthConverter
    {
        /// <summary>
        /// Four bytes by default, which reads as "Float 32"; a length of 8 gives "Float 64".
        /// </summary>
        public FloatModbusConveter(int dataLength = 4) : base(dataLength)
        {
        }

        public override string ValueType => $"Float {GetDataLength() * 8}";
    }

    public class EnumConverter : FixedLengthConverter
    {
        public EnumConverter(int dataLength) : base(dataLength)
        {
        }

        public override string ValueType => "Enum";
    }

    public class FixPointConverter : FixedLengthConverter
    {
        public FixPointConverter(int dataLength) : base(dataLength)
        {
        }

        public override string ValueType => "FixPoint";
    }

    /// <summary>
    /// A text of at most the data length in bytes, in the character table (code page) given.
    /// </summary>
    public class StringConverter : FixedLengthConverter
    {
        private readonly int _table;

        public StringConverter(int dataLength, int table) : base(dataLength)
        {
            _table = table;
        }

        /// <summary>
        /// The code-page number as given; this class does no text conversion itself.
        /// </summary>
        public int GetTable() => _table;

        public override string ValueType => "String";
    }

    public class IpAddressConverter : BaseSimpleTypeConverter
    {
        public override string ValueType => "IpAddress";
    }

    public class StreamConveter : BaseSimpleTypeConverter
    {
        public override string ValueType => "Stream";
    }
}
