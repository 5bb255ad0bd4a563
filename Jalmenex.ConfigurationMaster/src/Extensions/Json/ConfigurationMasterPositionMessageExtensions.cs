using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    /// <summary>
    /// Доп. функции сообщения позиции приложения
    /// </summary>
    internal static class ConfigurationMasterPositionMessageExtensions
    {
        /// <summary>
        /// Вернуть сообщение позиции
        /// </summary>
        /// <param name="positionMessageModel">Модель позиции приложения</param>
        /// <returns>Json строка сообщения позиции приложения</returns>
        internal static string SerializePositionMessage(this ConfigurationMasterPositionMessageDto positionMessageModel)
        {
            var jsonObject = positionMessageModel.SerializeBaseMessageDto();

            // Add throws if the key already exists in the object; Top and Left do not clash with
            // the base keys.
            jsonObject.Add(nameof(positionMessageModel.Top),  positionMessageModel.Top);
            jsonObject.Add(nameof(positionMessageModel.Left), positionMessageModel.Left);

            return jsonObject.ToString();
        }
    }
}
