namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System.Xml.Serialization;

    /// <summary>
    ///     Тип CLK_frm_Time.
    /// </summary>
    [XmlType(TypeName = "CLK_frm_Time")]
    public class ClkFrmTime : ClkFrmDateTime
    {
        #region Constructors

        /// <inheritdoc />
        private ClkFrmTime()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размере данных.</param>
        /// <param name="clockTemplate">Формат вывода времени.</param>
        /// <param name="isBcd">Данные в BCD формате.</param>
        public ClkFrmTime(int size, byte clockTemplate, bool isBcd = false)
            : base(size, clockTemplate, isBcd)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Only Size, ClockTemplate and IsBcd pass through. The base constructor gets oneStart
            // as false, so a clone always has DayMonthStartFromOne false.
            return new ClkFrmTime(Size, ClockTemplate, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Matches the XmlType name, as the other data types do.
            return "CLK_frm_Time";
        }

        #endregion
    }
}
