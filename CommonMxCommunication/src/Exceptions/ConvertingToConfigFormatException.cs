/*
 * Wraps the exception that caused a failed conversion to the configuration format as
 * InnerException; the constructor taking only that exception sets an empty message.
 */
using System;

namespace CommonMxCommunication.Exceptions
{
    public class ConvertingToConfigFormatException : Exception
    {
        public ConvertingToConfigFormatException(Exception e)
            :base(string.Empty, e)
        {

        }

        public ConvertingToConfigFormatException(string message, Exception e)
            : base(message, e)
        {

        }
    }
}
