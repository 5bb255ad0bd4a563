/*
 * Turns a device configuration message into a JSON string. Each parameter is serialized through
 * the supplied value resolvers into an array. That array is attached to the base object holding
 * the message type and id, followed by the device fields.
 */
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Функции расширения сообщения конфигурации прибора
    /// </summary>
    internal static class ConfigureDeviceMessageExtensions
    {

        /// <summary>
        /// Сериализовать сообщения в JSON строку
        /// </summary>
        /// <param name="parameterValueResolvers">Интерфейс для реализации паттерна "Посетитель"</param>
        /// <param name="configureDeviceMessageDto">Модель данных конфигурации устройства</param>
        /// <returns>Json строка сообщения</returns>
        internal static string SerializeConfigureDeviceMessageDto(this ConfigureDeviceMessageDto configureDeviceMessageDto, IEnumerable<IValueMessageResolver> parameterValueResolvers)
        {
            // Parameters are collected first so the array is complete before it is attached. An
            // empty list yields an empty array, while a null list throws in the foreach.
            JsonArray parameters = new ();

            foreach (var parameterMessage in configureDeviceMessageDto.Parameters)
            {
                // The resolvers are passed through unchanged, and each parameter produces its own
                // node; a node that already has a parent cannot be added to the array.
                var paramJsonObject = parameterMessage.SerializeParameterMessageDto(parameterValueResolvers);
                parameters.Add(paramJsonObject);
            }

            // Starts from a new object holding MessageType (as an int) and MessageId. Keys keep
            // insertion order, and Add throws on a name already present, so none of the names
            // below may repeat those two.
            var jsonObject = configureDeviceMessageDto.SerializeBaseMessageDto();
            jsonObject.Add(nameof(configureDeviceMessageDto.Parameters),           parameters);
            jsonObject.Add(nameof(configureDeviceMessageDto.DeviceAddress),        configureDeviceMessageDto.DeviceAddress);
            jsonObject.Add(nameof(configureDeviceMessageDto.DeviceName),           configureDeviceMessageDto.DeviceName);
            jsonObject.Add(nameof(configureDeviceMessageDto.ConfigurationFilePath),configureDeviceMessageDto.ConfigurationFilePath);
            // UserDeviceName may be null, which is written as JSON null.
            jsonObject.Add(nameof(configureDeviceMessageDto.UserDeviceName),       configureDeviceMessageDto.UserDeviceName);
            jsonObject.Add(nameof(configureDeviceMessageDto.DeviceNumber),         configureDeviceMessageDto.DeviceNumber);
            jsonObject.Add(nameof(configureDeviceMessageDto.DeviceId),             configureDeviceMessageDto.DeviceId);

            return jsonObject.ToString();
        }
    }
}
