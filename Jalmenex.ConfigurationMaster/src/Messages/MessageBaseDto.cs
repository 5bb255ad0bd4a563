using System;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Базовая модель входящий и исходящих сообщений
    /// </summary>
    internal abstract class MessageBaseDto
    {
        /// <summary>
        /// Id сообщения
        /// </summary>
        internal Guid MessageId { get; set; }

        /// <summary>
        /// Тип сообщения
        /// </summary>
        internal MessageTypeDto MessageType { get; }

        /// <summary>
        /// MessageId stays settable so it can be reassigned after construction; MessageType cannot
        /// change.
        /// </summary>
        protected MessageBaseDto(Guid messageId, MessageTypeDto messageType)
        {
            MessageId = messageId;
            MessageType = messageType;
        }
    }
}
