/*
 * Builds the JSON string for a device status message. Periodic parameters are serialized through
 * the value resolvers into an array. The base object with type and id then gets the device id,
 * name, numeric status, check date, error text and that array.
 */
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.DeviceStatus;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Функции расширения данных о приборе
    /// </summary>
    internal static class DeviceStatusMessageExtensions
    {
        /// <summary>
        /// Сериализовать модель сообщения в JSON строку
        /// </summary>
        /// <param name="deviceStatusMessageDto">Модель сообщения статуса конфигурации устройства</param>
        /// <param name="parameterValueResolvers">Интерфейс для реализации паттерна "Посетитель"</param>
        /// <returns>Json строка сообщени статуса конфигурации устройства</returns>
        internal static string SerializeDeviceStatusMessage(this DeviceDataMessageDto deviceStatusMessageDto, 
            IEnumerable<IValueMessageResolver> parameterValueResolvers)
        {
            // An empty parameter list gives an empty array, while a null list throws in the
            // foreach below.
            JsonArray parameters = new();

            foreach (var periodicalParam in deviceStatusMessageDto.PeriodicalParameters)
            {
                var paramJsonObject = periodicalParam.SerializeParameterMessageDto(parameterValueResolvers);
                parameters.Add(paramJsonObject);
            }

            var jsonObject = deviceStatusMessageDto.SerializeBaseMessageDto();
            jsonObject.Add(nameof(deviceStatusMessageDto.DeviceId),             deviceStatusMessageDto.DeviceId);
            jsonObject.Add(nameof(deviceStatusMessageDto.DeviceName),           deviceStatusMessageDto.DeviceName);
            // The cast writes the status as its number, so a member with value 2 goes out as 2,
            // not as its name.
            jsonObject.Add(nameof(deviceStatusMessageDto.DeviceStatus),         (int)deviceStatusMessageDto.DeviceStatus);
            // System.Text.Json writes a DateTime as an ISO 8601 string.
            jsonObject.Add(nameof(deviceStatusMessageDto.StatusCheckDate),      deviceStatusMessageDto.StatusCheckDate);
            // ErrorMessage is nullable, and null becomes JSON null.
            jsonObject.Add(nameof(deviceStatusMessageDto.ErrorMessage),         deviceStatusMessageDto.ErrorMessage);
            // The array is built first but added last, so it is the final key in the output.
            jsonObject.Add(nameof(deviceStatusMessageDto.PeriodicalParameters), parameters);

            return jsonObject.ToString();
        }
    }
}
