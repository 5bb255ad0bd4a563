using System;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель сообщения ответа приложения результатов записи параметров
    /// </summary>
    internal class WriteParametersResult : BaseResponseMessageModel
    {
        /// <summary>
        /// Список результатов записи параметров
        /// </summary>
        internal List<WriteParameterValueResult> WriteValueResults { get; }
        
        /// <summary>
        /// Id прибора
        /// </summary>
        internal Guid DeviceId { get; }

        /// <summary>
        /// Имя прибора
        /// </summary>
        internal string DeviceName { get; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="writeValueResult">Список результатов записи параметров</param>
        /// <param name="isError">Произошла ошибка?</param>
        /// <param name="errorMessage">Текст ошибки</param>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="deviceName">Имя прибора</param>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="requestId">Id сообщения запроса</param>
        internal WriteParametersResult(List<WriteParameterValueResult> writeValueResult, bool isError,
        string errorMessage, Guid deviceId, string deviceName, Guid messageId, Guid requestId) :
        base(MessageType.WriteParametersResult, messageId , requestId, isError, errorMessage)
        {
            // The list is kept by reference. IsError and ErrorMessage on the base describe the
            // whole write, while each item in WriteValueResults carries its own per-parameter
            // error.
            WriteValueResults = writeValueResult;
            DeviceId = deviceId;
            DeviceName = deviceName;
        }
    }
}
