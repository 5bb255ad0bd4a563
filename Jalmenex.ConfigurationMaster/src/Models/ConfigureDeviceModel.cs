using System;
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель сообщения запроса параметров прибора
    /// </summary>
    public class ConfigureDeviceModel : MessageModelBase
    {

        /// <summary>
        /// Данные о текущем приборе
        /// </summary>
        public Device Device { get; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="device">Данные о текущем приборе</param>
        /// <param name="messageId">Id сообщения</param>
        public ConfigureDeviceModel(Device device, Guid messageId) : base(MessageType.ConfigureDevice, messageId)
        {
            // The device object is stored by reference, so later changes to it are visible through
            // this message.
            Device = device;
        }
    }
}
