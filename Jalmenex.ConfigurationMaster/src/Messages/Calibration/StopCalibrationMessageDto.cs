using System;
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;

namespace Jalmenex.ConfigurationMaster.Messages.Calibration
{
    /// <summary>
    /// Модель входящего сообщения о требовании остановить калибровку
    /// </summary>
    internal class StopCalibrationMessageDto : WriteParametersMessageBaseDto
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="parameters">Список параметров</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="writeToDevice">Флаг действия, запись в прибор(true) или запись в интерфейс(false)</param>
        internal StopCalibrationMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters,
        Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageTypeDto.StopCalibration,
        writeToDevice)
        {
        }
    }
}
