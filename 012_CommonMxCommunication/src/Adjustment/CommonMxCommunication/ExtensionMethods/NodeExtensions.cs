/*
 * Reads a node's register address from its first modificator whose Header is 3.
 */
using System;
using System.Linq;
using Adjustment.CommonMxCommunication.Converters;
using CommonMxCommunication.Communications;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;

namespace Adjustment.CommonMxCommunication.ExtensionMethods
{
    public static class NodeExtensions
    {
        public static ushort GetRegisterAddress(this Node node)
        {
            var modification = node.Modificators.FirstOrDefault(mod => mod.Header == 3);
            // A match with no Value gives address 0.
            if (modification.Value == null) return 0x0000;
            var converter = new UnsignedModbusConverter(modification.Size);
            // Value is decoded little-endian over Size bytes; Convert.ToUInt16 throws
            // OverflowException for results above 65535.
            return Convert.ToUInt16(converter.Convert(modification.Value));
        }
    }
}
