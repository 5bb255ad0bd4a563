using System;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Модель входящего сообщения о закрытии приложения
    /// </summary>
    internal class CloseApplicationMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="messageId">Id сообщения</param>
        internal CloseApplicationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.CloseApplication)
        {

        }
    }
}
