namespace Calibration.Configuration.JsonConverters
{
    using System;
    using CalibrationTree;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    ///     Конвертер.
    /// </summary>
    public class CalibrationTreeConverter : JsonConverter
    {
        #region Fields

        /// <summary>
        /// Set only while ReadJson reads the tree body, so that the ToObject call below does not
        /// re-enter this converter; later reads convert again.
        /// </summary>
        private bool _wasConverted;

        #endregion

        #region Methods

        /// <summary>
        ///     Определяет преобразуется ли тип.
        /// </summary>
        /// <param name="objectType">Десериализуемый тип.</param>
        /// <returns>True, если десериализуемый тип это класс CalibrationTree, иначе false.</returns>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(CalibrationTree) && !_wasConverted;
        }

        /// <summary>
        ///     Десериализовать дерево настроек из формата JSON в класс CalibrationTree.
        /// </summary>
        /// <param name="reader">Читает JSON фаил.</param>
        /// <param name="objectType">Преобразуемый тип.</param>
        /// <param name="existingValue">Существующее значение.</param>
        /// <param name="serializer">Сериализатор JSON-файла.</param>
        /// <returns>Экземпляр класса CalibrationTree.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // The protocol must reach CommunicationConverter before the tree body is read, because
            // that converter picks the Communication subtype from it. If such a converter is
            // registered and there is no "protocol" property, the whole tree is null.
            foreach (var converter in serializer.Converters)
                if (converter is CommunicationConverter)
                    if (jObject.TryGetValue("protocol", StringComparison.InvariantCulture, out var protocol))
                        (converter as CommunicationConverter).Type = (string)jObject["protocol"];
                    else
                        return null;
            _wasConverted = true;
            try
            {
                return jObject.ToObject<CalibrationTree>(serializer);
            }
            finally
            {
                _wasConverted = false;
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
