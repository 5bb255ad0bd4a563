/*
 * Repacks bytes into 16-bit Modbus registers and back, padding odd byte counts with a zero byte.
 */
using System;
using System.Linq;

namespace Adjustment.CommonMxCommunication.ExtensionMethods
{
    public static class ModbusExtensions
    {
        /// <summary>
        /// Pads to an even length and swaps each byte pair, so [1, 2, 3] becomes [2, 1, 0, 3]; an
        /// even-length input is swapped in place, which alters the caller's array.
        /// </summary>
        public static byte[] ModbusByteSwapping(this byte[] value)
        {
            if (value.Length % 2 != 0)
            {
                var res = value.ToList();
                res.Add(0);
                value = res.ToArray();
            }
            for (var i = 0; i < value.Length; i += 2)
            {
                var buffer = value[i];
                value[i] = value[i + 1];
                value[i + 1] = buffer;
            }
            return value;
        }

        /// <summary>
        /// Получение двухбайтных значений из массива байт
        /// </summary>
        /// <param name="value">Массив байт</param>
        /// <returns>Массив ushort</returns>
        public static ushort[] ToModbusUshorts(this byte[] value)
        {
            if (value.Length % 2 != 0)
            {
                // The padding goes into a new array, so the caller's array stays unchanged.
                value = value.Concat(new byte[1]).ToArray();
            }
            var ushorts = new ushort[(value.Length) / 2];
            for (int i = 0; i < ushorts.Length; i++)
            {
                // Pairs are read in machine byte order; on little-endian hosts [0x34, 0x12, 0x56]
                // gives [0x1234, 0x0056].
                var ushortValue = BitConverter.ToUInt16(value, i * 2);
                ushorts[i] = ushortValue; 
            }
            return ushorts;
        }

        public static byte[] FromModbusUshorts(this ushort[] value)
        {
            var result = new byte[0];
            for (var i = 0; i < value.Length; i++)
            {
                // Each register becomes two bytes, so the result is twice the register count; pad
                // bytes added on the way in are not removed.
                result = result.Concat(BitConverter.GetBytes(value[i])).ToArray();
            }
            return result;
        }

        private static void WordSwap(ushort[] registers)
        {
            if (registers.Length == 0 || registers.Length == 1)
            {
                return;
            }
            if (registers.Length % 2 != 0)
            {
                throw new ArgumentException("The number of registers is not a multiple of 2");
            }
            for (var i = 0; i < registers.Length; i += 2)
            {
                var buffer = registers[i];
                registers[i] = registers[i + 1];
                registers[i + 1] = buffer;
            }
        }
    }
}
