using System;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Messages.WriteParametersResult
{
    /// <summary>
    /// Модель входящего сообщения результатов записи параметров
    /// </summary>
    internal class WriteParametersResultMessageDto : BaseResponseMessageDto
    {
        /// <summary>
        /// Список результатов записи параметров
        /// </summary>
        public List<WriteParameterValueResultMessageDto> WriteValueResults { get; }

        /// <summary>
        /// Id прибора
        /// </summary>
        public Guid DeviceId { get; }
        
        /// <summary>
        /// Имя прибора
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="writeValueResults">Список результатов записи параметров</param>
        /// <param name="isError">Произошла ошибка?</param>
        /// <param name="errorMessage">Текст ошибки</param>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="deviceName">Имя прибора</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="requestId">Id сообщения запроса</param>
        internal WriteParametersResultMessageDto(List<WriteParameterValueResultMessageDto> writeValueResults,
            bool isError, string errorMessage, Guid deviceId, string deviceName, Guid messageId, Guid requestId) :
            base(messageId, requestId, MessageTypeDto.WriteParametersResult, isError, errorMessage)
        {
            // Overall IsError and ErrorMessage go to the base; each entry in WriteValueResults has
            // its own IsError.
            WriteValueResults = writeValueResults;
            DeviceId = deviceId;
            DeviceName = deviceName;
        }
    }
}
