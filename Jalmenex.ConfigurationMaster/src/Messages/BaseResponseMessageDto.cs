using System;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Модель ответного сообщения
    /// </summary>
    internal class BaseResponseMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Id сообщения запроса
        /// </summary>
        internal Guid RequestId { get; }

        /// <summary>
        /// Произошла ошибка?
        /// </summary>
        internal bool IsError { get; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        internal string ErrorMessage { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="messageId">Id сообщения</param>
        /// <param name="requestId">Id сообщения запроса</param>
        /// <param name="messageType">Тип сообщения</param>
        /// <param name="isError">Произошла ошибка?</param>
        /// <param name="errorMessage">Текст ошибки</param>
        internal BaseResponseMessageDto(Guid messageId, Guid requestId, MessageTypeDto messageType, bool isError, string errorMessage) :
        base(messageId, messageType)
        {
            // RequestId links this response to its request; IsError and ErrorMessage describe the
            // request as a whole.
            RequestId = requestId;
            IsError = isError;
            ErrorMessage = errorMessage;
        }
    }
}
