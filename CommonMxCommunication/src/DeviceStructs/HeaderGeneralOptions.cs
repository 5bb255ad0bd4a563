using System.Runtime.InteropServices;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// Data from 13 byte to 56 byte storage container.
    /// </summary>
    public struct HeaderGeneralOptions
    {
        private const int MaxContainerNameSize = 32;
        /// <summary>
        /// Container id.
        /// </summary>
        public uint Id { get; set; }
        /// <summary>
        /// Header fields in the order they appear in the container.
        /// </summary>
        public uint ContainerPriority { get; set; }
        /// <summary>
        /// Container period (mS*10).
        /// </summary>
        public uint ContainerPeriod { get; set; }
        /// <summary>
        /// Fixed at 32 bytes when marshalled, the same value as MaxContainerNameSize.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ContainerName;

        public short WatchdogTime { get; set; }
    }
}
