using System;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель базового ответного сообщения
    /// </summary>
    internal class BaseResponseMessageModel : MessageModelBase
    {
        /// <summary>
        /// Id сообщения запроса
        /// </summary>
        public Guid RequestId { get; }

        /// <summary>
        /// Произошла ошибка?
        /// </summary>
        internal bool IsError { get; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        internal string ErrorMessage { get; }

        /// <summary>
        /// The response echoes the Id of the request it answers in RequestId, while messageId is
        /// this response's own Id.
        /// </summary>
        internal BaseResponseMessageModel(MessageType type, Guid messageId, Guid requestId, bool isError, string errorMessage) : base(type, messageId)
        {
            RequestId = requestId;
            IsError = isError;
            ErrorMessage = errorMessage;
        }
    }
}
