namespace Calibration.Configuration.Communications.JalmenexDataType
{
    /// <summary>
    ///     Enum type.
    /// </summary>
    public class Enum : U
    {
        #region Constructors

        /// <inheritdoc />
        private Enum()
            : base(2)
        {
        }

        /// <inheritdoc />
        /// <param name="size">Data size.</param>
        /// <param name="isBcd">Is in BCD format.</param>
        public Enum(int size = 2, bool isBcd = false)
            : base(size, isBcd)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override object Clone()
        {
            // Within this namespace the name Enum means this class, not System.Enum. Both
            // constructors default Size to 2, and Clone keeps Size and IsBcd.
            return new Enum(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "Enum";
        }

        #endregion
    }
}
