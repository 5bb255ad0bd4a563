namespace Calibration.Configuration.Communications.JalmenexDataType
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    ///     Base class for all types.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Float))]
    [XmlInclude(typeof(Ascii))]
    [XmlInclude(typeof(StoredDot))]
    [XmlInclude(typeof(ClkFrmDateTime))]
    [XmlInclude(typeof(U))]
    [XmlInclude(typeof(Enum))]
    [XmlInclude(typeof(Bool))]
    [XmlInclude(typeof(DecDot))]
    [XmlInclude(typeof(DecDotSgnd))]
    [XmlInclude(typeof(I))]
    [XmlInclude(typeof(ClkFrmTime))]
    public abstract class JalmenexBase : ICloneable
    {
        #region Constructors

        /// <inheritdoc />
        protected JalmenexBase()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Clone.
        /// </summary>
        /// <returns>Copy.</returns>
        public abstract object Clone();

        #endregion

        #region Properties

        /// <summary>
        ///     Size.
        /// </summary>
        [XmlAttribute]
        public int Size { get; set; }

        #endregion
    }

    /// <inheritdoc />
    /// <summary>
    ///     Base class for all types that may have bcd.
    /// </summary>
    public abstract class JalmenexBcdable : JalmenexBase
    {
        #region Constructors

        /// <inheritdoc />
        protected JalmenexBcdable()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Used for Bcd format.
        /// </summary>
        [XmlAttribute]
        public bool IsBcd { get; set; }

        #endregion
    }
}
