using System;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Модель входящего сообщения окна приложения
    /// </summary>
    internal class ConfigurationMasterPositionMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Смещение относительно верхнего края экрана
        /// </summary>
        public int Top { get; }

        /// <summary>
        /// Смещение относительно левого края экрана 
        /// </summary>
        public int Left { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="top">Смещение относительно верхнего края экрана</param>
        /// <param name="left">Смещение относительно левого края экрана</param>
        /// <param name="messageId">Id сообщения</param>
        internal ConfigurationMasterPositionMessageDto(int top, int left, Guid messageId) : base(messageId, MessageTypeDto.Position)
        {
            // Offsets are copied unchanged and written to JSON as plain integers.
            Top = top;
            Left = left;
        }
    }
}
