namespace Calibration.Configuration.JsonConverters
{
    using System;
    using CalibrationTree;
    using CalibrationTree.Base;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    ///     Конвертер.
    /// </summary>
    public class ChannelSettingConverter : JsonConverter
    {
        #region Methods

        /// <summary>
        ///     Определяет преобразуется ли тип.
        /// </summary>
        /// <param name="objectType">Десериализуемый тип.</param>
        /// <returns>True, если десериализуемый тип это класс ChannelSetting, иначе false.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Exact match on ChannelSetting only, so the ToObject calls for its subtypes below do
            // not re-enter this converter.
            return objectType == typeof(ChannelSetting);
        }

        /// <summary>
        ///     Десериализовать каналы настройки из формата JSON в ChannelSetting.
        /// </summary>
        /// <param name="reader">Читает JSON фаил.</param>
        /// <param name="objectType">Преобразуемый тип.</param>
        /// <param name="existingValue">Существующее значение.</param>
        /// <param name="serializer">Сериализатор JSON-файла.</param>
        /// <returns>Экземпляр класса ChannelSetting.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The "type" value picks the subtype, e.g. {"type":"Timeout"} becomes SensorTimeout
            // and {"type":"Signal"} becomes SignalSetting. Matching is exact and case-sensitive.
            var temporaryJson = JObject.Load(reader);
            if ((string)temporaryJson["type"] == "SensorType")
                return temporaryJson.ToObject<SensorType>(serializer);
            if ((string)temporaryJson["type"] == "Timeout")
                return temporaryJson.ToObject<SensorTimeout>(serializer);
            if ((string)temporaryJson["type"] == "OffCorrection")
                return temporaryJson.ToObject<OffCorrection>(serializer);
            if ((string)temporaryJson["type"] == "AinL")
                return temporaryJson.ToObject<AinL>(serializer);
            if ((string)temporaryJson["type"] == "AinH")
                return temporaryJson.ToObject<AinH>(serializer);
            if ((string)temporaryJson["type"] == "Signal")
                return temporaryJson.ToObject<SignalSetting>(serializer);
            if ((string)temporaryJson["type"] == "ModeWork")
                return temporaryJson.ToObject<ModeWork>(serializer);
            // An unknown or missing "type" gives null, not an exception, so the setting comes back
            // as null.
            return null;
        }

        /// <summary>
        /// Deserialization only; Json.NET writes these objects without this converter.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
