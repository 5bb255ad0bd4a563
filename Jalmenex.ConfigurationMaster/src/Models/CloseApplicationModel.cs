using System;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель сообщения о нажатии на кнопку закрытия приложения
    /// </summary>
    public class CloseApplicationModel : MessageModelBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="messageId">Id сообщения</param>
        public CloseApplicationModel(Guid messageId) : base(MessageType.CloseApplication,messageId)
        {

        }
    }
}
