namespace Calibration.Configuration.JsonConverters
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using CalibrationTree.Base;
    using CalibrationTree.ContainerSystem;

    /// <summary>
    ///     Конвертер.
    /// </summary>
    public class AccessRuleConverter : JsonConverter
    {
        #region Methods

        /// <summary>
        ///     Определяет преобразуется ли тип.
        /// </summary>
        /// <param name="objectType">Десериализуемый тип.</param>
        /// <returns>True, если десериализуемый тип это класс AccessRule, иначе false.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Matches only the IAccessRule interface, so the ToObject call for the concrete
            // ContainerSystemParameter below does not come back into this converter.
            return objectType == typeof(IAccessRule);
        }

        /// <summary>
        ///     Десериализовать правило записи вход-регистра из формата JSON в AccessRule.
        /// </summary>
        /// <param name="reader">Читает JSON фаил.</param>
        /// <param name="objectType">Преобразуемый тип.</param>
        /// <param name="existingValue">Существующее значение.</param>
        /// <param name="serializer">Сериализатор JSON-файла.</param>
        /// <returns>Экземпляр класса AccessRule.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var temporaryJson = JObject.Load(reader);
            // Any "type" other than this exact string, or no "type" at all, yields null rather
            // than an error.
            if ((string)temporaryJson["type"] == "Container system rule")
                return temporaryJson.ToObject<ContainerSystemParameter>(serializer);
            return null;
        }

        /// <summary>
        /// Read-only converter: Json.NET writes these objects with its default logic.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
