namespace Calibration.Configuration.DataTypes
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Фиксированная запятая.
    /// </summary>
    [Serializable]
    public struct FixPoint
    {
        /// <summary>
        /// Both numbers are stored as given; nothing checks PointPosition against Value.
        /// </summary>
        public FixPoint(int value, int pointPosition)
        {
            Value = value;
            PointPosition = pointPosition;
        }

        public FixPoint(FixPoint value)
        {
            Value = value.Value;
            PointPosition = value.PointPosition;
        }

        #region Properties

        /// <summary>
        ///     Значение.
        /// </summary>
        [XmlAttribute]
        public int Value { get; set; }

        /// <summary>
        ///     Позиция точки.
        /// </summary>
        [XmlAttribute]
        public int PointPosition { get; set; }
        #endregion

        #region Methods

        /// <inheritdoc />
        public override string ToString()
        {
            // Returns the type label, not the number; read Value and PointPosition directly for
            // display.
            return "FixPoint";
        }

        #endregion
    }
}
