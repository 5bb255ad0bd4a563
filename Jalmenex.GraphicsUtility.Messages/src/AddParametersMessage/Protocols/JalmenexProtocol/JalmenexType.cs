using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol
{
    /// <summary>
    /// Jalmenex parameter type.
    /// </summary>
    public enum JalmenexType
    {
        /// <summary>
        /// Float type.
        /// </summary>
        Float,

        /// <summary>
        /// Fixed type.
        /// </summary>
        STORED_DOT,

        /// <summary>
        /// DEC dot type.
        /// </summary>
        DEC_dot,

        /// <summary>
        /// DEC dot SGND type.
        /// </summary>
        DEC_dot_SGND,

        /// <summary>
        /// Bool type.
        /// </summary>
        Bool,

        /// <summary>
        /// Enumeration type.
        /// </summary>
        Enum,

        /// <summary>
        /// Unsigned type.
        /// </summary>
        U,

        /// <summary>
        /// Signed type.
        /// </summary>
        I,

        /// <summary>
        /// DateTime type.
        /// </summary>
        CLK_frm_DateTime,

        /// <summary>
        /// Time type.
        /// </summary>
        CLK_frm_Time,

        /// <summary>
        /// String type.
        /// </summary>
        ASCII
    }
}
