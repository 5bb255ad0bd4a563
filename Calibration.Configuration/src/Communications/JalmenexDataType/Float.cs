namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип Float.
    /// </summary>
    public class Float : JalmenexBase
    {
        #region Constructors

        /// <inheritdoc />
        private Float()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размер данных.</param>
        /// <param name="hasTimeStamp">Данные описывают мгновенное значение температурного входа.</param>
        public Float(int size = 4, bool hasTimeStamp = false)
        {
            // Size defaults to 4. Float derives directly from JalmenexBase, so unlike the
            // JalmenexBcdable types it has no IsBcd.
            Size = size;
            HasTimeStamp = hasTimeStamp;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Данные описывают мгновенное значение температурного входа.
        /// </summary>
        [XmlAttribute]
        public bool HasTimeStamp { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Clone carries Size and HasTimeStamp, the only state of this type.
            return new Float(Size, HasTimeStamp);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "Float";
        }

        #endregion
    }
}
