using System;
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Models;

namespace Jalmenex.ConfigurationMaster.Messages.DeviceStatus
{
    /// <summary>
    /// Модель входящего сообщения статусв прибора
    /// </summary>
    internal class DeviceDataMessageDto : MessageBaseDto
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
        public DeviceStatusDto DeviceStatus { get; }

        /// <summary>
        /// Дата последней проверки статуса
        /// </summary>
        public DateTime StatusCheckDate { get;  }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string? ErrorMessage { get; set; }

        /// <summary>
        /// Список периодических параметров прибора
        /// </summary>
        public List<ParameterMessageDto> PeriodicalParameters { get; set; }


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="deviceName">Имя прибора</param>
        /// <param name="deviceStatus">Статус прибора</param>
        /// <param name="statusCheckDate">Дата последней проверки статуса</param>
        /// <param name="errorMessage">Текст ошибки</param>
        /// <param name="periodicalParameters">Список периодических параметров прибора</param>
        internal DeviceDataMessageDto(Guid messageId, Guid deviceId, string deviceName, DeviceStatusDto deviceStatus,
        DateTime statusCheckDate, string? errorMessage, List<ParameterMessageDto> periodicalParameters) : base(messageId, MessageTypeDto.DeviceData)
        {
            // DeviceStatus is written to JSON as its integer value, so changing enum numbers
            // breaks the receiver.
            DeviceId = deviceId;
            DeviceName = deviceName;
            DeviceStatus = deviceStatus;
            StatusCheckDate = statusCheckDate;
            // ErrorMessage may be null, and it is then written as JSON null.
            ErrorMessage = errorMessage;
            // Only periodical parameters are included, each serialized like a ConfigureDevice
            // parameter.
            PeriodicalParameters = periodicalParameters;
        }
    }
}
