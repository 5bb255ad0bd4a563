using System;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Доп. функции Json класса
    /// </summary>
    internal static class JsonNodeExtensions
    {

        /// <summary>
        /// Получить записываем ли в прибор
        /// </summary>
        /// <param name="jNode">Json объект</param>
        /// <returns>Записываем ли в прибор</returns>
        internal static bool GetWriteToDevice(this JsonNode jNode)
        {
            // A missing field means false, so by default the write goes to the interface only.
            return jNode.GetField("WriteToDevice", false);
        }

        /// <summary>
        /// Получить идентификатор сообщения
        /// </summary>
        /// <param name="messageString">JSON строка</param>
        /// <returns>GUID идентификатор сообщения</returns>
        internal static Guid GetMessageId(this string messageString)
        {
            // Each call parses the whole string again. A missing field gives Guid.Empty, and
            // invalid JSON throws.
            var session = JsonNode.Parse(messageString) ?? new JsonObject();

            var messageId = session.GetField("MessageId", Guid.Empty);
            return messageId;
        }

        /// <summary>
        /// Получить идентификатор устройства
        /// </summary>
        /// <param name="messageString">JSON строка</param>
        /// <returns>GUID идентификатор устройства</returns>
        internal static Guid GetDeviceId(this string messageString)
        {
            var session = JsonNode.Parse(messageString) ?? new JsonObject();

            var deviceId = session.GetField("DeviceId", Guid.Empty);
            return deviceId;
        }

        /// <summary>
        /// Получить поле
        /// </summary>
        /// <typeparam name="T">Тип данных</typeparam>
        /// <param name="jNode">Json объект</param>
        /// <param name="name">Имя получаемого поля</param>
        /// <param name="defaultVal">Значение по умолчанию</param>
        /// <returns>Заданный тип данных</returns>
        internal static T GetField<T>(this JsonNode jNode, string name, T defaultVal)
        {
            // Both a null node and a missing field return defaultVal.
            var fieldNode = jNode?[name];
            if (fieldNode is null)
            {
                return defaultVal;
            }

            // GetValue throws if the JSON value cannot be converted to T; the ?? only applies to
            // reference or nullable results.
            var value = fieldNode.GetValue<T>();
            return value ?? defaultVal;
        }
    }
}
