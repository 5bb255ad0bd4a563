using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Доп. функции сообщения
    /// </summary>
    internal static class MessageBaseDtoExtensions
    {
        /// <summary>
        /// Сериализовать модель сообщения в JSON объект
        /// </summary>
        /// <param name="messageBaseDto">Модель базового сообщения</param>
        /// <returns>Json объект сообщения</returns>
        internal static JsonObject SerializeBaseMessageDto(this MessageBaseDto messageBaseDto)
        {
            // Every outgoing message starts with these two keys; MessageType is sent as an int.
            var jsonObject = new JsonObject
            {
                { nameof(MessageBaseDto.MessageType),(int)messageBaseDto.MessageType },
                { nameof(MessageBaseDto.MessageId),   messageBaseDto.MessageId }
            };

            return jsonObject;
        }
    }
}
