using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Json.Nodes;


namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Доп. функции типа сообщения
    /// </summary>
    internal static class MessageTypeExtensions
    {
        /// <summary>
        /// Получить тип сообщения
        /// </summary>
        /// <param name="data">Json строка сообщения</param>
        /// <returns>Тип сообщения</returns>
        internal static MessageTypeDto GetMessageType(this string data)
        {
            JsonNode jNode = JsonNode.Parse(data) ?? new JsonObject();

            // A missing MessageType, or one holding JSON null, falls back to ConfigureDevice. A
            // non-integer value throws, and an unknown integer is cast through without any check.
            MessageTypeDto definedMessageType = jNode[nameof(MessageBaseDto.MessageType)]?.GetValue<int>() is { } jsonMessageType ? (MessageTypeDto)jsonMessageType : MessageTypeDto.ConfigureDevice;
            return definedMessageType;
        }
    }
}
