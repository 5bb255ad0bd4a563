namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип CLK_frm_DateTime.
    /// </summary>
    [XmlType(TypeName = "CLK_frm_DateTime")]
    public class ClkFrmDateTime : JalmenexBcdable
    {
        #region Constructors

        /// <inheritdoc />
        protected ClkFrmDateTime()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размер данных.</param>
        /// <param name="clockTemplate">Формат вывода времени.</param>
        /// <param name="isBcd">Данные в BCD формате.</param>
        /// <param name="oneStart">День / месяц начинается с единицы.</param>
        public ClkFrmDateTime(int size, byte clockTemplate, bool isBcd = false, bool oneStart = false)
        {
            // This constructor sets all four fields, with BCD and day/month counting from one both
            // off by default. The protected parameterless constructor lets ClkFrmTime derive from
            // this type.
            Size = size;
            IsBcd = isBcd;
            ClockTemplate = clockTemplate;
            DayMonthStartFromOne = oneStart;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Формат вывода времени.
        /// </summary>
        [XmlAttribute]
        public byte ClockTemplate { get; set; }

        /// <summary>
        ///     День / месяц начинается с единицы.
        /// </summary>
        [XmlAttribute]
        public bool DayMonthStartFromOne { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Arguments follow the constructor order: size, template, isBcd, oneStart. Keep Clone
            // in step with the constructor.
            return new ClkFrmDateTime(Size, ClockTemplate, IsBcd, DayMonthStartFromOne);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "CLK_frm_DateTime";
        }

        #endregion
    }
}
