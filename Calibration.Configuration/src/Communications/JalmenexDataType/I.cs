namespace Calibration.Configuration.Communications.JalmenexDataType
{
    /// <summary>
    ///     Тип I.
    /// </summary>
    public class I : JalmenexBcdable
    {
        #region Constructors

        /// <inheritdoc />
        private I()
        {
        }

        /// <inheritdoc />
        /// <param name="size">Размер данных.</param>
        /// <param name="isBcd">Данные в BCD формате.</param>
        public I(int size = 2, bool isBcd = false)
        {
            // Size defaults to 2 and IsBcd to false. The private constructor leaves Size 0 for a
            // deserializer.
            Size = size;
            IsBcd = isBcd;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Clone carries both Size and IsBcd.
            return new I(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "I";
        }

        #endregion
    }
}
