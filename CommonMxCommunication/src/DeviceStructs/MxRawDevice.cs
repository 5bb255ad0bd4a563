using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// Класс предоставляет информацию об устройстве, приближен к представлению структуры памяти
    /// </summary>
    public class MxRawDevice
    {
        /// <summary>
        /// Контейнер настроек МЭ
        /// </summary>
        public IEnumerable<byte> StorageContainer { get; }

        /// <summary>
        /// Контейнер программы МЭ с вычислительным интерфейсом Codesys
        /// </summary>
        public IEnumerable<byte> DeviceProgram { get; }

        /// <summary>
        /// Перечисление хранимых контейнеров
        /// </summary>
        public IEnumerable<int> ContainersIds { get; }
        
        /// <summary>
        /// The arrays are stored as given and exposed as sequences, so changes by the caller show
        /// through.
        /// </summary>
        public MxRawDevice(byte[] deviceProgram, byte[] storageContainer, IEnumerable<int> containersIds)
        {
            DeviceProgram = deviceProgram;
            StorageContainer = storageContainer;
            ContainersIds = containersIds;
        }
    }
}
