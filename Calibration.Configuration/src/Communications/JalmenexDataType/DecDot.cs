namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип DEC_dot.
    /// </summary>
    [XmlType(TypeName = "DEC_dot")]
    public class DecDot : JalmenexBcdable
    {
        #region Constructors
        /// <inheritdoc />
        private DecDot()
        {
        }

        /// <inheritdoc />
        /// <param name="isBcd">Данные в BCD формате.</param>
        public DecDot(bool isBcd = false)
        {
            // Size is always 1 for this type. Clone passes only IsBcd, so a changed Size resets to
            // 1 in the copy.
            Size = 1;
            IsBcd = isBcd;
        }

        #endregion

        /// <inheritdoc />
        public override object Clone()
        {
            return new DecDot(IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "DEC_dot";
        }
    }
}
