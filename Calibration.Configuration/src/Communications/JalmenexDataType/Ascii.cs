namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип ASCII.
    /// </summary>
    [XmlType(TypeName = "ASCII")]
    public class Ascii : JalmenexBase
    {
        /// <inheritdoc />
        private Ascii()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размер данных.</param>
        public Ascii(int size)
        {
            // Size has no default here. The private constructor leaves it 0 for a deserializer to
            // fill.
            Size = size;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new Ascii(Size);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "ASCII";
        }
    }
}
