namespace Calibration.Configuration.DataTypes
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Значение аргумента перечесления.
    /// </summary>
    [Serializable]
    public class EnumValue
    {
        /// <summary>
        ///     Идентификатор.
        /// </summary>
        [XmlAttribute]
        public int Id { get; set; }

        /// <summary>
        ///     Название значения.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
    }
}
