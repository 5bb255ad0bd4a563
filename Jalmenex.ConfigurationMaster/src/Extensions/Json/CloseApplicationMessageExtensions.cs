using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Доп. функции
    /// </summary>
    internal static class CloseApplicationMessageExtensions
    {
        /// <summary>
        /// Вернуть сообщения о закрытии приложения
        /// </summary>
        /// <param name="closeAppMessageModel">Модель сообщения закрытия приложения</param>
        /// <returns>Json строка сообщения о закрытии приложения</returns>
        internal static string SerializeCloaseApplicationMessage(this CloseApplicationMessageDto closeAppMessageModel)
        {
            // Only MessageType and MessageId are written, since this message has no other fields.
            return closeAppMessageModel.SerializeBaseMessageDto().ToString();
        }
    }
}
