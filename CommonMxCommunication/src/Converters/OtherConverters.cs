using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Converters
{
    /// <summary>
    /// Text in code page 1251 of at most the data length; trailing zero bytes end it.
    /// </summary>
    [DataContract]
    public class StringConverter : BaseSimpleTypeConverter
    {
        static StringConverter() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        public StringConverter(int dataLength, IEnumerable<int> locales)
        {
            DataLength = dataLength;
            Locales = locales;
        }

        [DataMember]
        public int DataLength { get; private set; }

        /// <summary>
        /// Languages the device has this text in.
        /// </summary>
        [DataMember]
        public IEnumerable<int> Locales { get; private set; }

        public override object Convert(byte[] rawValue) => Encoding.GetEncoding(1251).GetString(rawValue).Replace("\0", string.Empty).TrimEnd();

        public override byte[] ConvertBack(object value)
        {
            var bytes = new byte[DataLength];
            var text = Encoding.GetEncoding(1251).GetBytes(value?.ToString() ?? string.Empty);
            Array.Copy(text, bytes, Math.Min(text.Length, DataLength));
            return bytes;
        }

        public override string ValueType => "String";
    }

    /// <summary>
    /// Date and time as whole seconds since the protocol's base date.
    /// </summary>
    [DataContract]
    public class DateTimeConveter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue) => ProtocolDefaultValues.BaseProtocolDate.AddSeconds(ToUnsigned(rawValue));

        public override byte[] ConvertBack(object value) =>
            FromUnsigned((ulong)((DateTime)value - ProtocolDefaultValues.BaseProtocolDate).TotalSeconds, sizeof(uint));

        public override string ValueType => "DateTime";
    }

    /// <summary>
    /// A date, stored as the date-time of its midnight.
    /// </summary>
    [DataContract]
    public class DateConveter : DateTimeConveter
    {
        public override object Convert(byte[] rawValue) => ((DateTime)base.Convert(rawValue)).Date;

        public override byte[] ConvertBack(object value) => base.ConvertBack(((DateTime)value).Date);

        public override string ValueType => "Date";
    }

    /// <summary>
    /// A duration in whole seconds.
    /// </summary>
    [DataContract]
    public class TimeConverter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue) => TimeSpan.FromSeconds(ToUnsigned(rawValue));

        public override byte[] ConvertBack(object value) => FromUnsigned((ulong)((TimeSpan)value).TotalSeconds, sizeof(uint));

        public override string ValueType => "Time";
    }

    /// <summary>
    /// Raw bytes of up to eight, read as one unsigned number.
    /// </summary>
    [DataContract]
    public class StreamConveter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue) => ToUnsigned(rawValue);

        public override byte[] ConvertBack(object value) => FromUnsigned(System.Convert.ToUInt64(value), sizeof(ulong));

        public override string ValueType => "Stream";
    }

    /// <summary>
    /// An IPv4 address; the last byte is its first part.
    /// </summary>
    [DataContract]
    public class IpAddressConverter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue) => new IPAddress(rawValue.Take(4).Reverse().ToArray()).ToString();

        public override byte[] ConvertBack(object value) => IPAddress.Parse(value.ToString()).GetAddressBytes().Reverse().ToArray();

        public override string ValueType => "IpAddress";
    }

    /// <summary>
    /// A value whose listed raw numbers are error codes: they convert to their texts, any other
    /// number to a value of the inner converter.
    /// </summary>
    [DataContract]
    public class DecimalWithErrorCodeConveter<T> : BaseSimpleTypeConverter where T : IModbusValueConverter
    {
        public DecimalWithErrorCodeConveter(T converter, int dataLength, Dictionary<int, string> strings)
        {
            Converter = converter;
            DataLength = dataLength;
            Strings = strings;
        }

        [DataMember]
        public T Converter { get; private set; }

        [DataMember]
        public int DataLength { get; private set; }

        [DataMember]
        public Dictionary<int, string> Strings { get; private set; }

        public override object Convert(byte[] rawValue) =>
            Strings.TryGetValue((int)ToUnsigned(rawValue), out var text) ? text : Converter.Convert(rawValue);

        public override byte[] ConvertBack(object value)
        {
            var code = Strings.FirstOrDefault(s => Equals(s.Value, value));
            return code.Value != null ? FromUnsigned((uint)code.Key, DataLength) : Converter.ConvertBack(value);
        }

        public override string ValueType => Converter.ValueType;
    }
}
