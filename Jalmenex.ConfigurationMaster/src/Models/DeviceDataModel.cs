using System;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель ответа приложения,со статусом приборо
    /// </summary>
    internal class DeviceDataModel : MessageModelBase
    {
        /// <summary>
        /// Id прибора
        /// </summary>
        public Guid DeviceId { get;}

        /// <summary>
        /// Имя прибора 
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Статус прибора
        /// </summary>
        public DeviceStatus DeviceStatus { get; }

        /// <summary>
        /// Дата последней проверки статуса
        /// </summary>
        public DateTime StatusCheckDate { get;  }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Список периодических параметров прибора
        /// </summary>
        public List<Parameter> PeriodicalParameters { get; }

        /// <summary>
        /// Unlike the Dto, the status here is the shared DeviceStatus type and parameters are
        /// Parameter objects; conversion to the wire form happens elsewhere. ErrorMessage stays
        /// settable after construction, other fields do not.
        /// </summary>
        internal DeviceDataModel(Guid messageId, Guid deviceId, string deviceName, DeviceStatus deviceStatus,
        DateTime statusCheckDate, string errorMessage, List<Parameter> periodicalParameters) : base(MessageType.DeviceData, messageId)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
            DeviceStatus = deviceStatus;
            StatusCheckDate = statusCheckDate;
            ErrorMessage = errorMessage;
            PeriodicalParameters = periodicalParameters;
        }
    }
}
