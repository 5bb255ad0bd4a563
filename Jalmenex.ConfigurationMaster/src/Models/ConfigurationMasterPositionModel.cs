using System;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Сообщение позиции окна приложения
    /// </summary>
    public class ConfigurationMasterPositionModel : MessageModelBase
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
        public ConfigurationMasterPositionModel(int top, int left, Guid messageId) : base(MessageType.Position, messageId)
        {
            // Top and Left are screen offsets in pixels as given; no range check is made, so
            // negative or off-screen values pass through unchanged.
            Top = top;
            Left = left;
        }
    }
}
