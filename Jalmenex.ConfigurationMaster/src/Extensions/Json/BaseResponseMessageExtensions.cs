using System;
using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Расширения базового ответного сообщения
    /// </summary>
    internal static class BaseResponseMessageExtensions
    {
        /// <summary>
        /// JSON объект базового ответного сообщения
        /// </summary>
        /// <param name="baseResponseMessage">Модель базового ответного сообщения</param>
        /// <returns>JSON объект базового ответного сообщения</returns>
        internal static JsonObject SerializeBaseResponseMessageJsonObject(this BaseResponseMessageDto baseResponseMessage)
        {
            // Field names are fixed strings that match the property names the deserializer reads
            // through nameof.
            return new JsonObject
            {
                { "MessageId", baseResponseMessage.MessageId },
                { "MessageType", (int)baseResponseMessage.MessageType },
                { "RequestId", baseResponseMessage.RequestId },
                { "IsError", baseResponseMessage.IsError },
                { "ErrorMessage", baseResponseMessage.ErrorMessage }
            };
        }

        /// <summary>
        /// Сериализовать базовое ответное сообщение
        /// </summary>
        /// <param name="baseResponseMessage">Модель базового ответного сообщения</param>
        /// <returns>JSON строка базового ответного сообщения</returns>
        internal static string SerializeBaseResponseMessage(this BaseResponseMessageDto baseResponseMessage)
        {
            return SerializeBaseResponseMessageJsonObject(baseResponseMessage).ToString();
        }

        /// <summary>
        /// Десериализовать JSON строку базового ответного сообщения
        /// </summary>
        /// <param name="content">JSON строка</param>
        /// <returns>JSON объект базового ответного сообщения</returns>
        internal static BaseResponseMessageDto DeserializeBaseResponseMessage(this string content)
        {
            // Malformed JSON throws from Parse. The literal null parses to null and falls back to
            // an empty object, so all fields take their defaults.
            var jNode = JsonNode.Parse(content) ?? new JsonObject();

            Guid messageId    = jNode.GetField(nameof(BaseResponseMessageDto.MessageId),    Guid.Empty);
            // The string is parsed a second time to read the type. A missing MessageType yields
            // ConfigureDevice, not an error.
            var  messageType  = content.GetMessageType();
            Guid requestId    = jNode.GetField(nameof(BaseResponseMessageDto.RequestId),    Guid.Empty);
            // A field of the wrong JSON type makes GetValue throw instead of falling back to the
            // default.
            bool isError      = jNode.GetField(nameof(BaseResponseMessageDto.IsError),      false);
            string errMessage = jNode.GetField(nameof(BaseResponseMessageDto.ErrorMessage), string.Empty);

            return new BaseResponseMessageDto(messageId, requestId, messageType, isError, errMessage);
        }
    }
}
