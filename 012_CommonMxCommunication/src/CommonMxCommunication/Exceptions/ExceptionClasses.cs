/*
 * Three exception types raised during configuration reading. The constructors that take only an
 * inner exception give an empty message, so useful text comes from the cause.
 * ReadConfigurationAsync logs each type and returns null.
 */
using System;

namespace CommonMxCommunication.Exceptions
{
    /// <summary>Исключение, которое добавляется в лог.</summary>
    public class ConvertingToConfigFormatException : Exception
    {
        public ConvertingToConfigFormatException(Exception e) : base(string.Empty, e) {}

        public ConvertingToConfigFormatException(string message, Exception e) : base(message, e) {}
    }

    public class TreeConstructingException : Exception
    {
        public TreeConstructingException(Exception e) : base(String.Empty, e) {}

        public TreeConstructingException(string message, Exception e) : base(message, e){}

        public TreeConstructingException(string message) : base(message) {}
    }

    public class VersionException : Exception
    {
        public VersionException(string message) : base(message)
        {
        }
    }

}
