using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ValueTypes
{
    /// <summary>
    /// Value of an enumeration parameter: the possible values and the selected one.
    /// </summary>
    [DataContract]
    public class EnumValue
    {
        public EnumValue(IList<Enum> elementPossibleValues, Enum selectedValue, int dataLength)
        {
            ElementPossibleValues = elementPossibleValues;
            SelectedValue = selectedValue;
            DataLength = dataLength;
        }

        [DataMember]
        public IList<Enum> ElementPossibleValues { get; private set; }

        [DataMember]
        public Enum SelectedValue { get; private set; }

        /// <summary>
        /// Size of the value on the device.
        /// </summary>
        [DataMember]
        public int DataLength { get; private set; }

        /// <summary>
        /// Two values are equal when they select the same entry of the same list.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EnumValue other
                   && Equals(other.SelectedValue, SelectedValue)
                   && other.ElementPossibleValues.SequenceEqual(ElementPossibleValues);
        }

        public override int GetHashCode() => SelectedValue?.GetHashCode() ?? 0;

        public override string ToString() => SelectedValue?.Title ?? string.Empty;
    }
}
