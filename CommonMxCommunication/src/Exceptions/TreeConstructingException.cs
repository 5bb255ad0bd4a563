/*
 * Reports a failure while building the node tree, optionally with an inner exception and an
 * Offset. Offset is set only by the two constructors that take it and otherwise stays 0. A value
 * of 0 therefore cannot tell an unset offset from one at position 0.
 */
using System;

namespace CommonMxCommunication.Exceptions
{
    public class TreeConstructingException : Exception
    {
        public int Offset { get; set; }

        public TreeConstructingException(Exception exception)
            : base(string.Empty, exception)
        {
        }

        public TreeConstructingException(string message,
            Exception exception)
            : base(message, exception)
        {

        }

        public TreeConstructingException(string message,
            Exception exception, int offset)
            : base(message, exception)
        {
            Offset = offset;
        }

        public TreeConstructingException(string message,
            int offset)
            : base(message)
        {
            Offset = offset;
        }

        public TreeConstructingException(string message) : base(message)
        {
        }
    }
}
