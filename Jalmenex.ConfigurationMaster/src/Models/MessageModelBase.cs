using System;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Базовая модель сообщения
    /// </summary>
    public class MessageModelBase
    {

        /// <summary>
        /// Тип сообщения
        /// </summary>
        public MessageType MessageType { get; }

        /// <summary>
        /// Id сообщения
        /// </summary>
        public Guid MessageId { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип сообщения</param>
        /// <param name="messageId">Id сообщения</param>
        protected MessageModelBase(MessageType type, Guid messageId)
        {
            // Both values are fixed at construction; each derived model passes its own
            // MessageType, so the type always matches the class.
            MessageType = type;
            MessageId = messageId;
        }
    }
}
