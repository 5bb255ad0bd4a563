namespace Calibration.Configuration.JsonConverters
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Communications;

    /// <summary>
    ///     Конвертер.
    /// </summary>
    public class CommunicationConverter : JsonConverter
    {
        #region Properties

        /// <summary>
        ///     Тип протокола связи.
        /// </summary>
        public string Type { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Определяет преобразуется ли тип.
        /// </summary>
        /// <param name="objectType">Десериализуемый тип.</param>
        /// <returns>True, если десериализуемый тип это класс Communication, иначе false.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Exact match on the abstract Communication, so ToObject for the concrete subtypes
            // below does not re-enter.
            return objectType == typeof(Communication);
        }

        /// <summary>
        ///     Десериализовать протокол связи из формата JSON в Communication.
        /// </summary>
        /// <param name="reader">Читает JSON фаил.</param>
        /// <param name="objectType">Преобразуемый тип.</param>
        /// <param name="existingValue">Существующее значение.</param>
        /// <param name="serializer">Сериализатор JSON-файла.</param>
        /// <returns>Экземпляр класса Communication.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // CalibrationTreeConverter sets Type from the tree's "protocol" field, so this must be
            // the instance registered in serializer.Converters. The value stays until overwritten.
            switch (Type)
            {
                // Auto detection is read as Modbus. So is any other value, including a null Type,
                // through the default branch.
                case ("Auto Detection Protocol"):
                case ("Modbus"):
                    return jObject.ToObject<ModbusCommunication>(serializer);
                case "Jalmenex":
                    return jObject.ToObject<JalmenexCommunication>(serializer);
                default:
                    return jObject.ToObject<ModbusCommunication>(serializer);
            }
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
