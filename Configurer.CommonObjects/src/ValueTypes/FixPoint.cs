/*
 * Holds a fixed-point number as an integer plus its count of fractional digits, and turns it into
 * a decimal for both ordering and printing.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ValueTypes
{
    /// <summary>
    /// Fixed-point number: an integer and the count of its digits after the point.
    /// </summary>
    [DataContract]
    public struct FixPoint : IComparable
    {
        public FixPoint(long value, int pointPosition)
        {
            Value = value;
            PointPosition = pointPosition;
        }

        [DataMember]
        public long Value { get; private set; }

        [DataMember]
        public int PointPosition { get; private set; }

        /// <summary>
        /// Divides by ten to the power of the point position, so Value 1234 with PointPosition 2
        /// gives 12.34.
        /// </summary>
        public decimal ToDecimal() => Value / (decimal)Math.Pow(10, PointPosition);

        public int CompareTo(object obj) => obj is FixPoint other ? ToDecimal().CompareTo(other.ToDecimal()) : 1;

        public override string ToString() => ToDecimal().ToString(CultureInfo.InvariantCulture);
    }
}
