/*
 * Derives the value count and storage size of an enum-typed property from its ValueSize read as a
 * bit count; both methods throw ArgumentException for any other ValueType.
 */
using System;
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.ExtensionMethods
{
    public static class NodePropertyExtensions
    {
        public static long EnumSize(this NodeProperty property)
        {
            if (property.ValueType != ValueTypes.Enum)
            {
                throw new ArgumentException(string.Format("{0} of {1} in {2}", typeof(NodeProperty), property.ValueType,
                    nameof(EnumSize)));
            }
            // Gives the number of values the bit width can encode: ValueSize 3 gives 8.
            return (long) Math.Pow(2.0, property.ValueSize);
        }

        public static int EnumLength(this NodeProperty property)
        {
            if (property.ValueType != ValueTypes.Enum)
            {
                throw new ArgumentException(string.Format("{0} of {1} in {2}", typeof(NodeProperty), property.ValueType,
                    nameof(EnumLength)));
            }
            // Gives the bytes needed, rounded up: ValueSize 9 gives (9 + 7) / 8 = 2, and ValueSize
            // 8 gives 1.
            return (int) ((property.ValueSize + 7L) / 8);
        }
    }
}
