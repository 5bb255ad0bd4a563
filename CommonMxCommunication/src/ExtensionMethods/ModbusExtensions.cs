/*
 * Converts between byte arrays and 16-bit register values for Modbus. Odd-length input is first
 * padded with one trailing zero byte, so a round trip can return one more byte than it was given.
 */
using System;
using System.Linq;

namespace CommonMxCommunication.ExtensionMethods
{
    public static class ModbusExtensions
    {
        /// <summary>
        /// Swaps each byte pair. An even-length array is changed in place and returned, while an
        /// odd-length one is copied with a zero appended. Example: {1,2,3} becomes {2,1,0,3}.
        /// </summary>
        public static byte[] ModbusByteSwapping(this byte[] value)
        {
            if (value.Length % 2 != 0)
            {
                var bytes = value.ToList();
                bytes.Add(0);
                value = bytes.ToArray();
            }
            for (int i = 0; i < value.Length; i += 2)
            {
                var temp = value[i];
                value[i] = value[i + 1];
                value[i + 1] = temp;
            }

            return value;
        }

        public static ushort[] ToModbusUshorts(this byte[] value)
        {
            if (value.Length % 2 != 0)
            {
                value = value.Concat(new byte[] { 0 }).ToArray();
            }

            ushort[] result = new ushort[value.Length / 2];

            for (int ii = 0; ii < result.Length; ++ii)
            {
                // BitConverter reads in the platform's byte order; on little-endian machines,
                // bytes {0x01,0x02} become 0x0201.
                var ushortValue = BitConverter.ToUInt16(value, ii*2);
                result[ii] = ushortValue;
            }

            return result;
        }

        public static byte[] FromModbusUshorts(this ushort[] value)
        {
            byte[] result = new byte[0];
            for (int ii = 0; ii < value.Length; ++ii)
            {
                // Appends each value's two bytes in the platform's byte order, copying the whole
                // result on every step.
                result = result.Concat(BitConverter.GetBytes(value[ii])).ToArray();
            }
            return result;
        }
    }
}
