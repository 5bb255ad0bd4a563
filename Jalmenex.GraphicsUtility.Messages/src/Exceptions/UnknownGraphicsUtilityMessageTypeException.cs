/*
 * Raised for an unrecognized message type; the given text is appended to a fixed prefix.
 */
namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class UnknownGraphicsUtilityMessageTypeException : GraphicsUtilityExceptionBase
    {
        public UnknownGraphicsUtilityMessageTypeException(string message) : base($"Unknown graphics utility message type {message}")
        {
        }
    }
}
