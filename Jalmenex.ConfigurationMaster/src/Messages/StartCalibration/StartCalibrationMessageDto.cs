using System;
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
/// <summary>
/// Модель входящего сообщения о требовании начать калибровку
/// </summary>

namespace Jalmenex.ConfigurationMaster.Messages.StartCalibration
{
    /// <summary>
    /// Uses the same payload as a parameter write, with device, parameters and WriteToDevice, but
    /// is tagged as StartCalibration.
    /// </summary>
    internal class StartCalibrationMessageDto : WriteParametersMessageBaseDto
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="parameters">Список параметров</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="writeToDevice">Флаг действия, запись в прибор(true) или запись в интерфейс(false)</param>
        internal StartCalibrationMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters,
        Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId, MessageTypeDto.StartCalibration,
        writeToDevice)
        {
        }
    }
}
