namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    // ReSharper disable once InconsistentNaming

    /// <summary>
    ///     Тип bool.
    /// </summary>
    [XmlType(TypeName = nameof(Bool))]
    // ReSharper disable once InconsistentNaming
    public class Bool : U
    {
        #region Constructors

        /// <inheritdoc />
        private Bool()
            : base(2)
        {
        }

        /// <inheritdoc />
        /// <param name="falseVal">Задано ложное значение.</param>
        /// <param name="trueVal">Задано истинное значение.</param>
        /// <param name="size">Размер данных.</param>
        /// <param name="isBcd">Данные в BCD формате.</param>
        public Bool(ushort falseVal, ushort trueVal, int size = 2, bool isBcd = false)
            : base(size, isBcd)
        {
            // Size defaults to 2 and IsBcd to false, both handed to U; the private constructor
            // uses the same size of 2. Nothing checks that falseVal and trueVal differ.
            FalseValue = falseVal;
            TrueValue = trueVal;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Задано ложное состояние.
        /// </summary>
        [XmlAttribute]
        public ushort FalseValue { get; set; }

        /// <summary>
        ///     Задано истинное состояние.
        /// </summary>
        [XmlAttribute]
        public ushort TrueValue { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Clone must carry all four fields, so any field added to this type has to be passed
            // here too.
            return new Bool(FalseValue, TrueValue, Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "Bool";
        }

        #endregion
    }
}
