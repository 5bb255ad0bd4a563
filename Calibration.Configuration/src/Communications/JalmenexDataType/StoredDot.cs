namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип STORED_DOT.
    /// </summary>
    [XmlType(TypeName = "STORED_DOT")]
    public class StoredDot : JalmenexBcdable
    {
        #region Constructors

        /// <inheritdoc />
        private StoredDot()
        {
        }

        /// <inheritdoc />
        /// <param name="isBcd">Данные в BCD формате.</param>
        public StoredDot(bool isBcd = false)
        {
            Size = 1;
            IsBcd = isBcd;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            return new StoredDot(IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "STORED_DOT";
        }

        #endregion
    }
}
