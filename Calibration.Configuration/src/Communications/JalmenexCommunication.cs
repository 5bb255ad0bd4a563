namespace Calibration.Configuration.Communications
{
    using System;
    using System.Xml.Serialization;
    using JalmenexDataType;
    using System.Runtime.Serialization;

    /// <summary>
    /// Класс соединения по протоколу Jalmenex.
    /// </summary>
    [Serializable]
    [DataContract]
    public class JalmenexCommunication : Communication
    {
        #region  Properties

        /// <summary>
        ///     Hash name.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "hsh")]
        public string HashName { get; set; }

        /// <summary>
        ///     Тип данных.
        /// </summary>
        [DataMember(Name = "dtype")]
        public JalmenexBase JalmenexDataType { get; set; }

        /// <summary>
        ///     Индекс канала.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "chIdx")]
        public int ChannelIndex { get; set; }

        /// <summary>
        ///     Является индексируемым.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "isIdx")]
        public bool IsIndexed { get; set; }

        /// <summary>
        ///     Индекс
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "idx")]
        public int Index { get; set; }
        #endregion
    }
}
