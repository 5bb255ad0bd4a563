namespace Calibration.Configuration.Communications.JalmenexDataType
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    ///     Тип U.
    /// </summary>
    public class U : JalmenexBcdable
    {
        #region Constructors

        /// <inheritdoc />
        private U()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размер данных.</param>
        /// <param name="isBcd">Данные в BCD формате.</param>
        public U(int size = 2, bool isBcd = false)
        {
            // Size defaults to 2 and IsBcd to false.
            Size = size;
            IsBcd = isBcd;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Bool and Enum derive from U and override Clone, so this copy serves only plain U
            // values.
            return new U(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "U";
        }

        #endregion
    }
}
