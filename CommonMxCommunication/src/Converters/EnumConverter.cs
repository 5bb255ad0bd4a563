using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Configurer.CommonObjects.ValueTypes;
using ValueEnum = Configurer.CommonObjects.ValueTypes.Enum;

namespace CommonMxCommunication.Converters
{
    /// <summary>
    /// An enumeration: the raw number selects one of the parameter's possible values.
    /// </summary>
    [DataContract]
    public class EnumConverter : UnsignedModbusConverter
    {
        public EnumConverter(int dataLength, List<string> strings, long minimumValue, long maximumValue) : base(dataLength)
        {
            Strings = strings;
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
        }

        [DataMember]
        public List<string> Strings { get; private set; }

        [DataMember]
        public long MinimumValue { get; private set; }

        [DataMember]
        public long MaximumValue { get; private set; }

        /// <summary>
        /// Keeps the possible values of the prior value and selects the one with the number read;
        /// a number none of them has is selected under its own text.
        /// </summary>
        public override object Update(byte[] rawValue, object oldValue)
        {
            if (oldValue is not EnumValue enumValue)
            {
                return Convert(rawValue);
            }

            var number = (int)ToUnsigned(rawValue);
            var selected = enumValue.ElementPossibleValues.FirstOrDefault(v => v.Value == number)
                           ?? new ValueEnum(number, number.ToString());
            return new EnumValue(enumValue.ElementPossibleValues, selected, enumValue.DataLength);
        }

        public override byte[] ConvertBack(object value) =>
            base.ConvertBack(value is EnumValue enumValue ? enumValue.SelectedValue.Value : value);

        public override string ValueType => "Enum";
    }
}
