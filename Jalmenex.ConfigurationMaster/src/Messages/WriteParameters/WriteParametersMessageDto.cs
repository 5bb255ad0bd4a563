using System;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Messages.WriteParameters
{
    /// <summary>
    /// Модель входящего сообщения записи параметров
    /// </summary>
    internal class WriteParametersMessageDto : WriteParametersMessageBaseDto
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="parameters">Список параметров</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="writeToDevice">Флаг действия, запись в прибор(true) или запись в интерфейс(false)</param>
        public WriteParametersMessageDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId, bool writeToDevice) : base(deviceId, parameters, messageId,MessageTypeDto.WriteParameters, writeToDevice)
        {
        }
    }
}
