/*
 * Conversion helpers for protocol data. ArraysHelpers maps raw bytes onto a marshalled struct and
 * parses hex text into bytes. ProtocolDefaultValues supplies a zero-like value per protocol value
 * type, with a fixed base date for both date types.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Helpers
{
    public static class ArraysHelpers
    {
        /// <summary>
        /// Convert a byte array to an object of type T
        /// </summary>
        public static T ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            // The array is pinned so it cannot move while PtrToStructure copies from its address.
            // The bytes must cover the marshalled size of T.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            var stuff = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return stuff;
        }

        /// <summary>
        /// Конвертация 16-ричной строки в массив байт
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            // Each even index starts a two-digit pair, so "0A1F" gives {0x0A, 0x1F}. An odd length
            // makes Substring throw at the last pair.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }

    public static class ProtocolDefaultValues
    {
        /// <summary>
        /// Эталонная дата для протокола
        /// </summary>
        public static readonly DateTime BaseProtocolDate = new DateTime(2000, 1, 1);

        /// <summary>
        /// Метод получения дефолтного значения для указанного типа значений
        /// </summary>
        /// <param name="type">Тип значений</param>
        /// <param name="converter">Конвертер обьекта</param>
        public static object GetDefaultValue(ValueTypes type, IModbusValueConverter converter)
        {
            switch (type)
            {
                case ValueTypes.Float:
                    return 0.0m;

                case ValueTypes.Signed:
                    return 0L;

                case ValueTypes.FixPointFloat:
                    // The converter must be a FixPointConverter, or the cast throws
                    // InvalidCastException. Its point position is carried into the zero value.
                    return new Configurer.CommonObjects.ValueTypes.FixPoint(0L, ((Converters.FixPointConverter) converter).PointPosition);

                case ValueTypes.Unsigned:
                case ValueTypes.Stream:
                    return 0UL;

                case ValueTypes.DateTime:
                case ValueTypes.Date:
                    return BaseProtocolDate;

                case ValueTypes.Time:
                    return new TimeSpan();

                case ValueTypes.String:
                    return string.Empty;

                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
