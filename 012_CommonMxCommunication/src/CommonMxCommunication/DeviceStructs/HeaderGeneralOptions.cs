using System.Runtime.InteropServices;

namespace CommonMxCommunication.DeviceStructs {
    /// <summary>
    /// The byte array is marshalled as a fixed 32-byte inline field, so ContainerName must be
    /// exactly that size.
    /// </summary>
    public struct HeaderGeneralOptions
    {
        private const int MaxContainerNameSize = 32;

        /// <summary> ID контейнера </summary>
        public uint Id;
        
        /// <summary> Приоритет переменных в контейнере при обмене по локальной сети устройства </summary>
        public uint ContainerPriority;
        
        /// <summary> Задержка между опросами контейнера в мс (п. 1.3 Протокола Interfeis) </summary>
        public uint ContainerPeriod;
        /// <summary> Имя контейнера </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxContainerNameSize)]
        public byte[] ContainerName;
        /// <summary> Watchdog в сек (если равен -1, то watchdog не используется)</summary>
        public short WatchdogTime;
    }
}
