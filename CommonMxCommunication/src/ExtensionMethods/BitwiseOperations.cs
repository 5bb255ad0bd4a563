/*
 * Extracts bit fields from byte, short and int values by masking. ValueFromRange keeps bits from
 * lowest up to, but not including, highest in their original positions, without shifting them
 * down.
 */
using System;

namespace CommonMxCommunication.ExtensionMethods
{
    public static class BitwiseOperations
    {
        /// <summary>
        /// Masks the low numberOfBits bits; with 8 the mask is 255 and the whole byte is returned.
        /// Example: 0xB6 with 3 bits gives 0b110, which is 6.
        /// </summary>
        public static byte GetLowestNbits(this byte value, int numberOfBits)
        {
            if (numberOfBits > 8)
                throw new ArgumentOutOfRangeException("numberOfBits");

            return (byte)(value & ((1 << numberOfBits) - 1));
        }

        /// <summary>
        /// Builds a mask with bits lowest through highest-1 set and ANDs it with the value in
        /// place. Example: 0xB6 with lowest 2 and highest 5 uses mask 0x1C and gives 0x14, which is
        /// 20, not the shifted 5.
        /// </summary>
        public static int ValueFromRange(this byte value, byte lowest, byte highest)
        {
            if (lowest > 8 || highest > 8 || lowest >= highest) throw new ArgumentOutOfRangeException();

            var mask = 0;
            for (byte index = lowest; index < highest; index++)
            {
                mask |= 1 << index;
            }
            return mask & value;
        }
        /// <summary>
        /// Works like the byte form over 32 bits. With highest 32 the mask includes bit 31, which
        /// makes the mask negative, and the result is negative when that bit of the value is set.
        /// </summary>
        public static int ValueFromRange(this int value, byte lowest, byte highest)
        {
            if (lowest > 32 || highest > 32 || lowest >= highest) throw new ArgumentOutOfRangeException();

            var mask = 0;
            for (byte index = lowest; index < highest; index++)
            {
                mask |= 1 << index;
            }
            return mask & value;
        }
        /// <summary>
        /// The short is widened to int with its sign, but the mask never goes past bit 15, so the
        /// result stays within 0 to 65535.
        /// </summary>
        public static int ValueFromRange(this short value, byte lowest, byte highest)
        {
            if (lowest > 16 || highest > 16 || lowest >= highest) throw new ArgumentOutOfRangeException();

            var mask = 0;
            for (byte index = lowest; index < highest; index++)
            {
                mask |= 1 << index;
            }
            return mask & value;
        }
    }
}
