using System;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Messages.WriteParameters
{
    /// <summary>
    /// Базовая модель входящего сообщения записи параметров 
    /// </summary>
    internal class WriteParametersMessageBaseDto : MessageBaseDto
    {
        /// <summary>
        /// Id прибора 
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Список параметров
        /// </summary>
        public List<WriteParameterMessageDto> Parameters { get; }

        /// <summary>
        /// Флаг действия, запись в прибор(true) или запись в интерфейс(false)
        /// </summary>
        public bool WriteToDevice { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="parameters">Список параметров</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="messageTypeDto">Тип сообщения</param>
        /// <param name="writeToDevice">Флаг действия, запись в прибор(true) или запись в интерфейс(false)</param>
        protected WriteParametersMessageBaseDto(Guid deviceId, List<WriteParameterMessageDto> parameters, Guid messageId, MessageTypeDto messageTypeDto, bool writeToDevice) : base(messageId, messageTypeDto)
        {
            // The list is stored by reference and may be empty. WriteToDevice true means write to
            // the device, false means write only to the interface.
            DeviceId = deviceId;
            Parameters = parameters;
            WriteToDevice = writeToDevice;
        }
    }
}
