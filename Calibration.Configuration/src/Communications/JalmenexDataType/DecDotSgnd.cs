namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип DEC_dot_SGND.
    /// </summary>
    [XmlType(TypeName = "DEC_dot_SGND")]
    public class DecDotSgnd : JalmenexBcdable
    {
        /// <inheritdoc />
        private DecDotSgnd()
        {
        }

        /// <inheritdoc />
        /// <param name="isBcd">Данные в BCD формате.</param>
        public DecDotSgnd(bool isBcd = false)
        {
            // Size is fixed at 1. Clone passes only IsBcd, so the copy always has Size 1.
            Size = 1;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new DecDotSgnd(IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "DEC_dot_SGND";
        }
    }
}
